using UnityEngine;

/// <summary>
/// The reveal plays first; FingerPainting.OnClickMagic ends in this button's ExecuteSwitchMenu.
/// </summary>
public class ButtonPaintingDone : NGUISwitchMenuGameplayButton
{
	protected override void OnClick()
	{
		fingerPainting.OnClickMagic(this);
	}
}
