using UnityEngine;

public static class TransformExtensions
{
	/// <summary>
	/// Stops a reveal model's camera nulls from being drawn. They stay active, since the uvCamera
	/// under them is used.
	/// </summary>
	public static void HideChildCameraTransformNulls(this Transform model)
	{
		foreach(string nullName in new string[] { "pCube1", "CameraCube" })
		{
			Transform cameraNull = model.Find(nullName);
			if(cameraNull != null)
			{
				foreach(Renderer r in cameraNull.GetComponentsInChildren<Renderer>(true))
				{
					r.enabled = false;
				}
			}
		}
	}
}
