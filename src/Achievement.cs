/*
 * Achievements panel driven by the saved achievement flags and counts, which are keyed by each
 * list item's GameObject name. Start translates labels, shows an unlocked/total tally and appends
 * progress to locked entries that quote a target number. OnSpawned locks input, sets layer
 * visibility by unlocked state and resets the slider. A coroutine then brings the panel in and
 * unlocks input. Setting sequence to 0 lets Update dismiss the panel on Escape.
 */
using UnityEngine;
using System.Collections;
using System.Text.RegularExpressions;

public class Achievement : MonoBehaviour {
	/// <summary>
	/// 0 means the panel is shown and listens for Escape; 100 means it is being dismissed and
	/// Update does nothing.
	/// </summary>
	[HideInInspector]
	public int sequence;
	public UIButton cancelAchievement		= null;
	public UIScrollList listItem			= null;
    public SpriteText totalAchievementRetrieve = null;

	protected static Achievement instance = null;
	public static Achievement Instance
	{
   	 	get
		{
   		 	return instance;
		}
	}

	// Use this for initialization
	void Start () {
		// Only the first Achievement to start becomes the shared instance; later ones leave it
		// unchanged.
		if(instance == null)
		{
			instance = this;
        }
		
		cancelAchievement.SetValueChangedDelegate( DestroyObj );

		int achievementRetrieve = 0;
		foreach( GameObject eachObject in listItem.sceneItems )
		{
			// An empty save dictionary counts nothing, so with 10 items the label reads 0/10; 3
			// unlocked gives 3/10.
			if( SaveStructure.achievement.Count > 0 && SaveStructure.achievement[ eachObject.name ] == 1 )
			{
				achievementRetrieve++;
			}
		}
		totalAchievementRetrieve.Text = achievementRetrieve+"/"+listItem.sceneItems.Length;

		foreach( GameObject eachObject in listItem.sceneItems )
		{
			foreach( SpriteRoot eachItem in eachObject.GetComponent<UIListItem>().layers )
			{
				// Layers without a text label are skipped for both translation and progress.
				if( eachItem.GetComponent<UIButton>().spriteText == null )
				{
					continue;
				}
				// The label's current text serves as the lookup key and is replaced by the
				// translation.
				eachItem.GetComponent<UIButton>().spriteText.Text = TextManager.GetText( eachItem.GetComponent<UIButton>().spriteText.text, false );

				if( SaveStructure.achievement.Count > 0 && SaveStructure.achievement[ eachObject.name ] == 0 )
				{
					// The first number in the translated text is taken as the target, e.g.
					// "Collect 50 stars" with a saved count of 12 gets a new line "(12/50)"; text
					// without digits is left as is.
					Match counter = Regex.Match(eachItem.GetComponent<UIButton>().spriteText.Text, @"(\d+)");
					if( counter.Success )
					{
						SpriteText description = eachItem.GetComponent<UIButton>().spriteText;
						description.Text = description.Text + System.Environment.NewLine+"("+ SaveStructure.achievementCount[ eachObject.name ] +"/"+int.Parse(counter.Groups[1].Value)+")";
					}
				}
            }
        }
    }
	
	void OnSpawned()
	{
		// Input stays locked until WaitAWhile finishes.
		UIManager.instance.LockInput();

		foreach( GameObject eachObject in listItem.sceneItems )
		{
			if( SaveStructure.achievement.Count > 0 )
			{
				if( SaveStructure.achievement[ eachObject.name ] == 1 )
				{
					foreach( SpriteRoot eachItem in eachObject.GetComponent<UIListItem>().layers )
					{
						if( eachItem.GetComponent<UIButton>().spriteText != null )
						{
							// Unlocked: text layers whose button name contains 1 or 3 are shown
							// and others hidden by zero alpha; textless buttons show only when
							// named Active.
							if( eachItem.GetComponent<UIButton>().name.Contains("1") || eachItem.GetComponent<UIButton>().name.Contains("3") )
							{
								eachItem.GetComponent<UIButton>().spriteText.SetColor( new Color(1f,1f,1f,1f) );
							}
							else
							{
								eachItem.GetComponent<UIButton>().spriteText.SetColor( new Color(1f,1f,1f,0f) );
							}
						}
						else
						{
							eachItem.GetComponent<UIButton>().SetColor( eachItem.GetComponent<UIButton>().name.Contains("Active") ? new Color(1f,1f,1f,1f) : new Color(1f,1f,1f,0f) );
						}
					}
				}
				else
				{
					foreach( SpriteRoot eachItem in eachObject.GetComponent<UIListItem>().layers )
					{
						if( eachItem.GetComponent<UIButton>().spriteText != null )
						{
							// Locked items get the opposite visibility, and here every layer's
							// button colour is set, not only textless ones.
							if( eachItem.GetComponent<UIButton>().name.Contains("1") || eachItem.GetComponent<UIButton>().name.Contains("3") )
							{
								eachItem.GetComponent<UIButton>().spriteText.SetColor( new Color(1f,1f,1f,0f) );
							}
							else
							{
								eachItem.GetComponent<UIButton>().spriteText.SetColor( new Color(1f,1f,1f,1f) );
							}
						}
						eachItem.GetComponent<UIButton>().SetColor( eachItem.GetComponent<UIButton>().name.Contains("Active") ? new Color(1f,1f,1f,0f) : new Color(1f,1f,1f,1f) );
					}
				}
			}
		}

		// Resets the list slider to 0 both as its default and its current value.
		listItem.slider.defaultValue = 0f;
		listItem.slider.Value = 0f;

		StartCoroutine( WaitAWhile() );
	}

	IEnumerator WaitAWhile()
	{
		yield return new WaitForSeconds(0.2f);

		// After the 0.2 s delay the panel is placed at z -50 before being brought in.
		gameObject.transform.localPosition = new Vector3(0f,0f,-50f);

		SettingStructure.BringInObjectWithoutFadeIn( gameObject );
		foreach( GameObject eachItem in listItem.sceneItems )
		{
			eachItem.GetComponent<UIListItem>().ignoreClipping = false;
		}

		UIManager.instance.UnlockInput();

		// Arms the Escape handling in Update.
		sequence = 0;
	}

	void DestroyObj( IUIObject obj )
	{
		SettingStructure.DismissObject( gameObject );
		// Stops Update from dismissing again on later Escape presses.
		sequence = 100;
	}

	void DestroyObj()
	{
		DestroyObj( cancelAchievement );
	}

	// Update is called once per frame
	public void Update () {
		switch( sequence )
		{
			case 0:
				// Escape is ignored while the UI manager blocks input.
				if( Input.GetKeyUp( KeyCode.Escape ) && !UIManager.instance.blockInput )
				{
					DestroyObj();
				}
				break;
			case 100:
				break;
		}
	}
}
