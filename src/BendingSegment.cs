using UnityEngine;
/// <summary>
/// One spine chunk's settings for the look-at code.
/// </summary>
[System.Serializable]
public class BendingSegment {
	public Transform firstTransform;			// The first transform of the spine chunk
	public Transform lastTransform;				// The last transform of the spine chunk
	public float bendingMultiplier = 0.6f;		// Portion of spine's bending that goes in this chunk
	public float maxAngleDifference = 30;		// The max angle between the chunk and the spine
	public float thresholdAngleDifference;		// The angle below which we should stop making the spine turn more
	public float maxBendingAngle = 80;			// The max angle the spine can turn
	public float responsiveness = 5;			// The speed at which the spine turns to it's target angle
	/// <summary>
	/// Unity does not serialise internal fields, so these start at defaults each run and are filled
	/// at runtime.
	/// </summary>
	internal float angleH;
	internal float angleV;
	internal Vector3 dirUp;
	internal Vector3 referenceLookDir;
	internal Vector3 referenceUpDir;
	internal int chainLength;
	internal Quaternion[] origRotations;// A copy of the transforms' original rotations, so we can remember where to go back to,
										// and because you need them when reading the values before you have LookAtIK.ikActive set to true
}
