/*
 * Gates the menu switch on a full magic bar. Below 1 it switches normally. At 1 or more it unlocks
 * the next item. For Door, Goggles and LabFlower it then shows the matching
 * roomUnlockedDialogPrefabs entry instead of switching, but only when that unlock is new. If one
 * of those pictures has no prefab, it drops the newest history entry before switching. The spawned
 * dialog is destroyed when this component is disabled.
 */
using UnityEngine;

public class NGUISwitchMenuGameplayButton : NGUISwitchMenu
{
    public FingerPainting fingerPainting;
    public GameObject[] roomUnlockedDialogPrefabs;
    /// <summary>
    /// Kept so OnDisable can remove the dialog.
    /// </summary>
    private GameObject spawnedUnlockDialog;

    private void OnDisable()
    {
        if(spawnedUnlockDialog)
        {
            Destroy(spawnedUnlockDialog);
            spawnedUnlockDialog = null;
        }

    }

    public override void ExecuteSwitchMenu()
    {
        // The magic bar counts as complete at 1 or more.
        bool isCompleted = this.fingerPainting.magicWandProgressBar.currentValue >= 1f;
        if(!isCompleted)
        {
            base.ExecuteSwitchMenu();
            return;
        }

        bool nextItemNewlyUnlocked = TypedSingleton<UnlockManager>.Instance.UnlockNextItemAfterThisOne(fingerPainting.pictureId);
        // 9999 marks a picture with no dialog slot. It also fails the length check below, so
        // prefab stays null.
        int index = 9999;
        GameObject prefab = null;
        if (fingerPainting.pictureId == ColouringManager.PictureId.Door)
        {
            index = 0;
        }
        if (fingerPainting.pictureId == ColouringManager.PictureId.Goggles)
        {
            index = 1;
        }
        if (fingerPainting.pictureId == ColouringManager.PictureId.LabFlower)
        {
            index = 2;
        }
        if (index < roomUnlockedDialogPrefabs.Length)
        {
            prefab = roomUnlockedDialogPrefabs[index];
        }
        // True only for Door, Goggles or LabFlower.
        bool isRoomLockedPicture = !(index == 9999);
        if (prefab) 
        {
            // A dialog shows only when this call newly unlocked the next item.
            isRoomLockedPicture &= nextItemNewlyUnlocked;
        }
        // With a dialog spawned, no menu switch happens here.
        if (isRoomLockedPicture && prefab)
        {
            
            // spawn in new locked room dialog box
            spawnedUnlockDialog = NGUITools.AddChild(this.transform.parent.gameObject, prefab);
            Vector3 localPos = spawnedUnlockDialog.transform.localPosition;
            localPos.z -= 5f;
            spawnedUnlockDialog.transform.localPosition = localPos;
        }
        else
        {
            // Reached for one of the three pictures only when no prefab was found; the newest
            // history entry is dropped before switching.
            if (isRoomLockedPicture)
            {
                int newMenuTopIndex = NGUISwitchMenu.panelHistory.Count - 1;
                NGUISwitchMenu.panelHistory.RemoveAt(newMenuTopIndex);
            }
            base.ExecuteSwitchMenu();
        }

    }
}
