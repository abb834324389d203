/*
 * Lets a tappable scene object steer the AIPath agent toward itself, with a short scale pulse as
 * feedback. On enable, child colliders and renderers are shown or hidden by unlock state, and tap
 * events are subscribed only when unlocked. A tap raycasts from the main camera and counts only if
 * the first hit is this object's collider. An object named "DoorRoot" also swings its door open
 * and picks a target beyond it, while CloseDoor and OpenDoor are driven by the door trigger.
 */
using UnityEngine;

public class CatBedInputHandler : MonoBehaviour {
	
	AIPath aiPath;

	public ColouringManager.PictureId pictureId;

	public Vector3 initialLocalScale;
	public float tweenScaleValue = 1;

	// Use this for initialization
	void Start () {
		AIPath[] ai = NGUITools.FindActive<AIPath>();
		// The first active AIPath found is the one agent every tap steers.
		aiPath = ai[0];
		// Saved so OnClick can reset the scale before each pulse, keeping repeated taps from
		// compounding.
		initialLocalScale = transform.localScale;
	}
	
	void OnEnable () {
	
		// With no UnlockManager, or no ColouringManager, the object counts as unlocked.
		bool pictureUnlocked = UnlockManager.Instance ? UnlockManager.Instance.IsUnlocked(pictureId) : true;

		if(ColouringManager.Instance == null)
			pictureUnlocked = true;

		Collider[] cols = GetComponentsInChildren<Collider>();
		Renderer[] renders = GetComponentsInChildren<Renderer>();
		
		foreach(Collider col in cols)
		{
			col.enabled = pictureUnlocked;
		}
		
		foreach(Renderer re in renders)
		{
			re.enabled = pictureUnlocked;
		}
		
		if(pictureUnlocked)
			FingerGestures.OnTap += OnFingerTap;
	}

	void OnDisable()
	{
		// Removing a handler that was never added, as for a locked picture, has no effect.
		FingerGestures.OnTap -= OnFingerTap;
	}

	void OnFingerTap(Vector2 pos)
	{
		Debug.Log("Calling WorldInputHandler.FingerTap");
		
		Camera cam = Camera.main;
		if(cam == null)
			return;
		Ray ray = cam.ScreenPointToRay(pos);
		RaycastHit hit;
		
		if(Physics.Raycast(ray, out hit, float.PositiveInfinity))
		{
			if(hit.collider == collider)
			{
				OnClick();
			}
		}
	}
	
	public void OnClick()
	{
		// set its target to this object
		aiPath.target = transform;

		// Stopping running tweens and restoring the scale keeps a tap mid-pulse from leaving the
		// object resized.
		Go.killAllTweensWithTarget(transform);
		transform.localScale = initialLocalScale;

		
		TweenConfig sc = new TweenConfig()
				.scale(Vector3.one*tweenScaleValue, true)
				.setIterations(2, LoopType.RestartFromBeginning);
		
		Tween scT = new Tween(transform, 0.1f, sc, null);
		
		TweenChain chain = new TweenChain()
				.append(scT);
		
		
		chain.play();



		// open the door if this is a door
		if(gameObject.name == "DoorRoot")
		{
			Transform door2 = transform.Find("Door2");
			door2.transform.localEularAnglesTo(1.5f, new Vector3(0f, 130f, 0f));

			Transform walkThroughTarget = transform.Find("WalkthroughDoorTarget");
			Transform walkBackThroughTarget = transform.Find("WalkBackThroughDoorTarget");

			// if we're in front of door, walk through... otherwise walk toward ourselves
			if(aiPath.transform.position.z > transform.position.z)
			{
				aiPath.target = walkThroughTarget;
			}
			else
			{
				aiPath.target = walkBackThroughTarget;
			}
		}

	}

	public void CloseDoor()
	{
		Transform door2 = transform.Find("Door2");
		door2.transform.localEularAnglesTo(1.5f, Vector3.zero);
	}

	public void OpenDoor()
	{
		Transform door2 = transform.Find("Door2");
		door2.transform.localEularAnglesTo(0.5f, new Vector3(0f, 130f, 0f));
	}
}
