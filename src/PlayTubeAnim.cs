using UnityEngine;

public class PlayTubeAnim : MonoBehaviour {
	LabControl _labControl;
	public LabControl labControl {
		get {
			return _labControl;
		}
		set {
			_labControl = value;
		}
	}
	UIButton button;
	
	public int tubeIndex;
	
	
	void OnClick(){
		_labControl.PlayTubeAnim(tubeIndex);
	}

	// Use this for initialization
	void Start () {
		button = this.GetComponent<UIButton>();
	}
	
	// Update is called once per frame
	void Update () {
		// labControl must be assigned before the first Update. Disabled while tube flow runs, so a
		// new animation can't start mid-flow.
		button.isEnabled = !_labControl.tubeFlowActive;
	}
}
