/*
 * Pencil button. A click copies its TintedPencilSprite child's tint into the brushColour of the
 * FingerPainting under its nearest parent UIPanel, and the button moves left by 20 while active.
 */
using UnityEngine;

public class PencilButtonSetBrushColour : MonoBehaviour {
    void OnClick()
    {
        Transform t = this.transform.Find("TintedPencilSprite");
        UISprite s = t.GetComponent<UISprite>();
        UIPanel nextPanel = NGUITools.FindInParents<UIPanel>(this.gameObject);

        // Picks the first FingerPainting below the panel. The colour applies to points queued
        // after this.
        FingerPainting fp = nextPanel.GetComponentInChildren<FingerPainting>();
        fp.brushColour = s.color;
    }

    /// <summary>
    /// Sets x to -20 when active and to 0 otherwise, replacing any other x offset.
    /// </summary>
    void OnActivate(bool isActive)
    {
        Vector3 pos = this.transform.localPosition;

        if (isActive)
            pos.x = -20f;
        else
            pos.x = 0f;

        this.transform.localPosition = pos;
    }
}
