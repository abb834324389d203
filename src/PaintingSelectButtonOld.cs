/*
 * An older picture button: Start builds the overlay material from the coloured picture and line
 * textures. Update reassigns the coloured picture each frame, and a click passes the id to
 * fingerPainting. It has no paper texture, label or lock handling.
 */
using UnityEngine;

public class PaintingSelectButtonOld : MonoBehaviour {
	public ColouringManager.PictureId pictureId;
	public FingerPainting fingerPainting;
	
	
	ColouringManager colouringManager;

	UITexture myUITexture;

	// Use this for initialization
	void Start () {
		colouringManager = TypedSingleton<ColouringManager>.Instance;
		Texture2D lineTex = colouringManager.GetColouringLineTexture(pictureId);

		myUITexture = GetComponentInChildren<UITexture>();
		
		Shader transparentUnlitColouringOverlay = Shader.Find("FingerPainting/TransparentUnlitColouringOverlay");
		myUITexture.material = new Material(transparentUnlitColouringOverlay);
		
		myUITexture.material.mainTexture = colouringManager.GetColouredPicture(pictureId);
		myUITexture.material.SetTexture("_LinesTex", lineTex);
	}
	
	void Update(){
		// Fetched every frame, so a replaced coloured texture for pictureId shows up without any
		// flag.
		myUITexture.material.mainTexture = colouringManager.GetColouredPicture(pictureId);
	}
	
	void OnClick(){
		fingerPainting.OnSelectPicture(pictureId);
	}
}
