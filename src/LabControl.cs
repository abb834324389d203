using UnityEngine;

public class LabControl : MonoBehaviour
{
	public Animation[] tubeAnimations;

	public bool tubeFlowActive {
		get {
			foreach(Animation tube in tubeAnimations)
			{
				if(tube.isPlaying)
					return true;
			}
			return false;
		}
	}

	void Awake()
	{
		// PlayTubeAnim.labControl is a property the inspector can't set, so each button gets it here.
		foreach(PlayTubeAnim button in GetComponentsInChildren<PlayTubeAnim>(true))
		{
			button.labControl = this;
		}
	}

	public void PlayTubeAnim(int tubeIndex)
	{
		tubeAnimations[tubeIndex].Play();
	}
}
