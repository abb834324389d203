using UnityEngine;

public class RoundaboutRotate : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// 100 degrees per second about local z, whatever the frame rate.
		float amount = 100 * Time.deltaTime;
		transform.Rotate(new Vector3(0, 0, amount), Space.Self);
	}
}
