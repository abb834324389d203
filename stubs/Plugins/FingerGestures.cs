// Replacement for FingerGestures: reads the mouse as finger 0 and raises the finger and tap events.
using UnityEngine;

public class FingerGestures : MonoBehaviour
{
	public delegate void FingerEventHandler(int fingerIndex, Vector2 fingerPos);
	public delegate void FingerUpEventHandler(int fingerIndex, Vector2 fingerPos, float timeHeldDown);
	public delegate void TapEventHandler(Vector2 fingerPos);

	public static event FingerEventHandler OnFingerDown;
	public static event FingerEventHandler OnFingerMove;
	public static event FingerUpEventHandler OnFingerUp;
	public static event TapEventHandler OnTap;

	public float maxTapDuration = 0.5f;
	public float maxTapMovement = 10f;

	Vector2 downPos, lastPos;
	float downTime;

	void Update()
	{
		// Only the mouse is read, as finger 0, so touches never raise events here; FingerGestures
		// itself tracks several touch fingers.
		Vector2 pos = Input.mousePosition;
		if (Input.GetMouseButtonDown(0))
		{
			downPos = lastPos = pos;
			downTime = Time.time;
			if (OnFingerDown != null) OnFingerDown(0, pos);
		}
		else if (Input.GetMouseButton(0) && (pos - lastPos).magnitude > 0)
		{
			lastPos = pos;
			if (OnFingerMove != null) OnFingerMove(0, pos);
		}
		else if (Input.GetMouseButtonUp(0))
		{
			float held = Time.time - downTime;
			if (OnFingerUp != null) OnFingerUp(0, pos, held);
			if (held <= maxTapDuration && (pos - downPos).magnitude <= maxTapMovement && OnTap != null) OnTap(pos);
		}
	}
}
