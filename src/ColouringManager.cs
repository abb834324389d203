/*
 * Keeps the per-picture colouring state, keyed by PictureId, and applies coloured textures to the
 * materials of each picture's reveal prefab. Awake builds the lookup and collects those materials,
 * so it has to run before Start and before any other caller uses the accessors. The Start
 * coroutine then loads any saved PNG and magic level for each picture, one file per frame yield.
 * UpdateColouredImage stores a new texture, applies it to the materials, persists the magic level
 * and optionally the PNG, then raises OnColouredImageUpdated. Every accessor uses the dictionary
 * indexer, so an id missing from colouringInfos throws KeyNotFoundException.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Collections.Generic;

public class ColouringManager : TypedSingleton<ColouringManager> 
{
	/// <summary>
	/// Names are used through ToString for PNG file names and PlayerPrefs keys, so renaming a
	/// member changes where its saved data is looked for.
	/// </summary>
	public enum PictureId {
		Cat = 0,
		Playroom = 1,
		Ball = 2,
		CatBed = 3,
		Door = 4,
		
		Headphones = 100,
		Sunglasses = 101,
		BaseballCap = 102,
		Hairbow = 103,
		TopHat = 104,
		CowboyHat = 105,
		Goggles = 106,
		
		Rocket = 200,
		Whiteboard = 201,
		Globe = 202,
		Bookshelf = 203,
		Trophy = 204,
		LabFlower = 205,
		
		GameComplete = 9999999
	}
	
	public delegate void ColouredImageUpdatedDelegate(ColouringManager.PictureId pictureId);
	/// <summary>
	/// Raised at the end of every UpdateColouredImage call, after materials and storage are
	/// updated.
	/// </summary>
	public ColouredImageUpdatedDelegate OnColouredImageUpdated;
		
	[System.Serializable]
	public class ColouringInfo {
		public ColouringManager.PictureId pictureId;
		public Texture2D colouringLineImage;
		Texture2D colouredImage = null;
		float magicLevel = 0;
		public string name;
		public GameObject revealObjectPrefab;
		public bool revealEffectEnabled = false;
		public float revealMayaOrthoCameraWidth = 100;
		public float revealObjectScale = 0.01f;
		public string revealRotationBone = string.Empty;
		
		public Texture2D ColouredImage {
			get {
				return colouredImage;
			}
			set {
				colouredImage = value;
			}
		}
		
		Material[] targetMaterials;
		public Material[] TargetMaterials {
			get {
				return targetMaterials;
			}
			set {
				targetMaterials = value;
			}
		}
		
		public float MagicLevel {
			get {
				return magicLevel;
			}
			set {
				magicLevel = value;
			}
		}
	}
	public ColouringInfo[] colouringInfos;
	
	Dictionary<PictureId, ColouringInfo> colouringInfoDictionary = new Dictionary<PictureId, ColouringInfo>();
		
	/// <summary>
	/// Only Android is treated as low end; every other platform returns true.
	/// </summary>
	public static bool isHighEndDevice()
	{
		if(Application.platform == RuntimePlatform.Android) {
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// The memory size is logged only; the result is the same as isHighEndDevice.
	/// </summary>
	public static bool isHighMemoryDevice()
	{
		Debug.Log ("System memory: " + SystemInfo.systemMemorySize);
		return isHighEndDevice();
	}
	
	void Awake() {
		foreach(ColouringInfo ci in colouringInfos)
		{
			List<Material> mats = new List<Material>();
			// The true argument includes inactive children, so hidden parts of the prefab still
			// get the colouring texture.
			Component[] renderers = ci.revealObjectPrefab.GetComponentsInChildren(typeof(Renderer), true);
			foreach(Renderer r in renderers)
			{
				// Renderers with "CameraCube" anywhere in their hierarchy path are left out of the
				// target materials.
				if(NGUITools.GetHierarchy(r.gameObject).Contains("CameraCube"))
					continue;
				// sharedMaterials are the material assets themselves, so setting a texture on them
				// affects every renderer using those materials.
				foreach(Material m in r.sharedMaterials)
				{
					mats.Add(m);
				}
			}			
			ci.TargetMaterials = mats.ToArray();
			
			// With duplicate ids in colouringInfos, the later entry replaces the earlier one.
			colouringInfoDictionary[ci.pictureId] = ci;
		}
	}
	
	public static string GetPictureFolderPath() {
		return Application.persistentDataPath + "/Pictures";
	}
	
	public static string GetPictureFileName(PictureId pictureId) {
		return ColouringManager.GetPictureFolderPath() + "/" + pictureId.ToString() + ".png";	
	}
	
	/// <summary>
	/// For example, PictureId.Cat gives the key "Magic_Cat".
	/// </summary>
	static string GetPictureMagicLevelKey(PictureId pictureId) {
		return "Magic_" + pictureId.ToString();
	}
		
	void SetPictureMagicLevelInPlayerPrefs(PictureId pictureId, float magicLevel) {
		string key = ColouringManager.GetPictureMagicLevelKey(pictureId);
		PlayerPrefs.SetFloat(key, magicLevel);
	}
	
	float GetPictureMagicLevelInPlayerPrefs(PictureId pictureId) {
		string key = ColouringManager.GetPictureMagicLevelKey(pictureId);
		// GetFloat returns 0 when the key has never been set, so pictures never saved start with a
		// magic level of 0.
		float ret = PlayerPrefs.GetFloat(key);
		Debug.Log ("Getting magic level for picture: " + key + " returned: " + ret);	
		return ret;
	}

	// Use this for initialization
	IEnumerator Start () {	
		Debug.Log ("ColouringManager.Start()");

		foreach(PictureId pictureId in colouringInfoDictionary.Keys) {
			string fileName = ColouringManager.GetPictureFileName(pictureId);
			if(File.Exists (fileName)) {
				Debug.Log ("PNG File Exists: " + fileName);

				var url = "file://" + fileName;
				Debug.Log ("Reading PNG Data from: " + url);
				WWW www = new WWW(url);
				// The coroutine waits here for each file in turn, so pictures load one after
				// another over several frames.
				yield return www;
				Debug.Log ("Completed loading wwwTexture for: " + pictureId.ToString());	

				colouringInfoDictionary[pictureId].ColouredImage = www.texture;
				foreach(Material targetMat in colouringInfoDictionary[pictureId].TargetMaterials) {
					targetMat.SetTexture("_ColouringTex", colouringInfoDictionary[pictureId].ColouredImage);
				}		
			}
			
			Debug.Log ("Getting Picture Magic Level for: " + pictureId.ToString());
			// The magic level is loaded for every picture, whether or not a PNG was found.
			colouringInfoDictionary[pictureId].MagicLevel = GetPictureMagicLevelInPlayerPrefs(pictureId);
		}
	}
	
	public Texture2D GetColouringLineTexture(PictureId pictureId) {
		return colouringInfoDictionary[pictureId].colouringLineImage;
	}
	
	public Texture2D GetColouredPicture(PictureId pictureId) {
		return colouringInfoDictionary[pictureId].ColouredImage;
	}
	
	public ColouringInfo GetColouringInfo(PictureId pictureId) {
		return colouringInfoDictionary[pictureId];
	}
	
	public string GetPictureName(PictureId pictureId) {
		return colouringInfoDictionary[pictureId].name;	
	}
		
	/// <summary>
	/// Applies a new texture for a picture; saveToDisc defaults to true, and ColouringArea passes
	/// false for live captures and true for its delayed save.
	/// </summary>
	public void UpdateColouredImage(PictureId pictureId, Texture2D texture, float magicLevel, bool saveToDisc = true) {
		colouringInfoDictionary[pictureId].ColouredImage = texture;
		colouringInfoDictionary[pictureId].MagicLevel = magicLevel;
		// The magic level is written to PlayerPrefs on every call, even when the PNG is not saved.
		SetPictureMagicLevelInPlayerPrefs(pictureId, magicLevel);
		foreach(Material targetMat in colouringInfoDictionary[pictureId].TargetMaterials) {
			targetMat.SetTexture("_ColouringTex", texture);
		}
		if(saveToDisc) {
			if(!Directory.Exists(ColouringManager.GetPictureFolderPath())) {
				Directory.CreateDirectory(ColouringManager.GetPictureFolderPath());
			}
			// EncodeToPNG needs a texture whose pixels are readable on the CPU; the PNG overwrites
			// any earlier file for this picture.
			byte[] bytes = texture.EncodeToPNG();
			string fileName = ColouringManager.GetPictureFileName(pictureId);
			File.WriteAllBytes(fileName, bytes);
		}
		
		// The null check covers the case where nothing has subscribed.
		if(OnColouredImageUpdated != null)
			OnColouredImageUpdated(pictureId);
	}	
	
	void Update() {
	}
}
