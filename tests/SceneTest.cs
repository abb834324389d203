using System;
using System.IO;
using UnityEngine;
using Xunit;
using P = ColouringManager.PictureId;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from an empty scene, a 200x200 screen and its own data folder. Scenes are built
// under an inactive root and then switched on, as a scene loads: the inspector's fields are set
// before Awake.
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
		assets = Obj("Assets");
		assets.SetActive(false);
	}

	public void Dispose() { Engine.Reset(); }

	protected static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0, float scale = 1)
	{
		var go = new GameObject(name);
		go.transform.parent = parent ? parent.transform : null;
		go.transform.localPosition = new Vector3(x, y, z);
		go.transform.localScale = Vector3.one * scale;
		return go;
	}

	protected static GameObject Root()
	{
		var root = Obj("Scene");
		root.SetActive(false);
		return root;
	}

	protected static T Add<T>(GameObject go) where T : Component { return go.AddComponent<T>(); }

	protected static void Run(float seconds = 0.1f, float dt = 0.1f)
	{
		for (float t = 0; t < seconds - 1e-4f; t += dt) Engine.Frame(dt);
	}

	protected static void Press(Vector3 screen) { Input.mousePosition = screen; Input.SetMouseButton(0, true); Run(); }
	protected static void Release(Vector3 screen) { Input.mousePosition = screen; Input.SetMouseButton(0, false); Run(); }
	protected static void Tap(Vector3 screen) { Press(screen); Release(screen); }
	// The UI camera shows world -1..1 across the 200x200 screen.
	protected static Vector3 UI(float x, float y) { return new Vector3(100 + 100 * x, 100 + 100 * y); }
	protected static void TapUI(float x, float y) { Tap(UI(x, y)); }
	protected static void TapWorld(Vector3 world) { Tap(Camera.main.WorldToScreenPoint(world)); }

	protected static GameObject Button(string name, GameObject parent, float x, float y)
	{
		var go = Obj(name, parent, x, y, 0, 0.2f);
		Add<BoxCollider>(go);
		return go;
	}

	protected static UICamera UICamera(GameObject root)
	{
		var ui = Obj("UI", root, 0, 0, -10);
		var cam = Add<Camera>(ui);
		cam.orthographic = true;
		cam.orthographicSize = 1;
		return Add<UICamera>(ui);
	}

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

	protected static Material Mat() { return new Material((Shader)null); }

	protected static MeshRenderer Renderer(GameObject go)
	{
		var r = Add<MeshRenderer>(go);
		r.sharedMaterial = Mat();
		return r;
	}

	protected static Animation Anim(GameObject go, string clip, float length)
	{
		var a = Add<Animation>(go);
		a.AddClip(clip, length);
		return a;
	}

	// A reveal model as the artists export it: a mesh and the camera cube with its uvCamera.
	protected ColouringManager.ColouringInfo Info(P id, bool reveal, string bone = "")
	{
		var model = Obj(id + "Model", assets);
		Renderer(Obj("Mesh", model));
		var cameraCube = Obj("CameraCube", model);
		Renderer(cameraCube);
		Obj("uvCamera", cameraCube);
		if (bone != "") Obj(bone, model);
		return new ColouringManager.ColouringInfo { pictureId = id, name = id + " picture", colouringLineImage = new Texture2D(4, 4), revealObjectPrefab = model, revealEffectEnabled = reveal, revealRotationBone = bone };
	}

	protected UnlockManager Managers(GameObject root, params P[] progression)
	{
		var go = Obj("Managers", root);
		Add<ColouringManager>(go).colouringInfos = new[] { Info(P.Cat, false), Info(P.Playroom, false), Info(P.Ball, true), Info(P.CatBed, false), Info(P.Door, true, "Door2"), Info(P.Headphones, false) };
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

// The colouring scene: managers, the picture menu, and the painting panel with its pencils, magic
// bar and Done button.
public abstract class ColouringTest : SceneTest
{
	protected UnlockManager unlocks;
	protected ColouringManager manager { get { return ColouringManager.Instance; } }
	protected UICamera ui;
	protected GameObject root, menu, panel, doneButton;
	protected PaintingSelectButton[] buttons = new PaintingSelectButton[3];
	protected GameObject[] pencils = new GameObject[2];
	protected FingerPainting painting;
	protected RenderTexture Canvas { get { return painting.camera.targetTexture; } }

	protected void Load()
	{
		root = Root();
		unlocks = Managers(root);
		ui = UICamera(root);
		menu = Obj("Menu", ui.gameObject, 0, 0, 10);
		Add<UIPanel>(menu);
		Add<MenuConstructor>(menu).pictures = new[] { P.Cat, P.Ball, P.Door };
		panel = Obj("Painting", ui.gameObject, 0, 0, 10);
		Add<UIPanel>(panel);
		var plane = Obj("Plane", panel);
		painting = Add<FingerPainting>(plane);
		Add<Camera>(plane).clearFlags = CameraClearFlags.Nothing;
		Renderer(plane);
		Add<BoxCollider>(plane).size = new Vector3(1, 1, 0.01f);
		for (int i = 0; i < 3; i++)
		{
			var b = PictureButton(menu, -0.6f + 0.6f * i, 0.6f);
			Add<NGUISwitchMenu>(b).nextPanel = panel.GetComponent<UIPanel>();
			buttons[i] = Add<PaintingSelectButton>(b);
			buttons[i].fingerPainting = painting;
			buttons[i].paperTexture = new Texture2D(2, 2);
		}
		var pencilRoot = Obj("Pencils", panel, -0.8f, -0.5f);
		for (int i = 0; i < 2; i++)
		{
			pencils[i] = Button("Pencil" + i, pencilRoot, 0, -0.3f * i);
			Add<UICheckbox>(pencils[i]).radioButtonRoot = pencilRoot.transform;
			Add<PencilButtonSetBrushColour>(pencils[i]);
			Add<UISprite>(Obj("TintedPencilSprite", pencils[i])).color = i == 0 ? Color.green : Color.blue;
		}
		var bar = Add<MagicWandProgressBar>(Obj("MagicBar", panel, 0, 0.8f));
		bar.bar = Obj("Fill", bar.gameObject).transform;
		painting.uiCamera = ui.camera;
		painting.brushMaterial = Mat();
		painting.magicWandProgressBar = bar;
		painting.magicPerTap = 0.5f;
		painting.brushSize = 0.02f;
		painting.magnifierCheckbox = Add<UICheckbox>(Obj("Magnifier", panel, 0.8f, 0.8f));
		painting.confirmClearPopup = Obj("ConfirmClear", panel);
		for (int i = 0; i < 12; i++) painting.colourSets[i] = new FingerPainting.ColourSet();
		painting.highResrevealEffect = Obj("Sparkles", assets);
		painting.highResRevealEffectScreenPos = new Vector2(0.5f, 0.5f);
		Obj("RevealLightRig", panel).SetActive(false);
		doneButton = Button("Done", panel, 0.8f, -0.8f);
		var done = Add<ButtonPaintingDone>(doneButton);
		done.fingerPainting = painting;
		done.goBack = true;
		done.roomUnlockedDialogPrefabs = new[] { Obj("DoorUnlockedDialog", assets) };
		panel.SetActive(false);
		root.SetActive(true);
		Run(0.3f);
	}

	protected static GameObject PictureButton(GameObject parent, float x, float y)
	{
		var b = Button("Picture", parent, x, y);
		Add<UITexture>(Obj("Lock", b));
		Add<UITexture>(Obj("TopLayerTexture", b));
		Add<UILabel>(Obj("Label", b));
		return b;
	}

	// A point of the painting plane, which fills -0.5..0.5 of the UI camera's view.
	protected static Vector3 OnPlane(float u, float v) { return UI(u - 0.5f, v - 0.5f); }
	protected Color CanvasAt(float u, float v) { return Canvas.GetPixel((int)(u * Canvas.width), (int)(v * Canvas.height)); }
	protected void Open(int picture) { TapUI(-0.6f + 0.6f * picture, 0.6f); }
	protected void TapDone() { TapUI(0.8f, -0.8f); }
}
