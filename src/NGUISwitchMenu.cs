/*
 * Switches between NGUI panels on click. Going forward shows nextPanel, hides the panel containing
 * this object and, when addThisMenuToHistory is set, pushes that panel onto a static history
 * stack. Going back pops the newest panel and shows it. Subclasses override ExecuteSwitchMenu to
 * adjust the history first.
 */
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("NGUI/Interaction/Switch Menu AB")]
public class NGUISwitchMenu : MonoBehaviour
{
	public bool goBack = false;
	public bool addThisMenuToHistory = true;
	public UIPanel nextPanel;
    /// <summary>
    /// Static, so every instance shares one stack. GoBack on an empty stack reads index -1 and
    /// throws.
    /// </summary>
    public static List<UIPanel> panelHistory = new List<UIPanel>();

	protected virtual void OnClick()
	{
        ExecuteSwitchMenu();
	}

    public virtual void ExecuteSwitchMenu() 
    {
        if (goBack)
        {
            this.GoBack();
        }
        else
        {
            this.GoForward();
        }

    }

	private void GoForward()
	{
		// The panel that contains this button, which this switch hides.
		UIPanel oldPanel = UIPanel.Find(base.transform);
		if (addThisMenuToHistory) {
            panelHistory.Add(oldPanel);
		}
		NGUITools.SetActive(this.nextPanel.gameObject, true);
		NGUITools.SetActive(oldPanel.gameObject, false);
		// Both panels are refreshed after their active state changes.
		oldPanel.Refresh();
		this.nextPanel.Refresh();
	}

	private void GoBack()
	{
		UIPanel oldPanel = UIPanel.Find(transform);
        // Last entry is the most recently pushed panel.
        int newMenuTopIndex = panelHistory.Count - 1;
        UIPanel newPanel = panelHistory[newMenuTopIndex];
        panelHistory.RemoveAt(newMenuTopIndex);
		NGUITools.SetActive(newPanel.gameObject, true);
		NGUITools.SetActive(oldPanel.gameObject, false);
		newPanel.Refresh();
		oldPanel.Refresh();
	}
}
