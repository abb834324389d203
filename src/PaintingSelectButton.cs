/*
 * Shows one colouring picture as a selectable button. Start builds an overlay material from the
 * coloured picture, its line texture and a paper texture, then sets the label to the picture name
 * and applies the lock state. Setting pictureId marks the button dirty, so Update reapplies the
 * textures, name and lock state. A click passes the id to fingerPainting.
 */
using UnityEngine;

public class PaintingSelectButton : MonoBehaviour {
	private ColouringManager.PictureId _pictureId;
	public ColouringManager.PictureId pictureId {
		get {
			return _pictureId;
		}
		set {
			_pictureId = value;
			// Any assignment sets the flag, even one with the same value, so Update reapplies
			// textures, label and lock state.
			pictureIdIsDirty = true;
		}
	}
	public FingerPainting fingerPainting;
	public Texture2D paperTexture;
	
	
	ColouringManager colouringManager;
	
	UITexture myUITexture;
	UITexture myLockIcon;

	/// <summary>
	/// The flag starts true, so the first Update repeats what Start set up even if the id is never
	/// assigned.
	/// </summary>
	bool pictureIdIsDirty = true;

	// Use this for initialization
	void Start () {
		colouringManager = TypedSingleton<ColouringManager>.Instance;
		Texture2D lineTex = colouringManager.GetColouringLineTexture(pictureId);
		myLockIcon = transform.Find("Lock").GetComponentInChildren<UITexture>();
		myUITexture = transform.Find("TopLayerTexture").GetComponentInChildren<UITexture>();
		
		Shader transparentUnlitColouringOverlay = Shader.Find("FingerPainting/TransparentUnlitColouringOverlay");
		// Each button gets its own Material, so setting its textures leaves other buttons that use
		// this shader untouched.
		myUITexture.material = new Material(transparentUnlitColouringOverlay);
		
		myUITexture.material.mainTexture = colouringManager.GetColouredPicture(pictureId);
		myUITexture.material.SetTexture("_LinesTex", lineTex);
		myUITexture.material.SetTexture("_PaperTex", paperTexture);
		
		UILabel label = GetComponentInChildren<UILabel>();
		label.text = colouringManager.GetPictureName(pictureId);
		UpdateUnlockStatus();
	}

	void UpdateUnlockStatus(){
		bool unlocked = TypedSingleton<UnlockManager>.Instance.IsUnlocked(pictureId);
		
		myLockIcon.enabled = !unlocked;
		// A locked picture has its collider off and its lock icon shown, so clicks on it do not
		// reach OnClick.
		collider.enabled = unlocked;
	}
	
	void Update(){
		if (pictureIdIsDirty){
			ColouringManager colouringManager = TypedSingleton<ColouringManager>.Instance;
			
			myUITexture.material.mainTexture = colouringManager.GetColouredPicture(_pictureId);
			myUITexture.material.SetTexture("_LinesTex", colouringManager.GetColouringLineTexture(_pictureId));
			myUITexture.material.SetTexture("_PaperTex", paperTexture);

			UILabel label = GetComponentInChildren<UILabel>();
			label.text = colouringManager.GetPictureName(_pictureId);
			UpdateUnlockStatus();
		}
	}
	
	void OnClick(){
		fingerPainting.OnSelectPicture(pictureId);
	}
}
