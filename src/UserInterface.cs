using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;

/// <summary>
/// The level's interface: the five resource counters (the FoodValue … ManaValue text fields), the
/// day and night schedule, the pause button, tutorials, objectives, achievements earned in play,
/// and the fade to black that leaves the scene.
/// </summary>
public class UserInterface : MonoBehaviour
{
	public UITextField dayAndNight;
	public UIButton menuPauseBtn;
	public UIPanel taskBarPanel;
	public GameObject[] bgPatchedMorning;
	public GameObject[] bgPatchedNight;
	public Transform spawnEffectMagnet;
	public Transform spawnEffectMultiplier;
	public Transform spawnAchievement;
	public exSprite blackTexture;
	public Transform spawnNotification;
	public Transform spawnPauseGame;
	public Transform spawnTutoGame;
	public GameObject tutorialPopup, tutorialArrow, tutorialHighlight, tutorialMask;
	public UIButton clickToStart;

	[HideInInspector]
	public int idxTuto = 0;
	/// <summary>
	/// 0 while the level runs; any other value holds the timer and the clicks.
	/// </summary>
	[HideInInspector]
	public int sequence = 100;
	[HideInInspector]
	public bool isWin = false;
	/// <summary>
	/// 0 watches for the pause, 100 while paused or leaving.
	/// </summary>
	[HideInInspector]
	public int checkPauseSequence = 0;
	protected bool tutorialAsked = false;

	protected static UserInterface instance = null;
	public static UserInterface Instance
	{
		get { return instance; }
	}

	protected static string[] counters = { "Food", "Wood", "Gold", "Stone", "Mana" };
	protected static string[] gatherKeys = { "2_Food_Store", "3_Wood_Devotee", "5_Gold_Rush", "4_Stone_Collector", "6_Magic_Gatherer" };

	public void Awake()
	{
		instance = this;
	}

	public void Start()
	{
		if (clickToStart != null)
		{
			clickToStart.SetValueChangedDelegate(delegate(IUIObject obj) { StartLevel(); });
			clickToStart.Hide(true);
		}
	}

	/// <summary>
	/// While "click to start" shows (sequence 50), the next click starts the level.
	/// </summary>
	public void LateUpdate()
	{
		if (sequence == 50 && Input.GetMouseButtonDown(0))
		{
			StartLevel();
		}
	}

	#region RESOURCES
	/// <summary>
	/// The value of a counter: "Food", "Wood", "Gold", "Stone" or "Mana".
	/// </summary>
	public int GetResource(string counter)
	{
		UITextField field = CounterField(counter);
		int value;
		if (field == null || !int.TryParse(field.Text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
		{
			return 0;
		}
		return value;
	}

	/// <summary>
	/// Adds the amount to the counter that the item's name points at; with animate an icon flies
	/// from the item to the counter.
	/// </summary>
	public void AddResource(string itemName, int amount, Vector3 fromPosition, bool animate)
	{
		string counter = CounterOf(itemName);
		if (counter == null || amount == 0)
		{
			return;
		}
		ChangeResource(counter, amount);
		if (animate)
		{
			FlyIcon(counter, fromPosition);
		}
		if (amount > 0)
		{
			int i = System.Array.IndexOf(counters, counter);
			AddAndCheckAchievement(gatherKeys[i], "TROPHY_" + gatherKeys[i].Substring(2).ToUpper() + "_INFO");
		}
	}

	/// <summary>
	/// Where an icon flying from a world position starts (the leveling camera's view).
	/// </summary>
	public Vector3 ScreenOf(Vector3 position)
	{
		GameObject cam = GameObject.FindGameObjectWithTag("Leveling Camera");
		return (cam != null) ? cam.transform.InverseTransformDirection(position) * 2 : position;
	}

	/// <summary>
	/// Takes the item's needs from the counters when it is queued.
	/// </summary>
	public void PayItem(BlockBehaviour block)
	{
		int[] needs = Needs(block);
		for (int i = 0; i < counters.Length; i++)
		{
			ChangeResource(counters[i], -needs[i]);
		}
	}

	/// <summary>
	/// Gives back the needs of an item taken out of the queue.
	/// </summary>
	public void RestoreItem(BlockBehaviour block, Vector3 position)
	{
		if (block == null)
		{
			return;
		}
		int[] needs = Needs(block);
		for (int i = 0; i < counters.Length; i++)
		{
			if (needs[i] != 0)
			{
				ChangeResource(counters[i], needs[i]);
				FlyIcon(counters[i], position);
			}
		}
	}

	protected int[] Needs(BlockBehaviour block)
	{
		return new int[] { block.foodNeeded, block.woodNeeded, block.goldNeeded, block.stoneNeeded, block.manaNeeded };
	}

	public string CounterOf(string itemName)
	{
		string lowerName = itemName.ToLower();
		if (lowerName.Contains("mana")) return "Mana";
		if (lowerName.Contains("gold")) return "Gold";
		if (lowerName.Contains("stone") || lowerName.Contains("rock")) return "Stone";
		if (lowerName.Contains("wood") || lowerName.Contains("tree")) return "Wood";
		if (lowerName.Contains("food") || lowerName.Contains("bush") || lowerName.Contains("berry") || lowerName.Contains("farm") || lowerName.Contains("fish")) return "Food";
		return null;
	}

	protected UITextField CounterField(string counter)
	{
		GameObject go = GameObject.Find(counter + "Value");
		return (go != null) ? go.GetComponent<UITextField>() : null;
	}

	protected void ChangeResource(string counter, int amount)
	{
		UITextField field = CounterField(counter);
		if (field != null)
		{
			field.Text = (GetResource(counter) + amount).ToString(CultureInfo.InvariantCulture);
		}
	}

	/// <summary>
	/// An icon flies on a curve from the position to the counter, and goes when it arrives.
	/// </summary>
	protected void FlyIcon(string counter, Vector3 fromPosition)
	{
		UITextField field = CounterField(counter);
		if (field == null)
		{
			return;
		}
		GameObject icon = new GameObject("Icon" + counter);
		icon.transform.parent = field.transform.parent;
		icon.transform.localPosition = new Vector3(fromPosition.x, fromPosition.y, field.transform.localPosition.z);
		Bezier bezier = icon.AddComponent<Bezier>();
		bezier.startPointX = fromPosition.x;
		bezier.startPointY = fromPosition.y;
		bezier.endPointX = field.transform.localPosition.x;
		bezier.endPointY = field.transform.localPosition.y;
		bezier.controlPointX = (bezier.startPointX + bezier.endPointX) / 2;
		bezier.controlPointY = Mathf.Max(bezier.startPointY, bezier.endPointY) + 200;
		bezier.moveBezier = true;
	}
	#endregion

	#region OBJECTIVES AND TUTORIAL
	/// <summary>
	/// Shows the level's objectives in the Notification popup; its OK goes on to "click to start".
	/// </summary>
	public IEnumerator ShowObjective(int level)
	{
		sequence = 100;
		yield return new WaitForSeconds(0.5f);
		Transform popup = (spawnNotification != null) ? PathologicalGames.PoolManager.Pools["PoolObject"].Spawn(spawnNotification) : null;
		if (popup == null)
		{
			ShowClickToStart();
			yield break;
		}
		string text = string.Empty;
		foreach (BlockBehaviour item in ObjectiveItems())
		{
			if (item.setObjective > 0)
			{
				text += ((text.Length > 0) ? "\n" : "") + TextManager.GetText(Regex.Replace(item.name, @"\d+$", ""), false);
			}
		}
		foreach (SpriteText label in popup.GetComponentsInChildren<SpriteText>())
		{
			if (label.GetComponent<UIButton>() == null)
			{
				label.Text = text;
				break;
			}
		}
	}

	/// <summary>
	/// Shows "click to start"; the next click lets the level run.
	/// </summary>
	public void ShowClickToStart()
	{
		if (clickToStart != null)
		{
			clickToStart.Hide(false);
		}
		StartCoroutine(ArmClickToStart());
	}

	// From the next frame, so that the click on OK does not start the level too.
	private IEnumerator ArmClickToStart()
	{
		yield return null;
		sequence = 50;
	}

	public void StartLevel()
	{
		if (sequence != 50)
		{
			return;
		}
		sequence = 0;
		if (clickToStart != null)
		{
			clickToStart.Hide(true);
		}
	}

	protected BlockBehaviour[] ObjectiveItems()
	{
		LevelEditor editor = LevelEditor.Instance;
		List<BlockBehaviour> items = new List<BlockBehaviour>(editor.buildingParent.GetComponentsInChildren<BlockBehaviour>());
		items.AddRange(editor.resourcesParent.GetComponentsInChildren<BlockBehaviour>());
		items.Sort(delegate(BlockBehaviour a, BlockBehaviour b) { return a.setObjective.CompareTo(b.setObjective); });
		return items.ToArray();
	}

	/// <summary>
	/// True when every objective item is done: a building at its maxUpgrade, a resource used up.
	/// </summary>
	private static bool ObjectivesDone(BlockBehaviour[] items)
	{
		foreach (BlockBehaviour item in items)
		{
			if (item == null || item.setObjective <= 0 || item.name.Contains("BigGold0"))
			{
				continue;
			}
			BuildingDummy building = item.GetComponent<BuildingDummy>();
			if (building == null || building.upgradedLevel < item.maxUpgrade)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// After a finished job: the level is won when the objectives are done (checked a frame later,
	/// when the used-up items are gone).
	/// </summary>
	public void CheckObjectives()
	{
		if (!isWin)
		{
			StartCoroutine(CheckWin());
		}
	}

	private IEnumerator CheckWin()
	{
		yield return null;
		if (!isWin && sequence == 0 && ObjectivesDone(ObjectiveItems()))
		{
			Win();
		}
	}

	/// <summary>
	/// The medal of a won level: the timer's score; game level 0 has no timer medals (Gold).
	/// </summary>
	private static LevelStatus MedalOf(string score, int gameLevel)
	{
		if (gameLevel == 0 || score == "Gold")
		{
			return LevelStatus.Gold;
		}
		return (score == "Silver") ? LevelStatus.Silver : LevelStatus.Bronze;
	}

	protected void Win()
	{
		isWin = true;
		sequence = 300;
		TimerBehave.Instance.sequence = 300;
		int level = GlobalDefines.Instance.NowLevel;
		LevelEditor.Instance.WinGotoObject(level);
		LevelEditor.Instance.WinAnimation();
		LevelStatus medal = MedalOf(TimerBehave.Instance.score, SaveStructure.gameLevel);
		Debug.Log("level " + level + " won: " + medal);
		string[] keys = { "7_Bronze_Medal", "8_Silver_Medal", "9_Hero" };
		string[] texts = { "TROPHY_BRONZE_MEDAL_INFO", "TROPHY_SILVER_MEDAL_INFO", "TROPHY_HERO_INFO" };
		AddAndCheckAchievement(keys[medal - LevelStatus.Bronze], texts[medal - LevelStatus.Bronze]);
		bool untouched = LevelEditor.Instance.goblin.Count > 0;
		foreach (CharacterBehavior goblin in LevelEditor.Instance.goblin)
		{
			if (goblin.GetComponent<EnemySpawnBehave>().hasHeld) untouched = false;
		}
		if (untouched)
		{
			AddAndCheckAchievement("20_Untouchable", "TROPHY_UNTOUCHABLE_INFO");
		}
		if (GlobalDefines.Instance.GameStatus != GameStatus.Editor)
		{
			SaveProgress(level, medal);
			CountAllLevels();
			StartCoroutine(LeaveAfterWin());
		}
	}

	/// <summary>
	/// Every level with a medal counts for The Champion, every one with gold for You Are Legendary.
	/// </summary>
	void CountAllLevels()
	{
		LevelStatus least = LevelStatus.Gold;
		foreach (LevelStatus status in SaveStructure.levelStatuses)
		{
			if (status < least) least = status;
		}
		if (least >= LevelStatus.Bronze)
		{
			AddAndCheckAchievement("10_The_Champion", "TROPHY_THE_CHAMPION_INFO");
		}
		if (least == LevelStatus.Gold)
		{
			AddAndCheckAchievement("11_You_Are_Legendary", "TROPHY_YOU_ARE_LEGENDARY_INFO");
		}
	}

	private IEnumerator LeaveAfterWin()
	{
		yield return new WaitForSeconds(3.0f);
		FadeInBlackTexture();
	}

	/// <summary>
	/// Keeps the better medal of the level and opens the next one (45 at most).
	/// </summary>
	private static void SaveProgress(int level, LevelStatus medal)
	{
		if (medal > SaveStructure.levelStatuses[level - 1])
		{
			SaveStructure.levelStatuses[level - 1] = medal;
		}
		int next = System.Math.Min(level + 1, 45);
		SaveStructure.openedLevel = System.Math.Max(SaveStructure.openedLevel, next);
		SaveStructure.levelNow = next;
		if (GlobalDefines.Instance.GameStatus == GameStatus.Demo && level == 7)
		{
			GlobalDefines.Instance.ShowEndOfDemo = true;
		}
		if (ProfileStructure.numLastId >= 0 && ProfileStructure.numLastId < ProfileStructure.playerName.Count)
		{
			SaveStructure.Save();
		}
	}

	/// <summary>
	/// Shows a tutorial step: its popup, arrow and highlight at the given places, and the mask.
	/// </summary>
	public void ShowTutorial(int step, Vector3 popupPos, Vector3 arrowPos, Vector3 highlightPos, Vector3 maskSize)
	{
		idxTuto = step;
		if (tutorialPopup == null)
		{
			return;
		}
		tutorialPopup.transform.localPosition = popupPos;
		tutorialArrow.transform.localPosition = arrowPos;
		tutorialHighlight.transform.localPosition = highlightPos;
		tutorialMask.transform.localScale = new Vector3(maskSize.x, maskSize.y, 1f);
		tutorialPopup.SetActive(true);
		tutorialPopup.GetComponentInChildren<SpriteText>().Text = TextManager.GetText("TUTORIAL_" + GlobalDefines.Instance.NowLevel + "_" + step, false);
		tutorialArrow.SetActive(true);
		// A zero place means the step highlights nothing.
		tutorialHighlight.SetActive(highlightPos != Vector3.zero);
		tutorialMask.SetActive(true);
		// The level's timer waits while a step shows.
		TimeHourGlassKeeper.timescale = 0f;
	}

	/// <summary>
	/// The popup's Next and Skip: the step closes and LevelEditor goes on (or stops on Skip).
	/// </summary>
	public void TutorialClicked(IUIObject obj)
	{
		tutorialPopup.SetActive(false);
		tutorialArrow.SetActive(false);
		tutorialHighlight.SetActive(false);
		tutorialMask.SetActive(false);
		TimeHourGlassKeeper.timescale = Time.timeScale;
		LevelEditor.Instance.CallNextTutorial(obj.gameObject);
	}

	/// <summary>
	/// Levels 1 to 3 ask for their tutorial when play starts, unless it is skipped now or the
	/// player's saved choice skips it.
	/// </summary>
	protected void AskTutorial()
	{
		int level = GlobalDefines.Instance.NowLevel;
		if (level >= 1 && level <= 3 && !GlobalDefines.Instance.SkipTutorial && !SaveStructure.skipTutorial && spawnTutoGame != null)
		{
			Transform tutoGame = PathologicalGames.PoolManager.Pools["PoolObject"].Spawn(spawnTutoGame);
			tutoGame.name = "TutoGame";
		}
	}
	#endregion

	#region PAUSE
	/// <summary>
	/// Escape (or the pause button) while play watches for it opens the pause menu; the tutorial
	/// question comes once when play starts.
	/// </summary>
	public void Update()
	{
		if (checkPauseSequence == 0 && Input.GetKeyUp(KeyCode.Escape) && !UIManager.instance.blockInput)
		{
			ShowPause();
		}
		if (sequence == 0 && !tutorialAsked)
		{
			tutorialAsked = true;
			AskTutorial();
		}
	}

	public void PausePressed(IUIObject obj)
	{
		if (checkPauseSequence == 0)
		{
			ShowPause();
		}
	}

	protected void ShowPause()
	{
		checkPauseSequence = 100;
		// Options opened from the pause menu go back to it.
		GlobalDefines.Instance.OptionMode = OptionMode.Game;
		StartCoroutine(SpawnPause());
	}

	// At the frame's end: a pause menu back from the pool must not take the same Escape.
	private IEnumerator SpawnPause()
	{
		yield return new WaitForEndOfFrame();
		Transform pauseGame = PathologicalGames.PoolManager.Pools["PoolObject"].Spawn(spawnPauseGame);
		pauseGame.name = "PauseGame";
		pauseGame.localPosition = new Vector3(0f, 0f, -40f);
	}
	#endregion

	#region ACHIEVEMENT
	/// <summary>
	/// Counts one more towards the achievement; it is earned when the count reaches the first
	/// number in its text (1 when the text has none).
	/// </summary>
	public void AddAndCheckAchievement(string key, string textKey)
	{
		int count;
		SaveStructure.achievementCount.TryGetValue(key, out count);
		count++;
		SaveStructure.achievementCount[key] = count;

		string text = TextManager.GetText(textKey, false);
		Match number = Regex.Match(text, @"(\d+)");
		int target = number.Success ? int.Parse(number.Groups[1].Value, CultureInfo.InvariantCulture) : 1;

		int earned;
		SaveStructure.achievement.TryGetValue(key, out earned);
		if (count >= target && earned == 0)
		{
			SaveStructure.achievement[key] = 1;
			ShowAchievement(text);
		}

		if (ProfileStructure.numLastId >= 0 && ProfileStructure.numLastId < ProfileStructure.playerName.Count)
		{
			SaveStructure.Save();
		}
	}

	protected void ShowAchievement(string text)
	{
		if (spawnAchievement == null)
		{
			return;
		}
		Transform popup = PathologicalGames.PoolManager.Pools["PoolObject"].Spawn(spawnAchievement);
		if (popup != null)
		{
			SpriteText label = popup.GetComponentInChildren<SpriteText>();
			if (label != null)
			{
				label.Text = text;
			}
			// A notice over the play, not a popup: it shows and goes without the fades that block
			// input.
			SettingStructure.BringInObjectWithoutFadeIn(popup.gameObject);
			StartCoroutine(DismissAchievement(popup.gameObject));
		}
	}

	private IEnumerator DismissAchievement(GameObject popup)
	{
		yield return new WaitForSeconds(3.0f);
		SettingStructure.DismissObjectWithoutFadeOut(popup);
	}
	#endregion

	#region LEAVING
	/// <summary>
	/// Back to the world map.
	/// </summary>
	public void FadeInBlackTexture()
	{
		LeaveTo("WorldMap");
	}

	/// <summary>
	/// To the level scene (again), or to the main menu.
	/// </summary>
	public void FadeInBlackTexture(bool toLevel, bool toMainMenu)
	{
		if (toLevel)
		{
			LeaveTo("LevelEditor");
		}
		else if (toMainMenu)
		{
			LeaveTo("MainMenu");
		}
		else
		{
			LeaveTo("WorldMap");
		}
	}

	/// <summary>
	/// The screen fades to black, then the Loading scene goes on to the scene named.
	/// </summary>
	protected void LeaveTo(string levelToLoad)
	{
		checkPauseSequence = 100;
		// Leaving from the pause menu: time runs again, or the fade would not.
		Time.timeScale = 1.0f;
		GlobalDefines.Instance.LevelToLoad = levelToLoad;
		GlobalDefines.Instance.IdxImageLoading = Random.Range(1, 11);

		if (blackTexture == null)
		{
			LoadLoading(null);
			return;
		}
		blackTexture.gameObject.SetActive(true);
		// The black overlay takes the clicks while it fades in.
		if (blackTexture.GetComponent<BoxCollider>() != null)
		{
			blackTexture.GetComponent<BoxCollider>().enabled = true;
		}
		FadeSpriteEx2d.Do(blackTexture, Ex2dAnimation.ANIM_MODE.To, new Color(1, 1, 1, 1), Ex2dAnimation.linear, 0.5f, 0.0f, null, LoadLoading);
	}

	void LoadLoading(Ex2dAnimation anim)
	{
		Application.LoadLevel("Loading");
	}
	#endregion
}
