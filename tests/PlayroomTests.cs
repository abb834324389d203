/*
 * Playroom tests. The cat follows taps on the floor and on unlocked objects, the door opens and
 * shuts as the cat walks through, and the action and yarn buttons follow the unlock progress. Load
 * writes the unlock prefs, then builds the floor, the cat, three tappable objects and the door
 * with its two targets and its trigger. Start activates the root and steps one frame, so a test
 * can add buttons between the two calls.
 */
using UnityEngine;
using Xunit;
using static ColouringScene;
using P = ColouringManager.PictureId;

public class PlayroomTests : SceneTest
{
	UnlockManager unlocks;
	AIPath cat;
	GameObject root, highlight, bed, ball, door;

	// Unlocks are read from the saved prefs when the scene loads.
	void Load(params P[] unlocked)
	{
		// Each key is "Unlock_" followed by the enum name, for example Unlock_CatBed.
		foreach (P id in unlocked) PlayerPrefs.SetInt("Unlock_" + id, 1);
		root = Root();
		unlocks = Managers(root, P.Cat, P.Playroom, P.Ball, P.CatBed, P.Door);
		MainCamera(root);
		UICamera(root);
		GameObject floor = Obj("Floor", root);
		Add<BoxCollider>(floor).size = new Vector3(10, 0.1f, 10);
		highlight = Obj("Highlight", root);
		Add<WorldInputHandler>(floor).circleHighlight = highlight.transform;
		// The cat starts at (0, 0.5, -3) and walks at speed 2 with two 1-second clips.
		GameObject catObject = Obj("Cat", root, 0, 0.5f, -3);
		cat = Add<AIPath>(catObject);
		cat.speed = 2;
		Add<CatSageLibrary_GameController>(catObject);
		Add<BoxCollider>(catObject).size = Vector3.one * 0.5f;
		Anim(catObject, "PlayWithBall", 1).AddClip("PullRope", 1);
		bed = Bed("CatBed", P.CatBed, 3, 3);
		ball = Bed("Ball", P.Ball, 3, -3);
		door = Bed("DoorRoot", P.Door, -3, 3);
		Obj("Door2", door);
		Obj("WalkthroughDoorTarget", door, 0, 0, -3);
		Obj("WalkBackThroughDoorTarget", door, 0, 0, 3);
		// The trigger box sits just under the door and is 4 long on z, reaching the targets placed
		// 3 units to either side.
		GameObject trigger = Obj("Trigger", door, 0, -0.3f, 0);
		BoxCollider box = Add<BoxCollider>(trigger);
		box.size = new Vector3(2, 0.4f, 4);
		box.isTrigger = true;
		Add<CatThroughDoorTrigger>(trigger);
	}

	GameObject Bed(string name, P id, float x, float z)
	{
		// Each tappable object sits at y 0.5 with a box collider, a renderer and a
		// CatBedInputHandler for its picture.
		GameObject go = Obj(name, root, x, 0.5f, z);
		Add<BoxCollider>(go);
		Renderer(go);
		CatBedInputHandler handler = Add<CatBedInputHandler>(go);
		handler.pictureId = id;
		handler.tweenScaleValue = 0.5f;
		return go;
	}

	void Start()
	{
		root.SetActive(true);
		Run();
	}

	/// <summary>
	/// The door's swing is read from the inner Door2 child's local rotation.
	/// </summary>
	float DoorAngle() { return Degrees(door.transform.Find("Door2").localRotation); }

	[Fact]
	public void CatWalksToTheTappedFloorAndToUnlockedObjectsWhichBounce()
	{
		Load(P.CatBed);
		Start();
		TapWorld(new Vector3(2, 0, -2));
		Assert.Same(highlight.transform, cat.target);
		// From (0, 0.5, -3) to (2, 0, -2) is about 2.3 units, which takes about 1.15 s at speed 2,
		// so 3 s is enough. The cat ends at the floor's top, y 0.05.
		Run(3);
		Assert.True(Vector3.Distance(new Vector3(2, 0.05f, -2), cat.transform.position) < 0.01f);

		TapWorld(bed.transform.position);
		Assert.Same(bed.transform, cat.target);
		Run(0.05f, 0.05f);
		Assert.True(bed.transform.localScale.x > 1);

		// The ball is locked, so its renderer and collider are off.
		Assert.False(ball.renderer.enabled);
		Assert.False(ball.collider.enabled);
		// A locked object is not hit: the tap lands on the floor behind it.
		TapWorld(ball.transform.position);
		Assert.Same(highlight.transform, cat.target);
	}

	[Fact]
	public void DoorOpensSendsTheCatThroughAndClosesAndOpensAsTheCatPasses()
	{
		Load(P.Door);
		Start();
		TapWorld(door.transform.position);
		// A tap on the door sends the cat to the target on the far side, 3 units behind it.
		Assert.Same(door.transform.Find("WalkBackThroughDoorTarget"), cat.target);
		Run(1.6f);
		// The door is open at 130 degrees after 1.6 s, shut after 2 s more, and open again after a
		// further 1.5 s as the cat comes back.
		Assert.Equal(130f, DoorAngle(), 0);
		Run(2f);
		Assert.Equal(0f, DoorAngle(), 0);
		Run(1.5f);
		Assert.Equal(130f, DoorAngle(), 0);
	}

	GameObject ActionButton(P id, float x)
	{
		// Each action button sits at y -0.6 with its pulse tween off until its component turns it
		// on.
		GameObject b = Button("Action" + id, root, x, -0.6f);
		Add<TweenScale>(b).enabled = false;
		Add<PlayroomActionButton>(b).pictureId = id;
		Add<UITexture>(Obj("Texture", b));
		return b;
	}

	[Fact]
	public void ActionButtonsShowPulseAndSendTheCatWhileTheRoomFollowsTheDoorUnlock()
	{
		Load(P.Playroom, P.Ball, P.CatBed);
		GameObject ballButton = ActionButton(P.Ball, -0.6f), bedButton = ActionButton(P.CatBed, 0), doorButton = ActionButton(P.Door, 0.3f);
		GameObject yarn = Button("Yarn", root, 0.6f, -0.6f);
		Add<TweenScale>(yarn);
		Add<YarnOnClick>(yarn);
		PlayroomController room = Add<PlayroomController>(Obj("Room", root));
		room.hiddenWall = Obj("Wall", root);
		room.externalDoor = Obj("ExternalDoor", root);
		room.externalDoorFrame = Obj("ExternalDoorFrame", root);
		Transform roundabout = Add<RoundaboutRotate>(Obj("Roundabout", root)).transform;
		Start();
		Run();
		// The played Ball button is usable without a pulse, the unplayed CatBed button pulses, and
		// the locked Door button is off with its texture hidden.
		Assert.True(ballButton.collider.enabled);
		Assert.False(ballButton.GetComponent<TweenScale>().enabled);
		Assert.True(bedButton.GetComponent<TweenScale>().enabled);
		Assert.False(doorButton.collider.enabled);
		Assert.False(doorButton.transform.Find("Texture").gameObject.activeSelf);
		Assert.True(yarn.collider.enabled);
		Assert.False(yarn.GetComponent<TweenScale>().enabled);
		Assert.True(room.hiddenWall.activeSelf);
		Assert.False(room.externalDoor.activeSelf);

		TapUI(-0.6f, -0.6f);
		Assert.True(cat.animation.IsPlaying("PlayWithBall"));
		TapUI(0.6f, -0.6f);
		Assert.True(cat.animation.IsPlaying("PullRope"));
		TapUI(0, -0.6f);
		Assert.Same(bed.transform, cat.target);

		// Within 0.5 s of the door unlocking, the wall hides, the external frame shows, and the
		// roundabout turns by 50 degrees.
		unlocks.Unlock(P.Door);
		Quaternion before = roundabout.localRotation;
		Run(0.5f);
		Assert.False(room.hiddenWall.activeSelf);
		Assert.True(room.externalDoorFrame.activeSelf);
		Assert.Equal(50f, Degrees(Quaternion.Inverse(before) * roundabout.localRotation), 1);
	}

	[Fact]
	public void YarnAndActionButtonsHiddenBelowTheirUnlockShowOnceProgressReachesThem()
	{
		// With nothing unlocked, taps on the yarn and ball buttons start no animation.
		Load();
		ActionButton(P.Ball, -0.6f);
		GameObject yarn = Button("Yarn", root, 0.6f, -0.6f);
		Add<TweenScale>(yarn);
		Add<YarnOnClick>(yarn);
		Start();
		TapUI(0.6f, -0.6f);
		TapUI(-0.6f, -0.6f);
		Assert.False(cat.animation.isPlaying);

		// Two steps of unlock progress, after Cat and then after Playroom, make both buttons
		// respond.
		unlocks.UnlockNextItemAfterThisOne(P.Cat);
		unlocks.UnlockNextItemAfterThisOne(P.Playroom);
		Run();
		TapUI(0.6f, -0.6f);
		Assert.True(cat.animation.IsPlaying("PullRope"));
		TapUI(-0.6f, -0.6f);
		Assert.True(cat.animation.IsPlaying("PlayWithBall"));
	}
}
