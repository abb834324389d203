using UnityEngine;

public class SetCameraFov : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Needs a Camera here; 0.02 degrees gives an extremely narrow, zoomed-in view.
		camera.fieldOfView = 0.02f;
	}
}
