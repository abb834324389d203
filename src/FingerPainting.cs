/*
 * Lets the user paint a colouring picture by finger or stylus. Each touch is raycast against this
 * object's collider to get a UV coordinate, then turned into evenly spaced brush points in
 * pointsToRender, which OnPostRender draws as quads into the camera's target texture. The renderer
 * shows that texture under the picture's line art. OnSelectPicture loads a picture's line art,
 * saved colouring and magic level, and spawns its hidden reveal model. OnDrawingComplete reads the
 * texture back and stores it in ColouringManager. OnClickMagic plays a tween-driven reveal of the
 * model before switching menus.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Diagnostics;

public class FingerPainting : MonoBehaviour {
    public Camera uiCamera;

    /// <summary>
    /// Update passes this as the finger index, so the stylus claims currentTrackedFingerIndex the
    /// same way a finger does.
    /// </summary>
    private const int stylusFingerIndex = 99999; // When processing raw stylus input data we set finger index to some arbitrary large int

    private const KeyCode  stylusKeyCode = KeyCode.LeftControl; // Treat this keyCode as a stylus when in editor

    /// <summary>
    /// Line art for the current picture, bound to the material's _LinesTex in OnSelectPicture.
    /// </summary>
    private Texture2D lineTexture;
    public ColouringManager.PictureId pictureId;


    /// <summary>
    /// Instance of the picture's reveal prefab, hidden until OnClickMagic. OnDisable sets it to
    /// null, and OnClickMagic falls back to a plain menu switch when it is null.
    /// </summary>
    public GameObject spawned3DModel;
    /// <summary>
    /// The uvCamera child of the spawned model, which Spawn3DModel gives an orthographic Camera
    /// fitted to the painting plane's viewport.
    /// </summary>
    public Transform spawnedCamera;
    public GameObject highResrevealEffect;
    public Vector2 highResRevealEffectScreenPos;
    public GameObject lowResRevealEffect;
    public Vector2 lowResRevealEffectScreenPos;
    /// <summary>
    /// A new root is created on each Spawn3DModel call. Destroying it in OnDisable removes the
    /// model and both added cameras under it.
    /// </summary>
    private Transform fingerPaintingModels;
    /// <summary>
    /// Transform that the reveal tweens animate. OnDisable kills any tweens still running on it.
    /// </summary>
    private Transform pivotTransform;
    public MagicWandProgressBar magicWandProgressBar;
    /// <summary>
    /// Borrowed from the parent object while a model is spawned, and handed back in OnDisable.
    /// </summary>
    public Transform grabbedLightRig;

    public UICheckbox magnifierCheckbox;
    private static Vector2 TapPositionOutsideRegion = new Vector2(10f, 10f); // Vector2.Zero is a significant position so we need an equivalent value outside the region to mean a coordinate has not been set yet

    /// <summary>
    /// Last UV drawn to. OnFingerMove interpolates from here to the new hit, so fast strokes stay
    /// continuous.
    /// </summary>
    private Vector2 prevUVCoord;

    public Material brushMaterial;
    /// <summary>
    /// When true, the next OnPostRender fills the target with white before drawing. It is false
    /// after a saved picture is blitted, so the blit is kept.
    /// </summary>
    private bool requireClear = true;
    public Color brushColour = Color.red;
    /// <summary>
    /// Half-width of each quad in GL.LoadOrtho's 0..1 space, so 0.01 gives a quad 0.02 wide, or 2%
    /// of the texture.
    /// </summary>
    public float brushSize = 0.01f;
    /// <summary>
    /// Largest UV gap between interpolated stroke points. With both defaults at 0.01, neighbouring
    /// quads 0.02 wide overlap by half.
    /// </summary>
    public float pointSpacing = 0.01f;

    public GameObject confirmClearPopup;
    /// <summary>
    /// Replaced in Awake by the parsed table, in text order, row by row.
    /// </summary>
    public Color[] webSafe81Colours = new Color[81];
    [Serializable]
    public class ColourSet {
        public int baseColourIndex;
        public Color[] colours;

        public Color GetBaseColour() {
            return colours[baseColourIndex];
        }
    }

    /// <summary>
    /// Awake writes into these elements without creating them, so every entry must already exist
    /// (for example from serialization) before Awake runs.
    /// </summary>
    public ColourSet[] colourSets = new ColourSet[12]; // Looking for 6+ colours, have  9 sets from web safe duplicates anyway, and 3 BnW
    public ColouringManager.PictureId GetPictureId()
    {
        return pictureId;
    }

    /// <summary>
    /// Nine rows of nine six-digit hex colours. Awake splits it on whitespace and punctuation and
    /// keeps only the six-character tokens.
    /// </summary>
    private static string webSafe81ColourText =
                   @"
	FFFFFF	000000	333333	666666	999999	CCCCCC	CCCC99	9999CC	666699
	660000	663300	996633	003300	003333	003399	000066	330066	660066
	990000	993300	CC9900	006600	336666	0033FF	000099	660099	990066
	CC0000	CC3300	FFCC00	009900	006666	0066FF	0000CC	663399	CC0099
	FF0000	FF3300	FFFF00	00CC00	009999	0099FF	0000FF	9900CC	FF0099
	CC3333	FF6600	FFFF33	00FF00	00CCCC	00CCFF	3366FF	9933FF	FF00FF
	FF6666	FF6633	FFFF66	66FF66	66CCCC	00FFFF	3399FF	9966FF	FF66FF
	FF9999	FF9966	FFFF99	99FF99	66FFCC	99FFFF	66CCFF	9999FF	FF99FF
	FFCCCC	FFCC99	FFFFCC	CCFFCC	99FFCC	CCFFFF	99CCFF	CCCCFF	FFCCFF
	";

    /// <summary>
    /// -1 means no finger is tracked. Moves from any other index are ignored, so only the finger
    /// that last went down draws.
    /// </summary>
    private int currentTrackedFingerIndex = -1;
    /// <summary>
    /// Added on every finger down, then clamped to 0..1.
    /// </summary>
    public float magicPerTap = 0.1f;
    /// <summary>
    /// Scaled by Time.deltaTime and added once per move event.
    /// </summary>
    public float magicPerSecondDrawing = 0.14f;

    public float roomRevealTranslate = -5f;
    public float roomRevealScale = 1.1f;
    public float spawnEffectDistanceFromCamera = 1f;
    /// <summary>
    /// Z used for every vertex in DrawQuad.
    /// </summary>
    private float videoDepth = 1f;

    /// <summary>
    /// Filled by the input handlers and drained by OnPostRender. Every access is made inside
    /// lock(pointsToRender).
    /// </summary>
    public Queue<PointToRender> pointsToRender = new Queue<PointToRender>();
    private static int i = 0; 

    public void OnSelectPicture(ColouringManager.PictureId pictureId) {
        // If the component was disabled and its object is active, setting enabled runs OnEnable,
        // which creates the render texture read below.
        enabled = true;
        this.pictureId = pictureId;
        ColouringManager manager = TypedSingleton<ColouringManager>.Instance;
        Texture2D lineTexture = manager.GetColouringLineTexture(pictureId);
        // Restores the magic level saved for this picture.
        magicWandProgressBar.currentValue = manager.GetColouringInfo(pictureId).MagicLevel;

        Texture2D coloured = manager.GetColouredPicture(pictureId);
        RenderTexture target = camera.targetTexture;

        // Without a saved picture or a target, requireClear makes the next OnPostRender wipe the
        // texture to white.
        if (coloured != null && target != null) {
            Graphics.Blit(coloured, target);
            requireClear = false;
        } else {
            requireClear = true;
        }

        this.lineTexture = lineTexture;
        // The material shows the painted render texture as its main texture, with the line art on
        // _LinesTex.
        renderer.material.mainTexture = camera.targetTexture;
        renderer.material.SetTexture("_LinesTex", lineTexture);

        // Each call creates a fresh model root, which OnDisable destroys.
        Spawn3DModel();
    }

    // Returns the viewport rect that the ui of the plane sits inside
    private Rect GetFingerPaintingPlaneViewportRect() {
        // Projects all eight corners of the renderer's world bounds through the NGUI camera and
        // keeps their min and max, giving the viewport rect that encloses the plane on screen.
        Bounds objBounds = renderer.bounds;

        Vector3[] points = new[] {
    new Vector3(objBounds.min.x, objBounds.min.y, objBounds.min.z), //  bottom 4
    new Vector3(objBounds.max.x, objBounds.min.y, objBounds.min.z),// corners
    new Vector3(objBounds.max.x, objBounds.max.y, objBounds.min.z),
    new Vector3(objBounds.min.x, objBounds.max.y, objBounds.min.z),
    new Vector3(objBounds.min.x, objBounds.min.y, objBounds.max.z),// top 4
    new Vector3(objBounds.max.x, objBounds.min.y, objBounds.max.z), // corners
    new Vector3(objBounds.max.x, objBounds.max.y, objBounds.max.z),
    new Vector3(objBounds.min.x, objBounds.max.y, objBounds.max.z)
 };
        Bounds viewportBounds = new Bounds();
        Vector3[] vpPoints = new Vector3[8];
        UICamera ngui = NGUITools.FindInParents<UICamera>(gameObject);
        for (int j = 0; j < points.Length; j++) {
            vpPoints[j] = ngui.camera.WorldToViewportPoint(points[j]);//"world to viewport" to get it on screen.
            // Seeds the bounds at the first corner; a default Bounds would also enclose the origin
            // and stretch the rect.
            if (j == 0) {
                viewportBounds = new Bounds(vpPoints[0], Vector3.zero);
            }
            viewportBounds.Encapsulate(vpPoints[j]);
        }
        // Viewport coordinates run from 0 to 1, so the cameras in Spawn3DModel can assign this
        // rect directly to Camera.rect.
        return new Rect() { xMax = viewportBounds.max.x, xMin = viewportBounds.min.x, yMax = viewportBounds.max.y, yMin = viewportBounds.min.y };
    }

    private void Spawn3DModel()
    {
        // The root is created before the early return, so it exists even for pictures with no
        // reveal.
        fingerPaintingModels = new GameObject("FingerPainitingModels").transform;
        ColouringManager.ColouringInfo colouringInfo = TypedSingleton<ColouringManager>.Instance.GetColouringInfo(pictureId);
        // With the reveal turned off no model is spawned, and OnClickMagic switches menus
        // directly.
        if(colouringInfo.revealEffectEnabled == false)
        {
            return;
        }
        GameObject sourcePrefab = colouringInfo.revealObjectPrefab;
        spawned3DModel = Instantiate(sourcePrefab) as GameObject;
        spawned3DModel.transform.parent = fingerPaintingModels;

        // Deactivate the 3d nulls, they're horribly in the way
        spawned3DModel.transform.HideChildCameraTransformNulls();

        // Find and cache the camera in it
        spawnedCamera = spawned3DModel.transform.Find("pCube1/uvCamera");
        // The prefab holds uvCamera under one of two child paths. If neither exists, spawnedCamera
        // stays null and the AddComponent call below throws.
        if(spawnedCamera == null)
        {
            spawnedCamera = spawned3DModel.transform.Find("CameraCube/uvCamera");
        }
        spawnedCamera.gameObject.AddComponent<Camera>();

        // A depth-only clear at depth 7 draws the model over what lower-depth cameras rendered,
        // limited to the plane's viewport rect.
        spawnedCamera.camera.clearFlags = CameraClearFlags.Depth;
        spawnedCamera.camera.orthographic = true;
        spawnedCamera.camera.depth = 7f;
        // Half the prefab's recorded camera width times the object scale: a width of 10 at scale
        // 0.5 gives 2.5.
        spawnedCamera.camera.orthographicSize = ((colouringInfo.revealMayaOrthoCameraWidth / 2) * colouringInfo.revealObjectScale);
        spawnedCamera.camera.rect = GetFingerPaintingPlaneViewportRect();
        spawnedCamera.camera.near = 0.01f;
        spawnedCamera.camera.far = 100f;
        spawnedCamera.transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
        // Reparented after its rotation is set. Assigning parent keeps its world position and
        // rotation.
        spawnedCamera.transform.parent = fingerPaintingModels.transform;

        // Add our own camera for bloom effects etc, that renders to a single pixel on the object
        GameObject effectCameraGO = new GameObject("RevealEffectCamera");
        effectCameraGO.transform.parent = spawnedCamera.transform;
        effectCameraGO.transform.localPosition = new Vector3(2000, 0, 0); // center it on a single pixel, where the mesh resolution should be high enough to only find this pixel in the middle
        effectCameraGO.transform.localRotation = Quaternion.identity;
        effectCameraGO.transform.localScale = Vector3.one;
        effectCameraGO.gameObject.AddComponent<Camera>();
        effectCameraGO.camera.clearFlags = CameraClearFlags.Depth;
        effectCameraGO.camera.depth = 8; // renders after main camera
        // Shares the plane's viewport rect, so effects line up with the model view.
        effectCameraGO.camera.rect = GetFingerPaintingPlaneViewportRect();
        effectCameraGO.camera.near = 0.01f;
        effectCameraGO.camera.far = 100f;
        

        // Takes the RevealLightRig sibling from the parent and hangs it on the model camera so the
        // lights follow the view. It throws if no such child exists.
        grabbedLightRig = transform.parent.Find("RevealLightRig");
        grabbedLightRig.parent = spawnedCamera;
        grabbedLightRig.localRotation = Quaternion.Euler(Vector3.zero);
        NGUITools.SetActive(grabbedLightRig.gameObject, true);

        // The model stays hidden until OnClickMagic activates it.
        NGUITools.SetActive(spawned3DModel, false);
    }

    private void OnEnable() {
        NGUITools.SetActive(confirmClearPopup, false);

        // OnDisable removes the same three handlers, so repeated enable and disable cycles do not
        // stack subscriptions.
        FingerGestures.OnFingerDown += FingerGestures_OnFingerDown;
        FingerGestures.OnFingerMove += FingerGestures_OnFingerMove;
        FingerGestures.OnFingerUp += FingerGestures_OnFingerUp;
        // A value of 1 shows the painting; OnClickMagic sets it to 0 during the reveal.
        GetComponent<Renderer>().material.SetFloat("_colouringStrength", 1f);

        magnifierCheckbox.isChecked = false;

        // on mobile, no render texture is provided, so we need to create our own
        if (camera.targetTexture == null) {
            int resolution = ColouringManager.isHighMemoryDevice() ? 512 : 256; // lossless format takes more ram, needs smaller textures
            int depth = Application.platform == RuntimePlatform.IPhonePlayer ? 0 : 24; // no depth buffer on iOS
            // ARGB32 uses four bytes per pixel: 512x512 takes 1 MB and 256x256 takes 256 KB.
            RenderTexture rt = new RenderTexture(resolution, resolution, depth, RenderTextureFormat.ARGB32);
            rt.wrapMode = TextureWrapMode.Clamp;
            rt.filterMode = FilterMode.Bilinear;
            rt.Create();
            this.camera.targetTexture = rt;
        }
    }
    private void OnDisable() {
        // Saves the painting first, while the render texture still holds it, then unhooks input
        // and tears down the reveal objects.
        OnDrawingComplete();
        FingerGestures.OnFingerDown -= FingerGestures_OnFingerDown;
        FingerGestures.OnFingerMove -= FingerGestures_OnFingerMove;
        FingerGestures.OnFingerUp -= FingerGestures_OnFingerUp;

        // Make sure all tweens are killed so the animals etc don't show up in the next scene
        Go.killAllTweensWithTarget(pivotTransform);

        // Stop any extra models being instantiated
        if (fingerPaintingModels) {
            // Destroys the model, both added cameras and anything else under the root in one call.
            Destroy(fingerPaintingModels.gameObject);
            fingerPaintingModels = null;
        }

        // Move the lighting rig back to the base object
        if (this.grabbedLightRig != null) {
            // Puts the rig back under the parent, where Spawn3DModel's Find can locate it again
            // next time.
            this.grabbedLightRig.parent = this.transform.parent;
            this.grabbedLightRig.rotation = Quaternion.identity;
            NGUITools.SetActive(this.grabbedLightRig.gameObject, false);
            this.grabbedLightRig = null;
        }

        this.spawned3DModel = null;
    }

    private bool IntersectWithCollider(Vector2 screenPos, out Vector2 uvCoord) {
        // Casts only against this object's collider from the UI camera. textureCoord is filled
        // only for MeshCollider hits. On a miss both callers ignore uvCoord.
        Ray ray = uiCamera.ScreenPointToRay(screenPos);
        RaycastHit hit;
        bool intersects = collider.Raycast(ray, out hit, float.MaxValue);
        uvCoord = hit.textureCoord;
        return intersects;
    }
    void Awake()
    {
        if (Application.platform == RuntimePlatform.OSXPlayer)
        {
            Application.targetFrameRate = 60; 
        }

        // Break and parse the web colour string into a more workable format
        char[] separators = new char[] { ' ', ',', '.', ':', '\t', '\n' };
        // Split leaves empty strings between consecutive separators, and the length check below
        // drops them.
        string[] split = webSafe81ColourText.Split(separators);
        List<Color> coloursList = new List<Color>();
        foreach (string s in split)
        {
            if (s.Length > 0 && s.Length == 6)
            {
                coloursList.Add(NGUITools.ParseColor(s));
            }
        }
        webSafe81Colours = coloursList.ToArray();

        // Build up the 12 colour palettes
        for (int paletteIndex = 0; paletteIndex < 9; paletteIndex++)
        {
            colourSets[paletteIndex].colours = new Color[8];
            for (int i = 0; i < 8; i++)
            {
                // Palettes 0-8 each take one column of the 9x9 table from rows 1-8, skipping row
                // 0. Index (i+1)*9+paletteIndex gives palette 2 the entries 11, 20, ... 74.
                colourSets[paletteIndex].colours[i] = coloursList[((i + 1) * 9) + paletteIndex];
            }
            colourSets[paletteIndex].baseColourIndex = (paletteIndex == 1) ? 4 : 3;  // Starting with no void because it looks better
        }
        // Use the last 3 as blacks / whites
        Color32 white = new Color32(255, 255, 255, 255);
        Color32 black = new Color32(0, 0, 0, 255);
        Color32 grey = new Color32(127, 127, 127, 255);
        colourSets[9].colours = new Color[8];
        for (int i = 0; i < 8; i++)
        {
            // i/7 gives eight steps from 0 to 1 inclusive, so index 0 is white and index 7 is
            // black.
            colourSets[9].colours[i] = Color32.Lerp(white, black, i / 7f);
        }
        colourSets[9].baseColourIndex = 6;

        colourSets[10].colours = new Color[8];
        for (int i = 0; i < 8; i++)
        {
            // Eight steps from black to mid grey.
            colourSets[10].colours[i] = Color32.Lerp(black, grey, i / 7f);
        }
        colourSets[10].baseColourIndex = 2;

        Color32 darkGrey = new Color32(51, 51, 51, 255);
        Color32 greyWhite = new Color32(204, 204, 204, 204);
        colourSets[11].colours = new Color[8];
        for (int i = 0; i < 8; i++)
        {
            // Eight steps from darkGrey to greyWhite.
            colourSets[11].colours[i] = Color32.Lerp(darkGrey, greyWhite, i / 7f);
        }
        colourSets[11].baseColourIndex = 3;

    }

    private void FingerGestures_OnFingerDown(int fingerIndex, Vector2 fingerPos) {
        // Any finger that goes down takes over tracking from the previous one.
        this.currentTrackedFingerIndex = fingerIndex;

        magicWandProgressBar.currentValue += magicPerTap;
        magicWandProgressBar.currentValue = Mathf.Clamp(magicWandProgressBar.currentValue, 0, 1);

        Vector2 uvCoord;
        bool intersects = IntersectWithCollider(fingerPos, out uvCoord);

        if (!intersects)
        {
            // A miss drops any points not yet drawn and marks prevUVCoord as unset. The next move
            // that hits the plane then starts fresh instead of joining from the old point.
            lock (pointsToRender)
            {
                pointsToRender.Clear();
                prevUVCoord = TapPositionOutsideRegion;
            }
            return;
        }

        PointToRender p = new PointToRender(uvCoord, brushColour, brushSize);
        lock (pointsToRender)
        {
            // Clearing first drops unrendered points left from the previous stroke, so they are
            // not joined to this one.
            pointsToRender.Clear();
            pointsToRender.Enqueue(p);
        }
        prevUVCoord = uvCoord;
    }

    private void FingerGestures_OnFingerMove(int fingerIndex, Vector2 fingerPos) {
        if (fingerIndex != currentTrackedFingerIndex)
        {
            return;
        }

        Vector2 uvCoord;
        bool intersects = IntersectWithCollider(fingerPos, out uvCoord);

        if (!intersects)
        {
            return;
        }

        // After a miss, the first hit starts the stroke at its own point instead of interpolating
        // from the outside marker.
        if (prevUVCoord.Equals(TapPositionOutsideRegion))
        {
            prevUVCoord = uvCoord;
        }
        // The UV distance divided by pointSpacing, rounded up, with a minimum of 1. Moving 0.035
        // with spacing 0.01 gives 4 points, at t = 0, 0.25, 0.5 and 0.75.
        int pointsInbetween = Mathf.CeilToInt(Vector3.Distance(prevUVCoord, uvCoord) / this.pointSpacing);
        pointsInbetween = Math.Max(pointsInbetween, 1);
        lock (pointsToRender)
        {
            // t never reaches 1, so a move's end point is drawn as the first point of the next
            // move. The final move from OnFingerUp has zero length and draws that end point.
            for (int i = 0; i < pointsInbetween; i++)
            {
                Vector2 splitUvCoord = Vector3.Lerp(this.prevUVCoord, uvCoord, i / (float)pointsInbetween);
                PointToRender p = new PointToRender(splitUvCoord, brushColour, brushSize);
                pointsToRender.Enqueue(p);
            }
        }
        prevUVCoord = uvCoord;

        // Unlike a tap, this addition is not clamped here.
        magicWandProgressBar.currentValue += magicPerSecondDrawing * Time.deltaTime;
    }

    private void FingerGestures_OnFingerUp(int fingerIndex, Vector2 fingerPos, float timeHeldDown)
    {
        // The final move draws the last stretch up to where the finger lifts, then tracking is
        // cleared.
        this.FingerGestures_OnFingerMove(fingerIndex, fingerPos);
        // Later moves with this index are ignored until the next finger down.
        this.currentTrackedFingerIndex = -1;
    }

    /// <summary>
    /// While stylusKeyCode is held, the mouse acts as a stylus: key down starts a stroke, holding
    /// moves it and release ends it. The branches are exclusive, so the frame the key goes down
    /// only starts the stroke.
    /// </summary>
    private void Update()
    {
        if (Input.GetKeyDown(stylusKeyCode))
        {
            FingerGestures_OnFingerDown(stylusFingerIndex, Input.mousePosition);
        }
        else if(Input.GetKey(stylusKeyCode))
        {
            FingerGestures_OnFingerMove(stylusFingerIndex, Input.mousePosition);
        }
        else if(Input.GetKeyUp(stylusKeyCode))
        {
            FingerGestures_OnFingerUp(stylusFingerIndex, Input.mousePosition, 0);
        }
    }

    public void OnClickMagic(ButtonPaintingDone caller) {
        // Saves the painting before anything else. The reveal then shows the model and chains
        // tweens on pivotTransform, with NGUI mouse and touch input off until the chain finishes
        // and switches menus.
        OnDrawingComplete();

        // Play out with a bit of fanfare
        Go.killAllTweensWithTarget(this.pivotTransform);

        // If there is no 3d model to go with this (like the gingerbread), default to the usuall switching
        if(spawned3DModel == null)
        {
            caller.ExecuteSwitchMenu();
            return;
        }

        // Found by the name Spawn3DModel gave it.
        Camera RevealEffectCamera = this.spawnedCamera.transform.Find("RevealEffectCamera").camera; 

        bool isHighEnd = ColouringManager.isHighEndDevice();
        var screenPos = isHighEnd ? highResRevealEffectScreenPos: lowResRevealEffectScreenPos;
        var revealEffectPrefab = isHighEnd ? highResrevealEffect : lowResRevealEffect;

        // screenPos is a fraction of the effect camera's pixel size: (0.5, 0.5) on a 200x100
        // camera gives pixel (100, 50). The effect spawns spawnEffectDistanceFromCamera along the
        // ray through it.
        Vector2 spawnPos = new Vector2(RevealEffectCamera.pixelWidth * screenPos.x, RevealEffectCamera.pixelHeight * screenPos.y);
        Ray ray = RevealEffectCamera.ScreenPointToRay(spawnPos);
        Vector3 targetSpawnLoc = ray.origin + (spawnEffectDistanceFromCamera * ray.direction);

        if (revealEffectPrefab != null) {
            var firework = Instantiate(revealEffectPrefab, targetSpawnLoc, Quaternion.identity) as GameObject;
            firework.layer = 20;
        }

        // Shown now, and hidden again in the chain's completion handler.
        NGUITools.SetActive(spawned3DModel, true);

        float targetRotation = 360;
        ColouringManager.ColouringInfo colouringInfo = TypedSingleton<ColouringManager>.Instance.GetColouringInfo(pictureId);
        this.pivotTransform = this.spawned3DModel.transform;

        // An empty revealRotationBone keeps the model root as the pivot.
        if(colouringInfo.revealRotationBone != string.Empty)
        {
            this.pivotTransform = spawned3DModel.transform.Find(colouringInfo.revealRotationBone);
        }
        UnityEngine.Debug.Log(this.pivotTransform.name);
        if(this.pivotTransform.name.Contains("bow_vs05")) // hack because bow has two layers of hierarchy, top is empty
        {
            this.pivotTransform = this.pivotTransform.Find("bow:hairbow");
        }
        else if(this.pivotTransform.name.Contains("Cat01HighPolySideProject2UVs")) // hack because cat has a combination of move and rotate animation in one file, so we need to animate to it's starting frame, then revert to our rotation animation
        {
            this.spawned3DModel.animation.Play("Frame801");
            this.spawned3DModel.animation.CrossFadeQueued("ChasingTail", 0.3f, QueueMode.PlayNow);
            this.spawned3DModel.animation.CrossFadeQueued("Frame801", 0.3f);
            targetRotation = 0;
        }
        else if(this.pivotTransform.name == "Door2") // hack to make door only spin 140 degrees because of how close it sits to the door frame, which with overlapping animation is a size/clipping issue
        {
            targetRotation = 140;
        }
        else if(this.pivotTransform.name.Contains("Playroom_Export")) // this one has a rotating room, so just blend to a 0 degree pose 
        {
            targetRotation = 0;
            Transform playroom_door = this.pivotTransform.Find("polySurface169/ight_wall_section");
            playroom_door.transform.localPosition = new Vector3(+0.04f, 0, 0.001f);
        }
        TweenConfig rotationConfig = new TweenConfig().localRotation(new Vector3(0, targetRotation, 0), true);
        Tween rotationTween = new Tween(this.pivotTransform, 3, rotationConfig);

        // Shares rotationConfig but lasts 0.1 s instead of 3 s. Its completion crossfades to
        // WalkNormal, and only the cat chain appends it.
        Tween quickRotationTween = new Tween(this.pivotTransform, 0.1f, rotationConfig);
        quickRotationTween.setOnCompleteHandler(delegate(AbstractTween thisTween) {
            this.spawned3DModel.animation.CrossFadeQueued("WalkNormal", 0.3f, QueueMode.PlayNow);
        });

        // Moves pivotTransform and is appended only in the cat chain.
        TweenConfig cameraMoveupConfig = new TweenConfig().localPosition(new Vector3(0, 0, 5), true);
        Tween cameraMoveUpTween = new Tween(this.pivotTransform, 2f, cameraMoveupConfig);

        var uiCamera = NGUITools.FindInParents<UICamera>(gameObject);
        var prevUseMouseValue = uiCamera.useMouse;
        var prevUseTouchValue = uiCamera.useTouch;
        // Mouse and touch stay off for the whole reveal. The chain's completion handler restores
        // the values saved above.
        uiCamera.useMouse = false;
        uiCamera.useTouch = false;

        TweenChain chain = new TweenChain();
        if(this.pivotTransform.name.Contains("Cat01HighPolySideProject2UVs")) // cat is on a delay to let the animation get started
        {
            chain.appendDelay(1f);
            chain.append(quickRotationTween);
            chain.append(rotationTween);
            chain.append(cameraMoveUpTween);
        }
        else if(this.pivotTransform.name.Contains("Playroom_Export")) // Reveal some extra room
        {
            // Two PingPong iterations play the scale and move outward, then back again.
            TweenConfig extraRevealConfig = new TweenConfig().scale(Vector3.one * roomRevealScale, true).localPosition(Vector3.up * roomRevealTranslate, true).setIterations(2, LoopType.PingPong);
            Tween extraRevealTween = new Tween(this.pivotTransform, 2f, extraRevealConfig);
            chain.append(extraRevealTween);
            chain.appendDelay(0.5f);
        }
        else // most of the animations
        {
            chain.appendDelay(1f);
            chain.append(rotationTween);
            chain.appendDelay(0.5f);
        }
       
        // Runs once the last tween or delay ends. spawned3DModel is null if OnDisable ran in the
        // meantime, hence the check.
        chain.setOnCompleteHandler(delegate(AbstractTween thisTween) {
            uiCamera.useMouse = prevUseMouseValue;
            uiCamera.useTouch = prevUseTouchValue;

            if(spawned3DModel)
            {
                NGUITools.SetActive(spawned3DModel, false);
            }
            caller.ExecuteSwitchMenu();
        });
        chain.play();

        // Set at once, not when the chain ends; OnEnable sets it back to 1.
        GetComponent<Renderer>().material.SetFloat("_colouringStrength", 0f);
    }

    public void OnDrawingComplete() {
        UnityEngine.Debug.Log("Drawing Complete");

        // Reads the whole render texture, including points drawn by the latest OnPostRender.
        RenderTexture rt = camera.targetTexture;
        // ReadPixels reads from the active render texture, so it has to be set first, and put back
        // after.
        RenderTexture previousActive = RenderTexture.active;
        RenderTexture.active = rt;
        Texture2D tex = new Texture2D(rt.width, rt.height);
        tex.ReadPixels(new Rect(0, 0, rt.width, rt.height), 0, 0);
        RenderTexture.active = previousActive;
        // Apply uploads the pixels that ReadPixels copied on the CPU side.
        tex.Apply();
        tex.name = "OnDrawingComplete_" + this.pictureId.ToString();
        ColouringManager manager = TypedSingleton<ColouringManager>.Instance;
        // The texture and magic level go to ColouringManager, and OnSelectPicture later reads them
        // back through GetColouredPicture and GetColouringInfo.
        manager.UpdateColouredImage(pictureId, tex, magicWandProgressBar.currentValue, true);
    }

    private void DrawQuad(Vector2 pos, float size, Color colour)
    {
        GL.Begin(GL.QUADS);
        GL.Color(colour);
        GL.TexCoord2(0, 1);
        GL.Vertex3(pos.x - size, pos.y - size, this.videoDepth);
        GL.TexCoord2(1, 1);
        GL.Vertex3(pos.x + size, pos.y - size, this.videoDepth);
        GL.TexCoord2(1, 0);
        GL.Vertex3(pos.x + size, pos.y + size, this.videoDepth);
        GL.TexCoord2(0, 0);
        GL.Vertex3(pos.x - size, pos.y + size, this.videoDepth);
        GL.End();
    }

    public void Clear()
    {
        // Takes effect on the next OnPostRender, which fills the texture with white. Magic resets
        // to zero at once.
        requireClear = true;
        magicWandProgressBar.currentValue = 0f;
    }

    /// <summary>
    /// One brush stamp: its UV centre, colour and half-width.
    /// </summary>
    public struct PointToRender
    {
        public Vector2 uv;
        public Color32 color;
        public float size;

        public PointToRender(Vector2 uv, Color32 color, float size)
        {
            this.uv = uv; this.color = color; this.size = size;
        }
    }
    private void OnPostRender()
    {
        if (requireClear)
        {
            // Clears colour and depth to white once per request.
            GL.Clear(true, true, Color.white);
            requireClear = false;
        }
        GL.PushMatrix();
        GL.LoadOrtho();
        for (int i = 0; i < brushMaterial.passCount; i++)
        {
            brushMaterial.SetPass(i);

            lock (pointsToRender)
            {
                // Each queued point is drawn once and then removed.
                while (pointsToRender.Count > 0)
                {
                    PointToRender point = pointsToRender.Dequeue();
                    DrawQuad(point.uv, point.size, point.color);
                }
            }
        }

        GL.PopMatrix();
    }
}
