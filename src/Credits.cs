using UnityEngine;

/// <summary>
/// The credits that Options spawns: a click on them, or Escape, closes them and gives Options its
/// keys back.
/// </summary>
public class Credits : MonoBehaviour {
	public UIButton closeBtn;

	void Start () {
		closeBtn.SetValueChangedDelegate(CloseCredits);
		closeBtn.soundOnClick = SettingStructure.btnGlobal;
	}

	void CloseCredits(IUIObject obj)
	{
		SettingStructure.DismissObject(this.gameObject);
		Options.Instance.sequence = 0;
	}

	void Update () {
		if(Input.GetKeyUp(KeyCode.Escape) && !UIManager.instance.blockInput) {
			CloseCredits(closeBtn);
		}
	}
}
