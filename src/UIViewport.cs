/*
 * Each LateUpdate, also in edit mode, fits this camera's viewport to the screen rectangle spanned
 * by two world markers as seen from sourceCamera.
 */
using UnityEngine;

[AddComponentMenu("NGUI/UI/Viewport Camera"), ExecuteInEditMode, RequireComponent(typeof(Camera))]
public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
	public float fullSize = 1.0f;

		Camera mCam;

	void Start ()
	{
		mCam = camera;
		if (sourceCamera == null) sourceCamera = Camera.main;
	}

	void LateUpdate ()
	{
		if (topLeft != null && bottomRight != null)
		{
			Vector3 tl = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);
			// For example, tl at (100,700) and br at (500,300) on a 1000x1000 screen give
			// (0.1,0.3,0.4,0.4); the bottom edge comes from br.y because screen y grows upward.
			Rect screen = new Rect(tl.x / Screen.width, br.y / Screen.height, (br.x - tl.x) / Screen.width, (tl.y - br.y) / Screen.height);
			// The orthographic size scales with the viewport's height fraction, so a viewport of
			// 0.4 with fullSize 1 gives 0.4.
			float size = fullSize * screen.height;
			
			if (screen != mCam.rect) mCam.rect = screen;
			if (mCam.orthographicSize != size) mCam.orthographicSize = size;
		}
	}
}
