// The colouring scene as the editor holds it, built from the game's classes on the engine stand-in.
// The UI camera shows world -1..1 across the screen; the painting plane fills -0.5..0.5.
using UnityEngine;
using P = ColouringManager.PictureId;

public class ColouringScene
{
	public GameObject root, assets, menu, panel, doneButton;
	public UnlockManager unlocks;
	public UICamera ui;
	public FingerPainting painting;
	public PaintingSelectButton[] buttons = new PaintingSelectButton[3];
	public GameObject[] pencils = new GameObject[2];

	public static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0, float scale = 1)
	{
		var go = new GameObject(name);
		go.transform.parent = parent ? parent.transform : null;
		go.transform.localPosition = new Vector3(x, y, z);
		go.transform.localScale = Vector3.one * scale;
		return go;
	}

	// A scene root or an asset folder: built inactive, so nothing in it wakes until it is switched on.
	public static GameObject Root(string name = "Scene")
	{
		GameObject root = Obj(name);
		root.SetActive(false);
		return root;
	}

	public static GameObject Button(string name, GameObject parent, float x, float y)
	{
		GameObject go = Obj(name, parent, x, y, 0, 0.2f);
		go.AddComponent<BoxCollider>();
		return go;
	}

	public static Material Mat() { return new Material((Shader)null); }

	public static MeshRenderer Renderer(GameObject go)
	{
		var r = go.AddComponent<MeshRenderer>();
		r.sharedMaterial = Mat();
		return r;
	}

	// The UI camera: on a 200x200 screen it shows world -1..1.
	public static UICamera UICamera(GameObject root)
	{
		GameObject ui = Obj("UI", root, 0, 0, -10);
		Camera cam = ui.AddComponent<Camera>();
		cam.orthographic = true;
		cam.orthographicSize = 1;
		return ui.AddComponent<UICamera>();
	}

	public static Vector3 UI(float x, float y) { return new Vector3(100 + 100 * x, 100 + 100 * y); }

	// The player's part: frames of 0.1 s, and the pointer pressed or released at a screen point.
	public static void Run(float seconds = 0.1f, float dt = 0.1f)
	{
		for (float t = 0; t < seconds - 1e-4f; t += dt) Engine.Frame(dt);
	}

	public static void Press(Vector3 screen) { Input.mousePosition = screen; Input.SetMouseButton(0, true); Run(); }
	public static void Release(Vector3 screen) { Input.mousePosition = screen; Input.SetMouseButton(0, false); Run(); }
	public static void Tap(Vector3 screen) { Press(screen); Release(screen); }

	// A reveal model as the artists export it: a mesh and the camera cube with its uvCamera. The line
	// art is a blank placeholder.
	public static ColouringManager.ColouringInfo Info(GameObject assets, P id, bool reveal, string bone = "")
	{
		GameObject model = Obj(id + "Model", assets);
		Renderer(Obj("Mesh", model));
		GameObject cameraCube = Obj("CameraCube", model);
		Renderer(cameraCube);
		Obj("uvCamera", cameraCube);
		if (bone != "") Obj(bone, model);
		return new ColouringManager.ColouringInfo { pictureId = id, name = id + " picture", colouringLineImage = new Texture2D(4, 4), revealObjectPrefab = model, revealEffectEnabled = reveal, revealRotationBone = bone };
	}

	public static GameObject PictureButton(GameObject parent, float x, float y)
	{
		GameObject b = Button("Picture", parent, x, y);
		Obj("Lock", b).AddComponent<UITexture>();
		Obj("TopLayerTexture", b).AddComponent<UITexture>();
		Obj("Label", b).AddComponent<UILabel>();
		return b;
	}

	// Built under an inactive root that is then switched on, as a scene loads: the inspector's fields
	// are set before Awake.
	public static ColouringScene Load()
	{
		var s = new ColouringScene();
		s.assets = Root("Assets");
		s.root = Root();
		GameObject managers = Obj("Managers", s.root);
		managers.AddComponent<ColouringManager>().colouringInfos = new[] { Info(s.assets, P.Ball, true), Info(s.assets, P.Cat, false), Info(s.assets, P.Door, true, "Door2") };
		s.unlocks = managers.AddComponent<UnlockManager>();
		s.unlocks.unlockProgression = new[] { P.Ball, P.Cat, P.Door, P.Headphones, P.Rocket };
		managers.AddComponent<SceneManager>();
		managers.AddComponent<FingerGestures>();

		s.ui = UICamera(s.root);
		GameObject uiRoot = s.ui.gameObject;
		s.menu = Obj("Menu", uiRoot, 0, 0, 10);
		s.menu.AddComponent<UIPanel>();
		s.menu.AddComponent<MenuConstructor>().pictures = new[] { P.Ball, P.Cat, P.Door };
		s.panel = Obj("Painting", uiRoot, 0, 0, 10);
		UIPanel paintingPanel = s.panel.AddComponent<UIPanel>();

		GameObject plane = Obj("Plane", s.panel);
		FingerPainting fp = s.painting = plane.AddComponent<FingerPainting>();
		plane.AddComponent<Camera>().clearFlags = CameraClearFlags.Nothing;
		Renderer(plane);
		plane.AddComponent<BoxCollider>().size = new Vector3(1, 1, 0.01f);
		for (int i = 0; i < 3; i++)
		{
			GameObject b = PictureButton(s.menu, -0.6f + 0.6f * i, 0.6f);
			b.AddComponent<NGUISwitchMenu>().nextPanel = paintingPanel;
			s.buttons[i] = b.AddComponent<PaintingSelectButton>();
			s.buttons[i].fingerPainting = fp;
			s.buttons[i].paperTexture = new Texture2D(2, 2);
		}
		GameObject pencilRoot = Obj("Pencils", s.panel, -0.8f, -0.5f);
		for (int i = 0; i < 2; i++)
		{
			GameObject pencil = s.pencils[i] = Button("Pencil" + i, pencilRoot, 0, -0.3f * i);
			pencil.AddComponent<UICheckbox>().radioButtonRoot = pencilRoot.transform;
			pencil.AddComponent<PencilButtonSetBrushColour>();
			Obj("TintedPencilSprite", pencil).AddComponent<UISprite>().color = i == 0 ? Color.green : Color.blue;
		}
		fp.magicWandProgressBar = Obj("MagicBar", s.panel, 0, 0.8f).AddComponent<MagicWandProgressBar>();
		fp.magicWandProgressBar.bar = Obj("Fill", fp.magicWandProgressBar.gameObject).transform;
		fp.uiCamera = s.ui.camera;
		fp.brushMaterial = Mat();
		fp.magicPerTap = 0.5f;
		fp.brushSize = 0.02f;
		fp.magnifierCheckbox = Obj("Magnifier", s.panel, 0.8f, 0.8f).AddComponent<UICheckbox>();
		fp.confirmClearPopup = Obj("ConfirmClear", s.panel);
		for (int i = 0; i < 12; i++) fp.colourSets[i] = new FingerPainting.ColourSet();
		fp.highResrevealEffect = Obj("Sparkles", s.assets);
		fp.highResRevealEffectScreenPos = new Vector2(0.5f, 0.5f);
		Obj("RevealLightRig", s.panel).SetActive(false);
		s.doneButton = Button("Done", s.panel, 0.8f, -0.8f);
		var done = s.doneButton.AddComponent<ButtonPaintingDone>();
		done.fingerPainting = fp;
		done.goBack = true;
		done.roomUnlockedDialogPrefabs = new[] { Obj("DoorUnlockedDialog", s.assets) };
		s.panel.SetActive(false);
		s.root.SetActive(true);
		Run(0.3f);
		return s;
	}
}
