/*
 * Closes the parent door when an object carrying CatSageLibrary_GameController enters this trigger
 * and reopens it when that object leaves, while other colliders are only logged.
 */
using UnityEngine;

public class CatThroughDoorTrigger : MonoBehaviour {

	// when the cat walks through the door, close it
	void OnTriggerEnter(Collider other)
	{
		Debug.Log("Collider " + other.name + " left the world through door");

		CatSageLibrary_GameController catCont = other.GetComponent<CatSageLibrary_GameController>();
		if(catCont)
		{
			// Reaches the door through the CatBedInputHandler on this object or a parent.
			NGUITools.FindInParents<CatBedInputHandler>(gameObject).CloseDoor();
		}
	}

	void OnTriggerExit(Collider other)
	{
		Debug.Log("Collider " + other.name + " left the world through door");

		CatSageLibrary_GameController catCont = other.GetComponent<CatSageLibrary_GameController>();
		if(catCont)
		{
			NGUITools.FindInParents<CatBedInputHandler>(gameObject).OpenDoor();
		}
	}
}
