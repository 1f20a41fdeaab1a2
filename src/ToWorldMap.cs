/*
 * Runs a confirmation dialog for leaving to the world map. Yes or Enter starts a fade to black. No
 * or Escape dismisses the dialog and sets the pause controller's sequence back to 0. OnSpawned
 * shows the dialog and rearms it: sequence 0 accepts keys and 100 ignores them.
 */
using UnityEngine;

public class ToWorldMap : MonoBehaviour
{
	public UIButton yesBtn;
	public UIButton noBtn;
	protected int sequence = 0;

	// Use this for initialization
	void Start ()
	{
		yesBtn.SetValueChangedDelegate(ExitGameNow);
		noBtn.SetValueChangedDelegate(DestroyNow);

		yesBtn.soundOnClick = SettingStructure.btnGlobal;
		yesBtn.soundOnOver = SettingStructure.btnGlobal;
		noBtn.soundOnClick = SettingStructure.btnGlobal;
		noBtn.soundOnOver = SettingStructure.btnGlobal;
	}

	void OnSpawned()
	{
		SettingStructure.BringInObject(this.gameObject);
		sequence = 0;
	}

	void ExitGameNow(IUIObject obj)
	{
		GotoWorldMap();
	}
	
	void GotoWorldMap()
	{
		UserInterface.Instance.FadeInBlackTexture();
		// Setting 100 here covers the Yes button too, so keys are ignored while the fade runs.
		sequence = 100;
	}
	
	void DestroyNow(IUIObject obj)
	{
		SettingStructure.DismissObject(this.gameObject);
		PauseGame.Instance.sequence = 0;
		// Returning the pause controller to 0 hands input back to it once this dialog closes.
		sequence = 100;
	}

	// Update is called once per frame
	public void Update ()
	{
		switch (sequence)
		{
		case 0:
			if (Input.GetKeyUp(KeyCode.Escape) && UIManager.instance.blockInput == false)
			{
				SettingStructure.DismissObject(this.gameObject);
				PauseGame.Instance.sequence = 0;
				sequence = 100;
			}
			// Enter is checked in the same frame as Escape; once Escape has set 100 it is skipped.
			if (Input.GetKeyUp(KeyCode.Return) || Input.GetKeyUp(KeyCode.KeypadEnter))
			{
				if (UIManager.instance.blockInput == false && sequence == 0)
				{
					GotoWorldMap();
					sequence = 100;
				}
			}
			break;
		case 100:
			break;
		}
	}
}
