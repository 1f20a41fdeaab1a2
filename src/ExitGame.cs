/*
 * Runs a yes/no exit prompt: Start binds both buttons and gives them the shared button sound,
 * OnSpawned brings the object in and resets sequence to 0, Yes quits or shows an ad, and No
 * dismisses the prompt.
 */
using UnityEngine;

public class ExitGame : MonoBehaviour
{
	public UIButton yesExit;
	public UIButton noExit;
	protected int sequence;
	// Use this for initialization
	void Start ()
	{
		yesExit.SetValueChangedDelegate (ExitNow);
		noExit.SetValueChangedDelegate (DestroyNow);
		yesExit.soundOnClick = SettingStructure.btnGlobal;
		yesExit.soundOnOver = SettingStructure.btnGlobal;
		noExit.soundOnClick = SettingStructure.btnGlobal;
		noExit.soundOnOver = SettingStructure.btnGlobal;
	}

	void OnSpawned ()
	{
		SettingStructure.BringInObject(gameObject);
		sequence = 0;
	}

	void ExitNow (IUIObject obj)
	{
		QuitGame ();
	}

	void QuitGame ()
	{
		if (!Application.isEditor) {
			sequence = 100;
		}
		// Quits at once when offline or when ads are locked; otherwise it calls
		// ShowInterstitialAds(true) and does not call Quit here.
		if(Application.internetReachability == NetworkReachability.NotReachable)
		{
			Application.Quit();
		}
		else
		{
			if(!MaxiAds.lockAds)
			{
				MaxiAds.ShowInterstitialAds(true);
			}
			else
			{
				Application.Quit();
			}
		}
	}

	void DestroyNow (IUIObject obj)
	{
		SettingStructure.DismissObject(gameObject);
		sequence = 100;
	}

	// Update is called once per frame
	public void Update ()
	{
		switch (sequence) {
		case 0:
			break;
		case 100:
			break;
		}
	}
}
