/*
 * At start, shows a menu button as usable or locked based on unlock progress. In two-items mode it
 * counts the unlocked pictures of the parent MenuConstructor. In all-items mode it compares the
 * last open room with that menu's scene. On Android the all-items button is removed instead.
 */
using System;
using UnityEngine;

public class EnableButtonBasedOnScreenUnlocks : MonoBehaviour
{
    public enum EnableOn
    {
        TwoItemsUnlocked,
        AllItemsUnlocked
    }

    private ColouringManager.PictureId[] pictureIds;

    private UISprite colouredIcon;
    private UISprite lockIcon;
    public EnableOn enableOn;

    private void Start()
    {
        if (Application.platform == RuntimePlatform.Android && enableOn == EnableOn.AllItemsUnlocked)
        {
            UnityEngine.Object.Destroy(base.gameObject);
            return;
        }
        MenuConstructor menuConstructor = NGUITools.FindInParents<MenuConstructor>(base.gameObject);
        if (menuConstructor == null)
        {
            Debug.LogError(NGUITools.GetHierarchy(base.gameObject));
        }
        pictureIds = menuConstructor.pictures;
        colouredIcon = base.transform.Find("ColouredIcon").GetComponent<UISprite>();
        // For example, if two of three pictures are unlocked, unlockedCount is 2 and the button is
        // enabled.
        if (enableOn == EnableOn.TwoItemsUnlocked)
        {
            int unlockedCount = 0;
            foreach (ColouringManager.PictureId pictureId in pictureIds)
            {
                bool isUnlocked = TypedSingleton<UnlockManager>.Instance.IsUnlocked(pictureId);
                if (isUnlocked)
                {
                    unlockedCount++;
                }
            }
            int requiredCount = 2;
            EnableButton(unlockedCount >= requiredCount);
        }
        else
        {
            // The lock icon is looked up only in this branch, so in two-items mode EnableButton
            // skips it.
            lockIcon = base.transform.Find("LockIcon").GetComponent<UISprite>();
            SceneManager.SceneId lastOpenRoomInProgression = TypedSingleton<UnlockManager>.Instance.GetLastOpenRoomInProgression();
            // This compares SceneId values by their enum order. The button is enabled only when
            // the last open room comes strictly after this menu's scene.
            EnableButton(lastOpenRoomInProgression > menuConstructor.sceneId);
        }
    }

    /// <summary>
    /// The collider controls whether the button can be clicked. The coloured icon shows when it is
    /// enabled, and the lock icon, if any, shows when it is disabled.
    /// </summary>
    private void EnableButton(bool enable)
    {
        base.collider.enabled = enable;
        colouredIcon.enabled = enable;
        if (lockIcon)
        {
            lockIcon.enabled = !enable;
        }
    }
}
