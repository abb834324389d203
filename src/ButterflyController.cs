/*
 * Makes a butterfly react to taps: while enabled it listens to FingerGestures.OnTap, and a tap
 * whose screen ray hits this object's own collider switches it to flying, sends the Player-tagged
 * object's AIPath after it and tints it red.
 */
using UnityEngine;

public class ButterflyController : MonoBehaviour {
	Animation anim;
	SteerForTether sft;
	
	// Use this for initialization
	void Start () {
		anim = GetComponentInChildren<Animation>();
		sft = GetComponent<SteerForTether>();
	}
	
	void OnEnable() {
		FingerGestures.OnTap += FingerGestures_OnFingerTap;
	}
	void OnDisable() {
		FingerGestures.OnTap -= FingerGestures_OnFingerTap;
	}
	void FingerGestures_OnFingerTap(Vector2 fingerPos) {
		RaycastHit hitInfo;
		Ray ray = Camera.main.ScreenPointToRay(fingerPos);
		// Only this object's collider is tested, so taps landing elsewhere are ignored.
		if(collider.Raycast(ray, out hitInfo, 9999f)) {
			anim.CrossFade("Fly Medium");
			GameObject player = GameObject.FindWithTag("Player");
			AIPath ai = player.GetComponent<AIPath>();
			ai.target = transform;
			GetComponentInChildren<Renderer>().material.color = Color.red;
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void OnDrawGizmos() {
		SphereCollider col = collider as SphereCollider;
		Gizmos.DrawWireSphere(transform.TransformPoint(col.center), col.radius);
	}
}
