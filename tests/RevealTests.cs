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
		Open(1);
		TapDone();
		Assert.True(menu.activeSelf);
		Assert.False(panel.activeSelf);
		Assert.False(unlocks.IsUnlocked(P.Door));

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
		Open(0);
		GameObject model = painting.spawned3DModel;
		Assert.False(model.activeSelf);

		TapDone();
		Assert.True(model.activeSelf);
		Assert.True(model.transform.Find("CameraCube").gameObject.activeSelf);
		Assert.False(model.transform.Find("CameraCube").renderer.enabled);
		Assert.Equal(20, Clones<Transform>("Sparkles")[0].gameObject.layer);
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
		Press(OnPlane(0.5f, 0.5f));
		Release(OnPlane(0.5f, 0.5f));
		TapDone();
		Run(2.5f);
		Assert.Equal(70f, Degrees(door.localRotation), 0);

		Run(2.5f);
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
}
