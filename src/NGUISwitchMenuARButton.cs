/*
 * Before the normal switch, drops the newest panel from the shared history. It also sets
 * SceneManager's selected scene to the room UnlockManager maps this button's picture to. It then
 * runs the base switch, which goes back or forward according to goBack.
 */
using UnityEngine;

public class NGUISwitchMenuARButton : NGUISwitchMenu 
{
    private void OnEnable()
    {
        Debug.Log("AR Patinting button became active");
    }

    public override void ExecuteSwitchMenu()
    {
        Debug.Log("Popping from AR view to FingerPainting, via going all the way back to the main menu.");
        Debug.Log("Current Menu Count" + NGUISwitchMenu.panelHistory.Count);
        foreach (var item in NGUISwitchMenu.panelHistory)
        {
            Debug.Log(item.name);
        }
        int newMenuTopIndex = NGUISwitchMenu.panelHistory.Count - 1;
        // Needs at least one panel in history, or RemoveAt throws.
        NGUISwitchMenu.panelHistory.RemoveAt(newMenuTopIndex);

        // Requires a PaintingSelectButton on the same object.
        ColouringManager.PictureId pictureId = this.GetComponent<PaintingSelectButton>().pictureId;

        // The room for this picture becomes the selected scene before the panel changes.
        SceneManager.SceneId restoreScene = TypedSingleton<UnlockManager>.Instance.GetRoomFromPictureId(pictureId);
        TypedSingleton<SceneManager>.Instance.currentlySelectedScene = restoreScene;

        base.ExecuteSwitchMenu();
    }



}
