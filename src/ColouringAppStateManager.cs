using UnityEngine;

public class ColouringAppStateManager : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Deactivates this object and all its children, this component included.
	/// </summary>
	public void Transition_Colouring_To_AR() {
		Debug.Log ("Disabling colouring");
		gameObject.SetActiveRecursively(false);
	}
	
	public void Transition_AR_To_Colouring() {
		Debug.Log ("Re-enabling colouring");
		gameObject.SetActiveRecursively(true);
	}
}
