/*
 * Drives the Done button through its reveal chains, going straight back to the menu without a
 * model, and otherwise showing, turning or animating the spawned model, with unlocks and dialogs
 * when the chain ends.
 */
using System.IO;
using UnityEngine;
using Xunit;
using static ColouringScene;
using P = ColouringManager.PictureId;

public class RevealTests : ColouringTest
{
	[Fact]
	public void WithoutRevealModelDoneSwitchesAtOnceAndFullMagicUnlocksTheNext()
	{
		Load();
		unlocks.Unlock(P.Cat);
		Run();
		// Menu index 1 is Cat, which has no reveal model.
		Open(1);
		TapDone();
		Assert.True(menu.activeSelf);
		Assert.False(panel.activeSelf);
		Assert.False(unlocks.IsUnlocked(P.Door));

		// Only the second Done unlocks Door, and no panel is left in the switch history.
		Open(1);
		TapDone();
		Assert.True(menu.activeSelf);
		Assert.True(unlocks.IsUnlocked(P.Door));
		Assert.Empty(NGUISwitchMenu.panelHistory);
	}

	[Fact]
	public void RevealShowsAndTurnsTheModelWithUIInputHeldOffUntilTheChainEnds()
	{
		Load();
		// Ball, at index 0, spawns its model inactive until Done.
		Open(0);
		GameObject model = painting.spawned3DModel;
		Assert.False(model.activeSelf);

		TapDone();
		Assert.True(model.activeSelf);
		Assert.True(model.transform.Find("CameraCube").gameObject.activeSelf);
		Assert.False(model.transform.Find("CameraCube").renderer.enabled);
		Assert.Equal(20, Clones<Transform>("Sparkles")[0].gameObject.layer);
		// A pencil tap during the reveal leaves the brush red, since UI input stays off until
		// useMouse returns.
		TapUI(-0.8f, -0.8f);
		Assert.Equal(Color.red, painting.brushColour);
		Run(2.3f);
		Assert.Equal(180f, Degrees(model.transform.localRotation), 0);
		Assert.True(panel.activeSelf);

		Run(2.5f);
		Assert.True(ui.useMouse);
		Assert.True(menu.activeSelf);
		Assert.False(panel.activeSelf);
		Assert.False(model);
	}

	[Fact]
	public void DoorTurnsItsBoneAndAFirstFullDoorShowsTheRoomUnlockedDialog()
	{
		Load();
		unlocks.Unlock(P.Door);
		Run();
		Open(2);
		Transform door = painting.spawned3DModel.transform.Find("Door2");
		// After painting the centre and tapping Done, the Door2 bone turns 70 degrees within 2.5
		// s.
		Press(OnPlane(0.5f, 0.5f));
		Release(OnPlane(0.5f, 0.5f));
		TapDone();
		Run(2.5f);
		Assert.Equal(70f, Degrees(door.localRotation), 0);

		Run(2.5f);
		// The first full Done of Door opens Headphones and puts the dialog on the still-active
		// panel.
		Assert.True(unlocks.IsUnlocked(P.Headphones));
		Transform dialog = Clones<Transform>("DoorUnlockedDialog")[0].transform;
		Assert.Same(panel.transform, dialog.parent);
		Assert.Equal(-5f, dialog.localPosition.z);
		Assert.True(panel.activeSelf);

		// Headphones are open already, so the next full Done switches back instead.
		TapDone();
		Run(5f);
		Assert.True(menu.activeSelf);
		Assert.False(dialog);
	}

	[Fact]
	public void CatAndPlayroomModelsFollowTheirOwnRevealChains()
	{
		Load();
		unlocks.Unlock(P.Door);
		ColouringManager.ColouringInfo cat = manager.GetColouringInfo(P.Ball), room = manager.GetColouringInfo(P.Door);
		// Bones and clips go on the prefab before Open, so the spawned copy carries them.
		Obj("Cat01HighPolySideProject2UVs", cat.revealObjectPrefab);
		cat.revealRotationBone = "Cat01HighPolySideProject2UVs";
		Animation clips = Anim(cat.revealObjectPrefab, "Frame801", 0.5f);
		clips.AddClip("ChasingTail", 0.5f);
		clips.AddClip("WalkNormal", 5);
		Obj("ight_wall_section", Obj("polySurface169", Obj("Playroom_Export", room.revealObjectPrefab)));
		room.revealRotationBone = "Playroom_Export";

		Open(0);
		TapDone();
		Animation anim = painting.spawned3DModel.animation;
		Assert.True(anim.IsPlaying("ChasingTail"));
		// ChasingTail, 0.5 s long, has handed over to WalkNormal by 1.3 s.
		Run(1.3f);
		Assert.True(anim.IsPlaying("WalkNormal"));
		Run(5);
		Assert.True(menu.activeSelf);

		Open(2);
		Transform pivot = painting.spawned3DModel.transform.Find("Playroom_Export");
		TapDone();
		// The wall section moves at once; the pivot scales to about 2 and drops by 2 s, returns to
		// about 1 by 4 s, and the menu follows 0.7 s later.
		Assert.Equal(0.04f, pivot.Find("polySurface169/ight_wall_section").localPosition.x);
		Run(2);
		Assert.InRange(pivot.localScale.x, 2f, 2.1f);
		Assert.InRange(pivot.localPosition.y, -5f, -4.5f);
		Run(2);
		Assert.InRange(pivot.localScale.x, 1f, 1.1f);
		Assert.True(panel.activeSelf);
		Run(0.7f);
		Assert.True(menu.activeSelf);
	}
}
