using UnityEngine;

public class PlayroomController : MonoBehaviour {
	public GameObject hiddenWall;
	public GameObject externalDoor;
	public GameObject externalDoorFrame;
	
	

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// With no UnlockManager the door counts as unlocked.
		bool unlocked = 
			TypedSingleton<UnlockManager>.Instance ? 
			TypedSingleton<UnlockManager>.Instance.IsUnlocked (ColouringManager.PictureId.Door) : true;
		
		// while in menuscreen, assume everyting is unlocked and nothing is becomes hidden
		if(!TypedSingleton<ColouringManager>.Instance){
			unlocked = true;
		}
		// Wall and door are exclusive: the wall shows while locked, door and frame once unlocked.
		hiddenWall.active = !unlocked;
		externalDoor.active = unlocked;
		externalDoorFrame.active = unlocked;
		
	}
}
