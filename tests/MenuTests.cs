/*
 * Tests for the picture menus, built on the scene that ColouringTest.Load sets up. They cover
 * saved pictures and magic levels restored onto the reveal materials, the picture buttons with
 * their lines, lock and label, the old button that follows the picture live, and the switch menus
 * with their panel history. Files under dataPath and PlayerPrefs values are written before Load,
 * so they read as data from an earlier run.
 */
using System.IO;
using UnityEngine;
using Xunit;
using static ColouringScene;
using P = ColouringManager.PictureId;

public class MenuTests : ColouringTest
{
	[Fact]
	public void SavedPicturesAndMagicLevelsAreLoadedOntoTheRevealMaterials()
	{
		// A red picture saved by an earlier run, and its magic level.
		Directory.CreateDirectory(Path.Combine(dataPath, "Pictures"));
		// A 1x1 RGBA PNG whose single pixel is red, saved under the Ball name.
		using (var png = File.Create(Path.Combine(dataPath, "Pictures", "Ball.png")))
			new StbImageWriteSharp.ImageWriter().WritePng(new byte[] { 255, 0, 0, 255 }, 1, 1, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, png);
		PlayerPrefs.SetFloat("Magic_Ball", 0.5f);
		Load();
		ColouringManager.ColouringInfo ball = manager.GetColouringInfo(P.Ball);
		Material mesh = ball.revealObjectPrefab.transform.Find("Mesh").renderer.sharedMaterial;
		Material cameraCube = ball.revealObjectPrefab.transform.Find("CameraCube").renderer.sharedMaterial;
		// Only the Mesh child's material is a target, so the CameraCube material gets no colouring
		// texture.
		Assert.Equal(new[] { mesh }, ball.TargetMaterials);
		Assert.Equal(Color.red, ((Texture2D)mesh.GetTexture("_ColouringTex")).GetPixel(0, 0));
		Assert.Null(cameraCube.GetTexture("_ColouringTex"));
		Assert.Equal(0.5f, ball.MagicLevel);
		// Cat has no stored level and reads as 0.
		Assert.Equal(0f, manager.GetColouringInfo(P.Cat).MagicLevel);

		// GameComplete is only a starting value, which the event handler must overwrite with Cat.
		P updated = P.GameComplete;
		manager.OnColouredImageUpdated += id => updated = id;
		var picture = new Texture2D(2, 2);
		// One update fires the event, writes Cat.png, stores Magic_Cat and sets the reveal
		// material's texture.
		manager.UpdateColouredImage(P.Cat, picture, 0.7f);
		Assert.Equal(P.Cat, updated);
		Assert.True(File.Exists(Path.Combine(dataPath, "Pictures", "Cat.png")));
		Assert.Equal(0.7f, PlayerPrefs.GetFloat("Magic_Cat"));
		Assert.Same(picture, manager.GetColouringInfo(P.Cat).revealObjectPrefab.transform.Find("Mesh").renderer.sharedMaterial.GetTexture("_ColouringTex"));
	}

	[Fact]
	public void PictureButtonsShowPictureNameAndLockAndOpenThePainting()
	{
		Load();
		// Button 0 is the Ball picture and button 1 the Cat. Only Ball is unlocked, so only Cat's
		// lock texture is enabled.
		UITexture top = buttons[0].transform.Find("TopLayerTexture").GetComponent<UITexture>();
		Assert.Same(manager.GetColouringLineTexture(P.Ball), top.material.GetTexture("_LinesTex"));
		Assert.Same(buttons[0].paperTexture, top.material.GetTexture("_PaperTex"));
		Assert.Null(top.material.mainTexture);
		Assert.Equal("Cat picture", buttons[1].GetComponentInChildren<UILabel>().text);
		Assert.False(buttons[0].transform.Find("Lock").GetComponent<UITexture>().enabled);
		Assert.True(buttons[1].transform.Find("Lock").GetComponent<UITexture>().enabled);

		// Opening the locked Cat button leaves the painting panel closed.
		Open(1);
		Assert.False(panel.activeSelf);
		Open(0);
		Assert.True(panel.activeSelf);
		Assert.Equal(P.Ball, painting.pictureId);
		TapDone();
		// Five seconds pass after Done before the button is checked for a main texture that is the
		// coloured Ball picture.
		Run(5);
		Assert.NotNull(top.material.mainTexture);
		Assert.Same(manager.GetColouredPicture(P.Ball), top.material.mainTexture);
	}

	[Fact]
	public void OldPictureButtonFollowsThePictureLive()
	{
		Load();
		var holder = Obj("OldButton");
		// The holder stays inactive while the component and pictureId are set, so the id is in
		// place when the button wakes.
		holder.SetActive(false);
		var old = Add<PaintingSelectButtonOld>(holder);
		old.pictureId = P.Ball;
		UITexture tex = Add<UITexture>(Obj("Texture", holder));
		holder.SetActive(true);
		Run();
		Assert.Null(tex.material.mainTexture);
		var picture = new Texture2D(2, 2);
		// The button shows the new texture one frame after the update, without being reactivated.
		manager.UpdateColouredImage(P.Ball, picture, 0, false);
		Run();
		Assert.Same(picture, tex.material.mainTexture);
	}

	[Fact]
	public void SwitchMenusGoForwardAndBackAndTheARButtonSelectsTheRoom()
	{
		Load();
		// The AR view panel starts inactive and holds a single Cat picture button.
		GameObject arView = Obj("ARView", ui.gameObject, 0, 0, 10);
		arView.SetActive(false);
		Add<UIPanel>(arView);
		Add<MenuConstructor>(arView).pictures = new[] { P.Cat };
		GameObject arButton = PictureButton(arView, 0, 0);
		Add<NGUISwitchMenuARButton>(arButton).nextPanel = panel.GetComponent<UIPanel>();
		Add<PaintingSelectButton>(arButton).fingerPainting = painting;
		Add<NGUISwitchMenu>(Button("ToAR", menu, 0, -0.6f)).nextPanel = arView.GetComponent<UIPanel>();
		// Cat is unlocked so that the AR picture button can open it.
		unlocks.Unlock(P.Cat);
		// Garden is set first so that the AR button's switch to Playroom can be seen.
		SceneManager.Instance.currentlySelectedScene = SceneManager.SceneId.Garden;

		TapUI(0, -0.6f);
		Assert.True(arView.activeSelf);
		Assert.False(menu.activeSelf);
		// The history holds the panel that was left behind.
		Assert.Equal(new[] { menu.GetComponent<UIPanel>() }, NGUISwitchMenu.panelHistory);

		TapUI(0, 0);
		Assert.True(panel.activeSelf);
		Assert.False(arView.activeSelf);
		Assert.Equal(new[] { arView.GetComponent<UIPanel>() }, NGUISwitchMenu.panelHistory);
		Assert.Equal(SceneManager.SceneId.Playroom, SceneManager.Instance.currentlySelectedScene);
		Assert.Equal(P.Cat, painting.pictureId);

		TapDone();
		Assert.True(arView.activeSelf);
		// Done goes back to the AR view and empties the history.
		Assert.Empty(NGUISwitchMenu.panelHistory);
	}
}
