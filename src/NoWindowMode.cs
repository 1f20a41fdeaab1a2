/*
 * Dialog behaviour: spawning brings its object in through SettingStructure, and the OK button,
 * wired in Start, dismisses it again.
 */
using UnityEngine;

public class NoWindowMode : MonoBehaviour {

	public UIButton bgBtn;
	public UIButton okBtn;
	
	private void Start(){
		okBtn.SetValueChangedDelegate(ResetFullScreen);
		okBtn.soundOnClick = SettingStructure.btnGlobal;
		okBtn.soundOnOver = SettingStructure.btnGlobal;
	}
		
	private void OnSpawned(){
		SettingStructure.BringInObject(this.gameObject);
	}
	
	private void ResetFullScreen( IUIObject obj ){
		// Only objects whose name contains AltEnt clear the global show flag before dismissal.
		if(this.gameObject.name.Contains("AltEnt")){
			GlobalDefines.Instance.IsShowNoWindowModeAltEnt = false;			
		}
		SettingStructure.DismissObject(this.gameObject);
	}
	
}
