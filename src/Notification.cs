/*
 * Dialog behaviour brought in when spawned; its OK button shows the click-to-start prompt before
 * dismissing the object.
 */
using UnityEngine;

public class Notification : MonoBehaviour {

	public UIButton btnOK;
	
	private void Start(){
		btnOK.SetValueChangedDelegate(ConfirmOK);
	}
	
	private void OnSpawned(){
		SettingStructure.BringInObject(this.gameObject);
	}
	
	private void ConfirmOK( IUIObject obj ){
		UserInterface.Instance.ShowClickToStart();
		SettingStructure.DismissObject(this.gameObject);
	}

}
