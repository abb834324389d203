// The start: does Unity's part for the colouring scene. A player taps the first picture, picks the
// blue pencil, drags a stroke across the painting, taps Done and watches the reveal. The data folder
// comes from UNITY_PERSISTENT_DATA_PATH, so a second run starts from what the first saved.
using System;
using UnityEngine;
using P = ColouringManager.PictureId;
using static ColouringScene;

public static class Program
{
	public static void Main()
	{
		Screen.width = Screen.height = 200;
		ColouringScene scene = ColouringScene.Load();
		P picture = scene.buttons[0].pictureId;

		Tap(UI(-0.6f, 0.6f));
		RenderTexture canvas = scene.painting.camera.targetTexture;
		Color before = canvas.GetPixel(canvas.width / 2, canvas.height / 2);
		Console.WriteLine("> Opened " + picture + (before.b > 0.9f && before.r < 0.1f ? ", with the stroke painted last time" : ", on white paper"));

		Tap(UI(-0.8f, -0.8f));
		Press(UI(-0.3f, 0));
		Press(UI(0, 0));
		Release(UI(0.3f, 0));
		Tap(UI(0.8f, -0.8f));
		Console.WriteLine("> Done: the reveal is " + (scene.painting.spawned3DModel && scene.painting.spawned3DModel.activeSelf ? "playing" : "not playing"));
		Run(5);

		Console.WriteLine("> Back at the menu: " + scene.menu.activeSelf);
		Console.WriteLine("> Painted " + picture + ", saved to " + ColouringManager.GetPictureFileName(picture));
		Console.WriteLine("> Magic level: " + ColouringManager.Instance.GetColouringInfo(picture).MagicLevel);
		foreach (P id in scene.unlocks.unlockProgression)
			Console.WriteLine("> " + id + (scene.unlocks.IsUnlocked(id) ? ": unlocked" : ": locked"));
		Engine.Reset();
	}
}
