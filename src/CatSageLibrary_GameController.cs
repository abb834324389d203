/*
 * Crossfades the Animation on this object or its children into one clip per public method.
 */
using UnityEngine;

public class CatSageLibrary_GameController : MonoBehaviour
{
	public void PlayWithBall()
	{
		GetComponentInChildren<Animation>().CrossFade("PlayWithBall");
	}

	public void Trigger_PullRope()
	{
		GetComponentInChildren<Animation>().CrossFade("PullRope");
	}
}
