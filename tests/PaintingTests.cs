/*
 * Painting tests on the ColouringTest scene. They cover strokes made by press and release or by
 * holding the left-control stylus key, saving the picture and loading it back, clearing, the
 * palette tables and choosing a pencil colour. Points are given as fractions of the painting plane
 * through OnPlane and read back with CanvasAt.
 */
using System.IO;
using UnityEngine;
using Xunit;
using static ColouringScene;
using P = ColouringManager.PictureId;

public class PaintingTests : ColouringTest
{
	/// <summary>
	/// Compares only red, green and blue, summing their absolute differences against 0.02. Alpha is
	/// ignored and small filtering errors still pass.
	/// </summary>
	static void AssertColour(Color expected, Color actual)
	{
		Assert.True(System.Math.Abs(expected.r - actual.r) + System.Math.Abs(expected.g - actual.g) + System.Math.Abs(expected.b - actual.b) < 0.02f, "expected " + expected + ", got " + actual);
	}

	[Fact]
	public void StrokeIsPaintedUpToTheReleaseSavedAndLoadedBack()
	{
		Load();
		Open(0);
		AssertColour(Color.white, CanvasAt(0.5f, 0.5f));

		// The last move of the stroke comes only with the release.
		Press(OnPlane(0.2f, 0.5f));
		Release(OnPlane(0.8f, 0.5f));
		// 0.21 sits just inside the stroke's start at 0.2, and 0.7 lies on the part that only the
		// release draws.
		AssertColour(Color.red, CanvasAt(0.21f, 0.5f));
		AssertColour(Color.red, CanvasAt(0.7f, 0.5f));
		AssertColour(Color.white, CanvasAt(0.5f, 0.8f));

		TapDone();
		Run(5);
		Assert.False(panel.activeSelf);
		// The saved PNG is read back through WWW with a file URL.
		var saved = new WWW("file://" + ColouringManager.GetPictureFileName(P.Ball)).texture;
		AssertColour(Color.red, saved.GetPixel((int)(0.7f * saved.width), saved.height / 2));
		AssertColour(Color.white, saved.GetPixel(saved.width / 2, (int)(0.8f * saved.height)));
		// A finished picture stores a magic level of 1.
		Assert.Equal(1f, PlayerPrefs.GetFloat("Magic_Ball"));

		// The next run loads the saved picture back into the render texture.
		Engine.Reset();
		// After the engine reset, Load starts from what the first run left on disk and in prefs.
		Load();
		Open(0);
		AssertColour(Color.red, CanvasAt(0.7f, 0.5f));
		Assert.Equal(1f, painting.magicWandProgressBar.currentValue);
	}

	[Fact]
	public void StylusKeyDrawsAndTapsOffThePlaneStartANewStroke()
	{
		Load();
		Open(0);
		// While left control is held, moving the pointer from 0.2 to 0.6 draws the line between
		// them, which is checked at 0.4.
		Input.mousePosition = OnPlane(0.2f, 0.2f);
		Input.SetKey(KeyCode.LeftControl, true);
		Run();
		Input.mousePosition = OnPlane(0.6f, 0.2f);
		Run();
		Input.SetKey(KeyCode.LeftControl, false);
		Run();
		AssertColour(Color.red, CanvasAt(0.4f, 0.2f));

		// A touch off the plane resets the stroke: moving onto the plane does not join to the old point.
		Press(UI(0.9f, 0.5f));
		Input.mousePosition = OnPlane(0.2f, 0.8f);
		Run();
		Release(OnPlane(0.2f, 0.8f));
		// (0.4, 0.5) lies between the old stroke's end and the new point, so it stays white
		// because the two were not joined.
		AssertColour(Color.white, CanvasAt(0.4f, 0.5f));
		AssertColour(Color.red, CanvasAt(0.2f, 0.8f));
	}

	[Fact]
	public void ClearWhitensAndPalettesComeFromTheWebSafeTable()
	{
		Load();
		Open(0);
		Press(OnPlane(0.3f, 0.3f));
		Release(OnPlane(0.3f, 0.3f));
		MagicWandProgressBar bar = painting.magicWandProgressBar;
		// The bar's x scale mirrors its current value, and Clear brings it to 0.
		Assert.Equal(bar.currentValue, bar.bar.localScale.x);
		painting.Clear();
		Run();
		AssertColour(Color.white, CanvasAt(0.3f, 0.3f));
		Assert.Equal(0f, bar.bar.localScale.x);

		// The web-safe table has 81 entries. Set 9 runs from white to black, and colour 7 of set
		// 11 has an alpha of 204/255.
		Assert.Equal(81, painting.webSafe81Colours.Length);
		AssertColour(NGUITools.ParseColor("FF0000"), painting.colourSets[0].GetBaseColour());
		AssertColour(NGUITools.ParseColor("FF6600"), painting.colourSets[1].GetBaseColour());
		AssertColour(NGUITools.ParseColor("990066"), painting.colourSets[8].colours[1]);
		AssertColour(Color.white, painting.colourSets[9].colours[0]);
		AssertColour(Color.black, painting.colourSets[9].colours[7]);
		Assert.Equal(204 / 255f, painting.colourSets[11].colours[7].a, 3);
	}

	[Fact]
	public void PencilSetsTheBrushColourAndStandsOut()
	{
		Load();
		Open(0);
		// This spot picks blue, which is pencils[1]. The chosen pencil moves to -20 on local x,
		// and the one chosen before goes back to 0.
		TapUI(-0.8f, -0.8f);
		Assert.Equal(Color.blue, painting.brushColour);
		Assert.Equal(-20f, pencils[1].transform.localPosition.x);
		TapUI(-0.8f, -0.5f);
		Assert.Equal(Color.green, painting.brushColour);
		Assert.Equal(-20f, pencils[0].transform.localPosition.x);
		Assert.Equal(0f, pencils[1].transform.localPosition.x);

		Press(OnPlane(0.4f, 0.4f));
		Release(OnPlane(0.6f, 0.4f));
		AssertColour(Color.green, CanvasAt(0.5f, 0.4f));
	}
}
