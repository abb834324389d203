/*
 * Samples one area of a detected marker board into a texture and hands it to ColouringManager. The
 * area is given in board space as a top-left offset plus two side vectors, which GetInfo packs for
 * the native plugin. The AR camera calls Update_CalledFromArCamera, and the plugin writes the
 * camera pixels straight into capturedTexturePage through its native texture ID, so Start must
 * have created that texture first. Live captures are pushed without saving; DelayedTextureSave
 * reads the GPU pixels back into a readable texture and asks the manager to store it on disc.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class ColouringArea : MonoBehaviour 
{			
	public ColouringManager.PictureId pictureId;
	public int boardId = -1;
	
	public Vector2 offsetTopLeft;
	public Vector2 side1;
	public Vector2 side2;
	public Texture2D capturedTexturePage;
	public bool enhanceColour;
	public float enhanceColourScale = 2f;	
	
	/// <summary>
	/// Field initializers run when the component is created, so this is 256 on Android and 512 on
	/// every other platform.
	/// </summary>
	int texturePageSize = ColouringManager.isHighEndDevice() ? 512 : 256;
	float lastTexturePageCaptureTime;
	/// <summary>
	/// Nothing assigns this, so it stays 0 and, once initialized, a new capture is tried on every
	/// call where Time.time has moved past the last capture.
	/// </summary>
	float timeBetweenUpdates;

	public bool initialized = false;
	ColouringManager colouringManager;
	Texture2D saveableTexture;
	
	[DllImport ("CVUnproject")]
	private static extern int ArucoWrapper_CopyColouringAreaTexture(ref MarshalledAruco.ColouringAreaInfo colouringAreaInfo, int tpageID, int width, int height, bool enhanceColour, float enhanceColourScale);
	
	/// <summary>
	/// Builds a new info object from the current inspector values on each call, so edits to the
	/// offsets take effect on the next capture.
	/// </summary>
	public MarshalledAruco.ColouringAreaInfo GetInfo() {
		MarshalledAruco.ColouringAreaInfo colouringAreaInfoClass = new MarshalledAruco.ColouringAreaInfo();
		colouringAreaInfoClass.boardId = boardId;
		colouringAreaInfoClass.offsetTopLeftX = offsetTopLeft.x;
		colouringAreaInfoClass.offsetTopLeftY = offsetTopLeft.y;
		colouringAreaInfoClass.side1X = side1.x;
		colouringAreaInfoClass.side1Y = side1.y;
		colouringAreaInfoClass.side2X = side2.x;
		colouringAreaInfoClass.side2Y = side2.y;
		return colouringAreaInfoClass;
	}
	
	// Use this for initialization
	void Start () {
		colouringManager = ColouringManager.Instance;
		
		capturedTexturePage = new Texture2D(texturePageSize, texturePageSize, TextureFormat.ARGB32, false);	
		capturedTexturePage.Apply();
	}
	
	public void Update_CalledFromArCamera ()
	{
		// Until one copy succeeds, a capture is tried on every call whatever the timer says.
		if(!initialized || Time.time > lastTexturePageCaptureTime + timeBetweenUpdates) {
			MarshalledAruco.ColouringAreaInfo colouringAreaInfoClass = GetInfo();
			int result = ColouringArea.ArucoWrapper_CopyColouringAreaTexture(ref colouringAreaInfoClass, capturedTexturePage.GetNativeTextureID(), capturedTexturePage.width, capturedTexturePage.height, enhanceColour, enhanceColourScale);	
			// A result of -1 leaves the timestamp and initialized unchanged, so the next call
			// tries again.
			if(result != -1) {
				lastTexturePageCaptureTime = Time.time;
				// saveToDisc is false here so frequent live captures don't write a PNG each time.
				colouringManager.UpdateColouredImage(pictureId, capturedTexturePage, 1.0f, false);
				initialized = true;
			}
		}
	}
	
	public void DelayedTextureSave() {
		if(initialized) {
			Debug.Log ("Delayed texture save of: " + pictureId.ToString());
			// The plugin fills the texture on the GPU, so the pixels are copied into a temporary
			// render texture and read back, giving a texture whose CPU copy EncodeToPNG can use.
			RenderTexture tmpRender = RenderTexture.GetTemporary(texturePageSize, texturePageSize);
			Graphics.Blit(capturedTexturePage, tmpRender);
			// ReadPixels reads from RenderTexture.active, so it must be set first, and put back after.
			RenderTexture previousActive = RenderTexture.active;
			RenderTexture.active = tmpRender;
			// One texture per area, reused by every save, so saves don't pile up textures.
			if(saveableTexture == null)
				saveableTexture = new Texture2D(tmpRender.width, tmpRender.height);
			saveableTexture.ReadPixels(new Rect(0, 0, tmpRender.width, tmpRender.height), 0, 0);
			RenderTexture.active = previousActive;
			saveableTexture.Apply();
			colouringManager.UpdateColouredImage(pictureId, saveableTexture, 1.0f, true);
			// The temporary render texture is released only after ReadPixels has finished with it.
			RenderTexture.ReleaseTemporary(tmpRender);
		}
	}	
}
