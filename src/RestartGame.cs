/*
 * Runs a restart confirmation dialog. Yes or Enter restores normal time scale and starts a fade to
 * black. No or Escape dismisses the dialog and sets the pause controller's sequence back to 0.
 * OnSpawned shows the dialog and rearms it: sequence 0 accepts keys and 100 ignores them.
 */
using UnityEngine;

public class RestartGame : MonoBehaviour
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
		RestartGamePlay();
	}

	void RestartGamePlay()
	{
		Time.timeScale = 1.0f;
		UserInterface.Instance.FadeInBlackTexture(true, false);
	}
	
	void DestroyNow(IUIObject obj)
	{
		SettingStructure.DismissObject(this.gameObject);
		PauseGame.Instance.sequence = 0;
		// Setting 100 stops Update from acting on keys until the dialog is spawned again.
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
					RestartGamePlay();
					// Enter does not dismiss the dialog; it only blocks further keys while the
					// fade runs.
					sequence = 100;
				}
			}
			break;
		case 100:
			break;
		}
	}
}
