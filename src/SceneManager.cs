using UnityEngine;

public class SceneManager : TypedSingleton<SceneManager>
{
	/// <summary>
	/// In progression order; EnableButtonBasedOnScreenUnlocks compares these by order.
	/// </summary>
	public enum SceneId {
		Playroom,
		DressingRoom,
		Lab,
		Garden
	}

	public SceneId currentlySelectedScene;
}
