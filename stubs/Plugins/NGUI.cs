// Replacement for NGUI: the tools, panels, widgets, camera clicks, checkboxes, buttons and scale tween
// that the scripts use.
using System.Linq;
using UnityEngine;

public static class NGUITools
{
	public static T[] FindActive<T>() where T : Component
	{
		return Object.FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
	}

	public static T FindInParents<T>(GameObject go) where T : Component
	{
		for (Transform t = go ? go.transform : null; t != null; t = t.parent)
		{
			T c = t.GetComponent<T>();
			if (c != null) return c;
		}
		return null;
	}

	public static string GetHierarchy(GameObject obj)
	{
		string path = obj.name;
		for (Transform t = obj.transform.parent; t != null; t = t.parent) path = t.name + "/" + path;
		return path;
	}

	// Turns the object and everything under it on or off.
	public static void SetActive(GameObject go, bool state)
	{
		if (go) go.SetActiveRecursively(state);
	}

	// Six hex digits, RRGGBB, from the offset.
	public static Color ParseColor(string text, int offset = 0)
	{
		int r = System.Convert.ToInt32(text.Substring(offset, 2), 16);
		int g = System.Convert.ToInt32(text.Substring(offset + 2, 2), 16);
		int b = System.Convert.ToInt32(text.Substring(offset + 4, 2), 16);
		return new Color(r / 255f, g / 255f, b / 255f);
	}

	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = (GameObject)Object.Instantiate(prefab);
		go.transform.parent = parent.transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;
		go.layer = parent.layer;
		return go;
	}
}

public class UIPanel : MonoBehaviour
{
	public static UIPanel Find(Transform trans)
	{
		return NGUITools.FindInParents<UIPanel>(trans.gameObject);
	}

	// Widgets are drawn by nothing here, so there is nothing to rebuild.
	public void Refresh()
	{
	}
}

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
}

public class UISprite : UIWidget
{
}

public class UITexture : UIWidget
{
	public Material material;
}

public class UILabel : UIWidget
{
	public string text = "";
}

// On the UI camera: a press and release on the same collider sends OnClick to its object.
public class UICamera : MonoBehaviour
{
	public bool useMouse = true;
	public bool useTouch = true;
	GameObject pressed;

	GameObject Hovered()
	{
		RaycastHit hit;
		return Physics.Raycast(camera.ScreenPointToRay(Input.mousePosition), out hit) ? hit.collider.gameObject : null;
	}

	void Update()
	{
		if (!useMouse && !useTouch)
		{
			pressed = null;
			return;
		}
		if (Input.GetMouseButtonDown(0)) pressed = Hovered();
		if (Input.GetMouseButtonUp(0))
		{
			if (pressed != null && Hovered() == pressed) pressed.SendMessage("OnClick");
			pressed = null;
		}
	}
}

public class UICheckbox : MonoBehaviour
{
	// Checkboxes under this root form a radio group: one of them is checked.
	public Transform radioButtonRoot;
	bool mChecked;

	public bool isChecked
	{
		get { return mChecked; }
		set
		{
			if (mChecked == value) return;
			if (radioButtonRoot != null && value)
				foreach (UICheckbox other in radioButtonRoot.GetComponentsInChildren<UICheckbox>(true))
					if (other != this) other.isChecked = false;
			mChecked = value;
			SendMessage("OnActivate", value);
		}
	}

	void OnClick()
	{
		isChecked = radioButtonRoot != null || !mChecked;
	}
}

public class UIButton : MonoBehaviour
{
	public bool isEnabled
	{
		get { return collider != null && collider.enabled; }
		set { if (collider != null) collider.enabled = value; }
	}
}

// Pulses the scale between from and to while enabled.
public class TweenScale : MonoBehaviour
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one * 1.2f;
	public float duration = 1f;
	float time;

	void Update()
	{
		time += Time.deltaTime;
		transform.localScale = Vector3.Lerp(from, to, Mathf.PingPong(time, duration) / duration);
	}
}
