using UnityEngine;

/// <summary>
/// The scene's object of type T, found on first use and found again once that one is destroyed;
/// null when the scene has none.
/// </summary>
public class TypedSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
	static T instance;

	public static T Instance {
		get {
			if(instance == null)
			{
				instance = FindObjectOfType(typeof(T)) as T;
			}
			return instance;
		}
	}
}
