using UnityEngine;

public class ArucoCamera : MonoBehaviour
{
	public static bool useOrthographicVideoPlane = false;

	ColouringArea[] colouringAreas = new ColouringArea[0];

	void Update()
	{
		colouringAreas = NGUITools.FindActive<ColouringArea>();
		foreach(ColouringArea area in colouringAreas)
		{
			area.Update_CalledFromArCamera();
		}
	}

	// Leaving the AR view writes each captured page to disc; the areas may already be inactive, so
	// the ones driven last are kept.
	void OnDisable()
	{
		foreach(ColouringArea area in colouringAreas)
		{
			area.DelayedTextureSave();
		}
	}
}
