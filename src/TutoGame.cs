/*
 * Asks whether to view the building tutorial. Spawning shows the dialog without a fade and stops
 * the hourglass timer by setting its time scale to 0. Yes opens the tutorial and dismisses the
 * dialog. No saves the skip choice and dismisses the dialog.
 */
using UnityEngine;

public class TutoGame : MonoBehaviour
{
	public UIButton yesBtn;
	public UIButton noBtn;
	
	// Use this for initialization
	void Start ()
	{
		yesBtn.SetValueChangedDelegate(ViewTuto);
		noBtn.SetValueChangedDelegate(SkipTuto);
		
		yesBtn.soundOnClick = SettingStructure.btnGlobal;
		yesBtn.soundOnOver = SettingStructure.btnGlobal;
		noBtn.soundOnClick = SettingStructure.btnGlobal;
		noBtn.soundOnOver = SettingStructure.btnGlobal;
	}
	
	void OnSpawned()
	{
		SettingStructure.BringInObjectWithoutFadeIn(this.gameObject);
		TimeHourGlassKeeper.timescale = 0.0f;

	}
	
	void ViewTuto(IUIObject obj)
	{
		// Yes leaves the hourglass time scale at 0; only No restores it here.
		UserInterface.Instance.ShowTutorial((int)TutorialMode.Building, Vector3.zero, new Vector3(0, -1000, 0), Vector3.zero, new Vector3(1024+400, 768, 0));
		SettingStructure.DismissObject(this.gameObject);
	}

	void SkipTuto(IUIObject obj)
	{
		GlobalDefines.Instance.SkipTutorial = true;
		// The skip is stored both in the global settings and in the save data, and written out at
		// once.
		SaveStructure.skipTutorial = true;
		SaveStructure.Save();
		// No restarts the level's timer, which OnSpawned stopped.
		TimeHourGlassKeeper.timescale = Time.timeScale;
		SettingStructure.DismissObject(this.gameObject);
	}
}
