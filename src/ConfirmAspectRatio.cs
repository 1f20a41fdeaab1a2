/*
 * Runs a ten-second confirmation. ShowConfirm shows a blocking background, an OK button and a
 * counter, and sets sequence to 100 so that Update lowers the counter once per real second.
 * Pressing OK calls Confirm, which hides the panel and returns to the idle state 0. If the counter
 * reaches zero first, Update sets 1024x768 full screen, clears SettingStructure.keepAspectRatio
 * and shows a second panel, which ConfirmReturn closes.
 */
using UnityEngine;

public class ConfirmAspectRatio : MonoBehaviour {

	protected int sequence	= 0;
	
	public	SpriteText countDown;
	
	public  UIButton bg = null;
	public	UIButton okBtn = null;
	
	public  UIButton bgReturn = null;
	public  UIButton okReturnBtn = null;
	
	protected	float	time = 0.0f;
	
	public	void	ShowConfirm()
	{
		bg.Hide(false);
		bg.GetComponent<BoxCollider>().enabled = true;
		// The collider is stretched to 1024x768 so that the background takes clicks anywhere on
		// that area while the dialog is shown.
		bg.GetComponent<BoxCollider>().size = new Vector3(1024, 768, 0);
		
		okBtn.Hide(false);
		okBtn.SetControlState(UIButton.CONTROL_STATE.NORMAL);
		countDown.Hide(false);
		
		okBtn.SetValueChangedDelegate(Confirm);
		
		countDown.Text = "10";
		// Real time is used, so the countdown keeps running even when Time.timeScale is 0.
		time = Time.realtimeSinceStartup;
		sequence	= 100;
	}

	void	Confirm ( IUIObject obj)
	{
		bg.Hide(true);
		bg.GetComponent<BoxCollider>().enabled = false;
		okBtn.Hide(true);
		countDown.Hide(true);
		
		sequence	= 0;
	}
	
	void	ConfirmReturn ( IUIObject obj)
	{
		bgReturn.Hide(true);
		bgReturn.GetComponent<BoxCollider>().enabled = false;
		okReturnBtn.Hide(true);
	}
	
	// Update is called once per frame
	void Update () {
		switch (sequence) {
			case 0:{
					break;
				}

			case 100:{
				// The displayed text is the counter's only state, and it is parsed back every
				// frame.
				if(int.Parse(countDown.Text) > 0)
				{
					if(Time.realtimeSinceStartup - time >= 1.0f)
					{
						// The timestamp restarts at the current time instead of adding one second,
						// so a tick seen 1.3 s late starts the next second from that moment.
						time = Time.realtimeSinceStartup;
						countDown.Text = (int.Parse(countDown.text) - 1).ToString();
					}
					break;
				}
				sequence = 0;
				Screen.SetResolution(1024, 768, true);
				
				bg.Hide(true);
				bg.GetComponent<BoxCollider>().enabled = false;
				okBtn.Hide(true);
				countDown.Hide(true);
				
				bgReturn.Hide(false);
				bgReturn.GetComponent<BoxCollider>().enabled = true;
				bgReturn.GetComponent<BoxCollider>().size = new Vector3(1024, 768, 0);
				
				okReturnBtn.Hide(false);
				okReturnBtn.SetControlState(UIButton.CONTROL_STATE.NORMAL);

				okReturnBtn.SetValueChangedDelegate(ConfirmReturn);
				
				SettingStructure.keepAspectRatio = false;
				break;
				}

			case 120:{
					break;
				}
		}
	
	}
}
