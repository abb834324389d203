/*
 * A playroom button for one picture id. Each frame it refreshes the overlay material's coloured
 * and line textures. It pulses through TweenScale when its id is the last open unlock in the
 * progression, and shows its children and collider only for ids up to that one. A click plays with
 * the ball for Ball; otherwise it forwards to each active cat bed with the same id.
 */
using UnityEngine;


public class PlayroomActionButton : MonoBehaviour {
	public ColouringManager.PictureId pictureId;
	public Texture2D background;

	UITexture uiTexture;	
	
	// Use this for initialization
	void Start () {
		uiTexture = GetComponentInChildren<UITexture>();
		Shader transparentUnlitColouringOverlay = Shader.Find("FingerPainting/TransparentUnlitColouringOverlay");
		uiTexture.material = new Material(transparentUnlitColouringOverlay);
		uiTexture.material.SetTexture("_PaperTex", background);
	}
	
	// Update is called once per frame
	void Update () {
		ColouringManager colouringManager = TypedSingleton<ColouringManager>.Instance;		
		uiTexture.material.mainTexture = colouringManager.GetColouredPicture(pictureId);
		uiTexture.material.SetTexture("_LinesTex", colouringManager.GetColouringLineTexture(pictureId));
		
		TweenScale tweenScale = GetComponent<TweenScale>();
		if (TypedSingleton<UnlockManager>.Instance.GetLastOpenUnlockInProgression() == pictureId){
			tweenScale.enabled = true;
		} else {
			tweenScale.enabled = false;
			// Scale is reset to one because disabling the tween leaves the button at whatever
			// scale it last set.
			transform.localScale = Vector3.one;
		}
		
		// Compares ids as enum values, so every id ordered at or before the last open unlock
		// counts as open.
		bool open = TypedSingleton<UnlockManager>.Instance.GetLastOpenUnlockInProgression() >= pictureId;
		
		// The children and collider are switched, not this object, since an inactive object gets no
		// Update to show it again.
		collider.enabled = open;
		foreach (Transform child in transform)
			NGUITools.SetActive(child.gameObject, open);
	}
	
	void OnClick(){
		if (pictureId == ColouringManager.PictureId.Ball){
			// kind of unclean
			CatSageLibrary_GameController[] catSageLibGameController = NGUITools.FindActive<CatSageLibrary_GameController>();
			// Only the first active controller found is used; with none, the click does nothing.
			if (catSageLibGameController.Length > 0){
				catSageLibGameController[0].PlayWithBall();
			}
		} else {
			CatBedInputHandler[] catBeds = NGUITools.FindActive<CatBedInputHandler>();	
			foreach (CatBedInputHandler catBed in catBeds)
			{
				if (catBed.pictureId == pictureId){
					catBed.OnClick();
				}
			}
		}
	}
}
