/*
 * Checks how UnlockManager walks a picture progression, saves unlocks across rebuilt scenes,
 * answers the UnlockAll and ResetAll messages, maps pictures to rooms, and opens menu buttons from
 * unlocks. Each Load or LoadMenu rebuilds the scene, so the unlocks field always holds the newest
 * manager while saved state carries over.
 */
using System.IO;
using UnityEngine;
using Xunit;
using static ColouringScene;
using P = ColouringManager.PictureId;

public class ProgressionTests : SceneTest
{
	UnlockManager unlocks;

	/// <summary>
	/// With no arguments, Managers supplies the progression Cat, Ball, Door, Headphones, Rocket.
	/// </summary>
	void Load(params P[] progression)
	{
		Engine.Reset();
		GameObject root = Root();
		unlocks = Managers(root, progression);
		root.SetActive(true);
		Run();
	}

	[Fact]
	public void UnlocksProgressAreSavedAndUnlockAllAndResetAllWorkByMessage()
	{
		// The first progression entry is open on load and saved as 1 under Unlock_Cat.
		Load();
		Assert.True(unlocks.IsUnlocked(P.Cat));
		Assert.Equal(1, PlayerPrefs.GetInt("Unlock_Cat"));
		Assert.False(unlocks.IsUnlocked(P.Ball));
		Assert.Equal(P.Cat, unlocks.GetLastOpenUnlockInProgression());

		// After Cat comes Ball; the repeat returns false because Ball is already open, then Ball
		// opens Door and Door opens Headphones.
		Assert.True(unlocks.UnlockNextItemAfterThisOne(P.Cat));
		Assert.False(unlocks.UnlockNextItemAfterThisOne(P.Cat));
		Assert.True(unlocks.UnlockNextItemAfterThisOne(P.Ball));
		Assert.True(unlocks.UnlockNextItemAfterThisOne(P.Door));
		Assert.Equal(P.Headphones, unlocks.GetLastOpenUnlockInProgression());
		Assert.Equal(SceneManager.SceneId.DressingRoom, unlocks.GetLastOpenRoomInProgression());

		// The rebuilt scene keeps Headphones open and Rocket shut, so these unlocks came from
		// saved state.
		Load();
		Assert.True(unlocks.IsUnlocked(P.Headphones));
		Assert.False(unlocks.IsUnlocked(P.Rocket));

		// LabFlower is outside the default progression, so UnlockAll reaches past that list.
		unlocks.SendMessage("UnlockAll");
		Assert.True(unlocks.IsUnlocked(P.LabFlower));
		Assert.Equal(P.GameComplete, unlocks.GetLastOpenUnlockInProgression());
		Assert.Equal(SceneManager.SceneId.Garden, unlocks.GetLastOpenRoomInProgression());

		Directory.CreateDirectory(ColouringManager.GetPictureFolderPath());
		// ResetAll deletes the picture folder and relocks Ball while Cat, the first entry, stays
		// open; the reload shows the reset was saved.
		unlocks.SendMessage("ResetAll");
		Assert.False(Directory.Exists(ColouringManager.GetPictureFolderPath()));
		Assert.False(unlocks.IsUnlocked(P.Ball));
		Assert.True(unlocks.IsUnlocked(P.Cat));
		Load();
		Assert.False(unlocks.IsUnlocked(P.Headphones));
	}

	[Fact]
	public void ProgressionEndsAtItsLastEntryAndRoomsFollowPictureNumbers()
	{
		// Nothing follows LabFlower, the last entry, and Cat, outside this list, unlocks nothing.
		Load(P.Rocket, P.LabFlower);
		Assert.True(unlocks.UnlockNextItemAfterThisOne(P.Rocket));
		Assert.False(unlocks.UnlockNextItemAfterThisOne(P.LabFlower));
		Assert.False(unlocks.UnlockNextItemAfterThisOne(P.Cat));
		Assert.Equal(SceneManager.SceneId.Playroom, unlocks.GetRoomFromPictureId(P.Door));
		Assert.Equal(SceneManager.SceneId.DressingRoom, unlocks.GetRoomFromPictureId(P.Goggles));
		Assert.Equal(SceneManager.SceneId.Lab, unlocks.GetRoomFromPictureId(P.LabFlower));
		Assert.Equal(SceneManager.SceneId.Garden, unlocks.GetRoomFromPictureId(P.GameComplete));
	}

	GameObject twoItems, allItems;

	/// <summary>
	/// Cat is open from Load, so one extra unlock already opens two of the three menu pictures.
	/// </summary>
	void LoadMenu(params P[] unlocked)
	{
		Load();
		foreach (P id in unlocked) unlocks.Unlock(id);
		GameObject root = Root();
		MenuConstructor menu = Add<MenuConstructor>(Obj("Menu", root));
		menu.pictures = new[] { P.Cat, P.Ball, P.Door };
		twoItems = MenuButton(menu, EnableButtonBasedOnScreenUnlocks.EnableOn.TwoItemsUnlocked);
		allItems = MenuButton(menu, EnableButtonBasedOnScreenUnlocks.EnableOn.AllItemsUnlocked);
		root.SetActive(true);
		Run();
	}

	static GameObject MenuButton(MenuConstructor menu, EnableButtonBasedOnScreenUnlocks.EnableOn on)
	{
		GameObject b = Button(on.ToString(), menu.gameObject, 0, 0);
		Add<EnableButtonBasedOnScreenUnlocks>(b).enableOn = on;
		Add<UISprite>(Obj("ColouredIcon", b));
		Add<UISprite>(Obj("LockIcon", b));
		return b;
	}

	/// <summary>
	/// An open button shows its coloured icon and takes taps, so the collider must agree with the
	/// icon.
	/// </summary>
	static bool Open(GameObject button)
	{
		bool coloured = button.transform.Find("ColouredIcon").GetComponent<UISprite>().enabled;
		Assert.Equal(coloured, button.collider.enabled);
		return coloured;
	}

	[Fact]
	public void MenuButtonsOpenWithTwoUnlocksOrProgressPastTheMenusRoom()
	{
		LoadMenu();
		Assert.False(Open(twoItems));
		Assert.False(Open(allItems));
		Assert.True(allItems.transform.Find("LockIcon").GetComponent<UISprite>().enabled);

		LoadMenu(P.Ball);
		Assert.True(Open(twoItems));
		Assert.False(Open(allItems));

		// Headphones lies past Door, the menu's last picture, which opens the AllItemsUnlocked
		// button.
		LoadMenu(P.Ball, P.Door, P.Headphones);
		Assert.True(Open(allItems));
		Assert.False(allItems.transform.Find("LockIcon").GetComponent<UISprite>().enabled);

		// On Android the AllItemsUnlocked button is destroyed, which Unity's null check reports as
		// false.
		Application.platform = RuntimePlatform.Android;
		LoadMenu(P.Ball);
		Assert.False(allItems);
		Assert.True(Open(twoItems));
	}
}
