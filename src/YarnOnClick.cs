using UnityEngine;

public class YarnOnClick : MonoBehaviour {
    
	void OnClick()
	{
        CatSageLibrary_GameController[] all = NGUITools.FindActive<CatSageLibrary_GameController>(); 

		if(all.Length >= 1)
		{
			all[0].Trigger_PullRope();
		}

	}

    void Update()
    {
		ColouringManager.PictureId unlockId = ColouringManager.PictureId.Playroom;

		TweenScale scaling = GetComponent<TweenScale>();
		// Pulses only while the Playroom picture is the last open unlock.
		if(UnlockManager.Instance.GetLastOpenUnlockInProgression() == unlockId)
		{
			scaling.enabled = true;
		}
		else
		{
			scaling.enabled = false;
			// Restores normal size, since disabling the tween leaves the scale wherever it
			// stopped.
			transform.localScale = Vector3.one;
		}

		// Compares enum values numerically, so the object stays visible once progress has reached
		// or passed Playroom. The children and collider are switched, not this object, so that
		// Update keeps running to show them again.
		bool visible = UnlockManager.Instance.GetLastOpenUnlockInProgression() >= unlockId;
		collider.enabled = visible;
		foreach(Transform child in transform)
			NGUITools.SetActive(child.gameObject, visible);
    }
}
