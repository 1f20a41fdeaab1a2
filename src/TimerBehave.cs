/// <summary>
/// Runs the level's countdown bar and the gold, silver and bronze thresholds shown against it, in
/// both the level editor and play. LoadData and the editor text field and sliders copy the time
/// limit and threshold fractions to and from EditorStructure. EditorOrPlayMode picks the LateUpdate
/// state: 0 keeps the bar still for editing, and 100 drains it each frame. While draining, the bar
/// lowers the star rank and steps the day-and-night time through the '+'-separated entries of
/// UserInterface.Instance.dayAndNight. The freeze overlay and a timed slow-motion achievement
/// coroutine are driven from outside through public methods.
/// </summary>
public class TimerBehave : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// Set only in Start, so Instance is null during every Awake, including this object's own.
	/// </summary>
	protected static TimerBehave instance = null;
	public static TimerBehave Instance
	{
		get	{ return instance; }
	}

	public PackedSprite effectChangeStar;
	public UISlider silverLimit;
	public UISlider goldLimit;
	public UIProgressBar timer;
	public UIProgressBar[] allTimer;
	public UITextField timeLimit;
	public SpriteText silverTxt;
	public SpriteText goldTxt;
	public exSprite scoreStar;
	public PackedSprite bgFreeze;
	public string score;

	[UnityEngine.HideInInspector] public bool isTriggerSlowMoAchivement = false;
	[UnityEngine.HideInInspector] public int sequence = 0;
	/// <summary>
	/// Index of the next '+'-separated day-and-night entry to compare against. It starts at 1 and
	/// only grows.
	/// </summary>
	[UnityEngine.HideInInspector] public int idxPointerTime = 1;

	protected float calcTimerValue;
	protected float valueCheckToChangeDay;
	/// <summary>
	/// Level numbers whose bar is taken from allTimer by name instead of using allTimer[0].
	/// </summary>
	protected string listChangeTimer = "3,4,5,6,7,8,9,10,11,12,13,14,15,16,17,18,19,20,31,32,33,34,35,37,38,39,40,43,44,45";
	/// <summary>
	/// Seconds the slow-motion coroutine waits before granting the achievement.
	/// </summary>
	protected int limitSlowMoAchivement = 720;


	public void Awake ()
	{
		SwitchTimerBar();
	}

	public void Start()
	{
		instance = this;
	}

	public void LoadData()
	{
		timeLimit.Text = EditorStructure.timerLeft.ToString(System.Globalization.CultureInfo.InvariantCulture);
		silverLimit.defaultValue = EditorStructure.silverTimer;
		silverLimit.Value = EditorStructure.silverTimer;
		goldLimit.defaultValue = EditorStructure.goldTimer;
		goldLimit.Value = EditorStructure.goldTimer;
		
		// Threshold labels are whole numbers of time. For example, a limit of 120 and a slider
		// value of 0.75 gives 90.
		silverTxt.Text = ((int)(int.Parse(timeLimit.Text) * silverLimit.Value)).ToString(System.Globalization.CultureInfo.InvariantCulture);
		goldTxt.Text = ((int)(int.Parse(timeLimit.Text) * goldLimit.Value)).ToString(System.Globalization.CultureInfo.InvariantCulture);
		
		SwitchTimerBar();
	}

	public void FreezeTimer(bool isFreeze)
	{
		AudioMaxi.PlaySFX("freeze_timer");
		
		if(isFreeze)
		{
			bgFreeze.Hide(false);
			// Fades the overlay in over one second. The completion callback then pins it shown at
			// full alpha.
			FadeSprite.Do( bgFreeze, EZAnimation.ANIM_MODE.FromTo, new UnityEngine.Color(1.0f,1.0f,1.0f, 0.0f), new UnityEngine.Color(1.0f,1.0f,1.0f, 1.0f),
						   EZAnimation.linear, 1.0f, 0.0f, null, new EZAnimation.CompletionDelegate(ShowBGFreeze));
		}//isFreeze
		else
		{
			// Fades the overlay out over one second, then hides it.
			FadeSprite.Do( bgFreeze, EZAnimation.ANIM_MODE.FromTo, new UnityEngine.Color(1.0f,1.0f,1.0f, 1.0f), new UnityEngine.Color(1.0f,1.0f,1.0f, 0.0f),
						   EZAnimation.linear, 1.0f, 0.0f, null, new EZAnimation.CompletionDelegate(HideBGFreeze));
		}//else
	}

	void ShowBGFreeze(EZAnimation anim)
	{
		bgFreeze.Hide(false);
		bgFreeze.SetColor(new UnityEngine.Color(1.0f,1.0f,1.0f, 1.0f));
	}

	void HideBGFreeze(EZAnimation anim)
	{
		bgFreeze.Hide(true);
	}

	public void SwitchTimerBar()
	{
		foreach(UIProgressBar t in allTimer)
		{ t.Hide(true); }//foreach

		// A listed level uses the bar whose name, from its sixth character on, equals the level
		// number. If no bar matches, timer keeps its previous bar.
		if(Module.CheckItem(GlobalDefines.Instance.NowLevel.ToString(System.Globalization.CultureInfo.InvariantCulture), listChangeTimer) != -1)
		{
			foreach(UIProgressBar t in allTimer)
			{
				if(t.name.Substring(5) == GlobalDefines.Instance.NowLevel.ToString(System.Globalization.CultureInfo.InvariantCulture))
				{
					timer = t;
					break;
				}//if
			}//foreach
		}//if
		else
		{ timer = allTimer[0]; }//else
		
		timer.Hide(false);
		timer.Value = 1.0f;
		// Editing the limit field re-runs SetTimeLimit, which updates both threshold labels.
		timeLimit.SetCommitDelegate(new EZKeyboardCommitDelegate(SetTimeLimit));
	}

	public void CountSlowMoAchievement()
	{
		isTriggerSlowMoAchivement = false;
		// Started by name so that StopCountSlowMoAchievement can cancel it by the same name.
		StartCoroutine("BeginCountSlowMoAchievement");
	}

	public void StopCountSlowMoAchievement()
	{
		StopCoroutine("BeginCountSlowMoAchievement");
	}

	System.Collections.IEnumerator BeginCountSlowMoAchievement()
	{
		yield return new UnityEngine.WaitForSeconds(limitSlowMoAchivement);
		
		isTriggerSlowMoAchivement = true;
		UserInterface.Instance.AddAndCheckAchievement("33_SlowMo", "TROPHY_SLOWMO_INFO");
	}

	void SetTimeLimit(IKeyFocusable ctrl)
	{
		// A limit that is not a whole number gives way to the one kept.
		int limit;
		if (!int.TryParse(timeLimit.Text, out limit))
			timeLimit.Text = EditorStructure.timerLeft.ToString(System.Globalization.CultureInfo.InvariantCulture);
		// Both setters parse timeLimit.Text again, so the text must be an integer by this point.
		SetSilverTime();
		SetGoldTime();
	}

	public void SetSilverTime()
	{
		EditorStructure.timerLeft = int.Parse(timeLimit.Text);
		silverTxt.Text = ((int)(int.Parse(timeLimit.Text) * silverLimit.Value)).ToString(System.Globalization.CultureInfo.InvariantCulture);
		EditorStructure.silverTimer = silverLimit.Value;
	}
		
	public void SetGoldTime()
	{
		EditorStructure.timerLeft = int.Parse(timeLimit.Text);
		goldTxt.Text = ((int)(int.Parse(timeLimit.Text) * goldLimit.Value)).ToString(System.Globalization.CultureInfo.InvariantCulture);
		EditorStructure.goldTimer = goldLimit.Value;
	}

	public void EditorOrPlayMode()
	{
		// Takes the entry at idxPointerTime from the '+'-separated day text, drops its first
		// character and parses the rest. This is the remaining time at which the next day change
		// happens.
		valueCheckToChangeDay = float.Parse(Module.GetItemPos(UserInterface.Instance.dayAndNight.Text, idxPointerTime, "+").Substring(1));
		
		if(GlobalDefines.Instance.GameStatus != GameStatus.Editor)
		{
			timeLimit.Hide(true);
			silverTxt.Hide(true);
			goldTxt.Hide(true);
			// Outside the editor, gold is always locked, but silver stays usable while LevelEditor
			// is in editor mode.
			goldLimit.controlIsEnabled = false;

			if(!LevelEditor.Instance.isEditorMode) { silverLimit.controlIsEnabled = false; }
			if(SaveStructure.gameLevel == 0)
			{
				silverLimit.Hide(true);
				goldLimit.Hide(true);
			}//if
			
			timer.Value = 1.0f;
			sequence = 100;	// timer behavior
		}//if
		else
		{
			timeLimit.Hide(false);
			silverTxt.Hide(false);
			goldTxt.Hide(false);
			timer.Hide(false);
			silverLimit.Hide(false);
			goldLimit.Hide(false);
			goldLimit.GetComponentInChildren<UnityEngine.BoxCollider>().enabled = true;
			goldLimit.controlIsEnabled = true;
			
			sequence = 0;	// no timer behavior
			timer.Value = 1.0f;
		}//else

		// Every mode switch restarts the rank at gold and shows the Timer/sign_gold texture.
		score = "Gold";
		scoreStar.renderer.material.mainTexture = UnityEngine.Resources.Load("Timer/sign_" + score.ToLower()) as UnityEngine.Texture;
	}
	
	void FadeOutEffectChangeStar(SpriteBase sprite)
	{
		FadeSprite.Do( effectChangeStar, EZAnimation.ANIM_MODE.To, new UnityEngine.Color(1.0f,1.0f,1.0f, 0.0f),
					   EZAnimation.linear, 1.0f, 0.0f, null, null);
	}

	public void LateUpdate ()
	{
		switch(sequence)
		{
			case 0:
				// no timer behavior
				break;
				
			case 100:
				// timer behavior
				if(UserInterface.Instance.sequence == 0)
				{
					// Level 1 still runs the rest of this frame. From the next frame, state 300
					// matches no case, so the bar stops.
					if(GlobalDefines.Instance.NowLevel == 1) { sequence = 300; }

					if(SaveStructure.gameLevel != 0)
					{
						// Both checks run in order, so a bar already below both sliders drops from
						// gold to bronze in one frame.
						if(timer.Value < goldLimit.Value && score == "Gold")
						{
							AudioMaxi.PlaySFX("timer");
							score = "Silver";
							scoreStar.renderer.material.mainTexture = UnityEngine.Resources.Load("Timer/sign_" + score.ToLower()) as UnityEngine.Texture;
							effectChangeStar.SetColor(new UnityEngine.Color(1.0f,1.0f,1.0f, 1.0f));
							// When the star animation ends, the effect fades to transparent over
							// one second.
							effectChangeStar.SetAnimCompleteDelegate(new SpriteBase.AnimCompleteDelegate(FadeOutEffectChangeStar));
							effectChangeStar.PlayAnim(0);
						}//if
	
						if(timer.Value < silverLimit.Value && score == "Silver")
						{
							AudioMaxi.PlaySFX("timer");
							score = "Bronze";
							scoreStar.renderer.material.mainTexture = UnityEngine.Resources.Load("Timer/sign_" + score.ToLower()) as UnityEngine.Texture;
							effectChangeStar.SetColor(new UnityEngine.Color(1.0f,1.0f,1.0f, 1.0f));
							effectChangeStar.SetAnimCompleteDelegate(new SpriteBase.AnimCompleteDelegate(FadeOutEffectChangeStar));
							effectChangeStar.PlayAnim(0);
						}//if		
					}//if
					
					if(GlobalDefines.Instance.NowLevel > 2)
					{
						// Bar fraction times the limit gives the remaining time. For example, 0.5
						// × 120 = 60. When this falls below the current entry, the pointer
						// advances. The day time changes only while entries remain.
						if((timer.Value * int.Parse(timeLimit.Text)) < valueCheckToChangeDay)
						{
							idxPointerTime++;
							if(Module.GetItemCount(UserInterface.Instance.dayAndNight.Text, "+") >= idxPointerTime)
							{
								valueCheckToChangeDay = float.Parse(Module.GetItemPos(UserInterface.Instance.dayAndNight.Text, idxPointerTime, "+").Substring(1));
								LevelEditor.Instance.SetDayTime();
							}//if
						}//if			
					}//if
					
					// The drain per frame scales inversely with the limit. With a limit of 100,
					// the bar loses 0.09031792 / 10 of its length per unit of
					// TimeHourGlassKeeper.deltaTime.
					timer.Value -= ((0.09031792f/(int.Parse(timeLimit.Text)/10f)) * TimeHourGlassKeeper.deltaTime);

					if(timer.Value <= 0.0f)
					{
						// State 300 has no case, so the countdown ends here.
						sequence = 300;
					}//if				
				}//if		
				break;

			case 200:
				// not ready to use
				break;
		}//switch			
	}
}
