using UnityEngine;

public class MenuConstructor : MonoBehaviour
{
	public ColouringManager.PictureId[] pictures;
	public SceneManager.SceneId sceneId;

	void Awake()
	{
		// PaintingSelectButton.pictureId is a property the inspector can't set, so each button
		// gets its picture here, before its Start reads it.
		PaintingSelectButton[] buttons = GetComponentsInChildren<PaintingSelectButton>(true);
		for(int i = 0; i < buttons.Length && i < pictures.Length; i++)
		{
			buttons[i].pictureId = pictures[i];
		}
	}
}
