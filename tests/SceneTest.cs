using System;
using System.IO;
using UnityEngine;
using Xunit;
using P = ColouringManager.PictureId;
using static ColouringScene;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from an empty scene, a 200x200 screen and its own data folder. Scenes are built
// under an inactive root and then switched on, as a scene loads.
public abstract class SceneTest : IDisposable
{
	protected readonly string dataPath = Directory.CreateTempSubdirectory("colouring-test").FullName;
	protected GameObject assets;

	protected SceneTest()
	{
		Engine.Reset();
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dataPath);
		Application.platform = RuntimePlatform.LinuxPlayer;
		Screen.width = Screen.height = 200;
		NGUISwitchMenu.panelHistory.Clear();
		ArucoCamera.useOrthographicVideoPlane = false;
		assets = Root("Assets");
	}

	public void Dispose() { Engine.Reset(); }

	protected static T Add<T>(GameObject go) where T : Component { return go.AddComponent<T>(); }

	protected static void TapUI(float x, float y) { Tap(UI(x, y)); }
	protected static void TapWorld(Vector3 world) { Tap(Camera.main.WorldToScreenPoint(world)); }

	// A top-down main camera: screen x is world x, screen y is world z.
	protected static Camera MainCamera(GameObject root)
	{
		var go = Obj("Main Camera", root, 0, 10, 0);
		go.tag = "MainCamera";
		go.transform.rotation = Quaternion.Euler(90, 0, 0);
		var cam = Add<Camera>(go);
		cam.orthographic = true;
		return cam;
	}

	// The angle a rotation turns through, in degrees.
	protected static float Degrees(Quaternion q) { return 2 * Mathf.Rad2Deg * (float)Math.Acos(Math.Min(1, Math.Abs(q.w))); }

	protected static Animation Anim(GameObject go, string clip, float length)
	{
		var a = Add<Animation>(go);
		a.AddClip(clip, length);
		return a;
	}

	protected UnlockManager Managers(GameObject root, params P[] progression)
	{
		var go = Obj("Managers", root);
		Add<ColouringManager>(go).colouringInfos = new[] { Info(assets, P.Cat, false), Info(assets, P.Playroom, false), Info(assets, P.Ball, true), Info(assets, P.CatBed, false), Info(assets, P.Door, false) };
		Add<SceneManager>(go);
		Add<FingerGestures>(go);
		var unlocks = Add<UnlockManager>(go);
		unlocks.unlockProgression = progression.Length > 0 ? progression : new[] { P.Cat, P.Ball, P.Door, P.Headphones, P.Rocket };
		return unlocks;
	}

	protected static T[] Clones<T>(string prefabName) where T : Component
	{
		return Array.FindAll(NGUITools.FindActive<T>(), c => c.name == prefabName + "(Clone)");
	}
}

// The example's colouring scene: managers, the picture menu [Ball, Cat, Door], and the painting
// panel with its pencils, magic bar and Done button.
public abstract class ColouringTest : SceneTest
{
	protected UnlockManager unlocks;
	protected ColouringManager manager { get { return ColouringManager.Instance; } }
	protected UICamera ui;
	protected GameObject menu, panel;
	protected PaintingSelectButton[] buttons;
	protected GameObject[] pencils;
	protected FingerPainting painting;
	protected RenderTexture Canvas { get { return painting.camera.targetTexture; } }

	protected void Load()
	{
		ColouringScene scene = ColouringScene.Load();
		unlocks = scene.unlocks;
		ui = scene.ui;
		menu = scene.menu;
		panel = scene.panel;
		buttons = scene.buttons;
		pencils = scene.pencils;
		painting = scene.painting;
	}

	protected static Vector3 OnPlane(float u, float v) { return UI(u - 0.5f, v - 0.5f); }
	protected Color CanvasAt(float u, float v) { return Canvas.GetPixel((int)(u * Canvas.width), (int)(v * Canvas.height)); }
	protected void Open(int picture) { TapUI(-0.6f + 0.6f * picture, 0.6f); }
	protected void TapDone() { TapUI(0.8f, -0.8f); }
}
