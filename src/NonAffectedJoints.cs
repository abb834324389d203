using UnityEngine;
/// <summary>
/// Serializable so instances are shown and saved as inspector fields on whatever component holds
/// them.
/// </summary>
[System.Serializable]
public class NonAffectedJoints {
	public Transform joint;// The Transform affected
	public float effect;// How much will the effect on that joint be faded
}
