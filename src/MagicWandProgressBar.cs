/*
 * Each frame sets the bar's x scale to currentValue clamped to 0..1, so 1.5 shows full.
 */
using UnityEngine;

public class MagicWandProgressBar : MonoBehaviour
{
	public float currentValue;
	public Transform bar;

	void Update()
	{
		Vector3 scale = bar.localScale;
		scale.x = Mathf.Clamp01(currentValue);
		bar.localScale = scale;
	}
}
