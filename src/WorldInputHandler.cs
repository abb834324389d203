using UnityEngine;

public class WorldInputHandler : MonoBehaviour
{
	public Transform circleHighlight;
	AIPath aiPath;

	void Start()
	{
		AIPath[] all = NGUITools.FindActive<AIPath>(); 
		// Uses the first active AIPath found; throws if none is active when this starts.
		aiPath = all[0];
		aiPath.canSearch = true;
		aiPath.canMove = true;
		aiPath.target = circleHighlight.transform;
	}
	void OnEnable ()
	{
		FingerGestures.OnTap += OnFingerTap;

    }
	void OnDisable ()
	{
		FingerGestures.OnTap -= OnFingerTap;
    }
	private void OnFingerTap( Vector2 pos ) 
	{
		//warning Make sure you only look for input on the World Camera - Don't process any UI inputs here.
		//This component should be ATTACHED TO A COLLIDER OF THE WORLD CAMERA.

		Debug.Log ("Calling WorldInputHandler.FingerTap");

		Camera worldCamera = Camera.main;
		if (!worldCamera)
			return;
		
		Ray ray = worldCamera.ScreenPointToRay(pos);
		
		RaycastHit hit;
		
		// throw a ray against the collider and check if we've hit it
		if (Physics.Raycast(ray, out hit, Mathf.Infinity) && hit.collider == this.collider)
		{
			//move pointer to that position
			circleHighlight.transform.position = hit.point;
			// Re-assigning keeps the path target on the highlight after it moves.
			aiPath.target = circleHighlight.transform;
		}
		
	}
}
