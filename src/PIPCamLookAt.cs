/*
 * Holds settings for a picture-in-picture camera: a target, large and small viewports, transition
 * times and smoothing velocities; Start and the constructor are empty.
 */
using UnityEngine;

public class PIPCamLookAt : MonoBehaviour {
	public Transform target;
	public Rect largeViewportSize;
	public Rect smallViewportSize;
	
	public ArucoCamera mainArCamera;
	
	public float toLargeTransitionTime = 0.8f;
	public float toSmallTransitionTime = 0.2f;
	
	private float velX;
	private float velY;
	private float velW;
	private float velH;
	
	public PIPCamLookAt () {		
	}
	
	void Start () {
	}
}
