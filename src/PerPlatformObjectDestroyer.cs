/*
 * Destroys its GameObject at Start unless the game is running on supportedPlatform; with invert
 * set, it destroys it only on that platform.
 */
using UnityEngine;

public class PerPlatformObjectDestroyer : MonoBehaviour {
	public RuntimePlatform supportedPlatform;
	public bool invert = false;
	// Use this for initialization
	void Start () {
		bool wanted = Application.platform == supportedPlatform;
		if (invert == false) {
			if (wanted == false) {
				 Object.Destroy(gameObject);
			}
		} else {
			if (wanted) {
				 Object.Destroy(gameObject);
			}
		}
	}

	void Update () {
	}
}
