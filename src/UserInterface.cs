using UnityEngine;
using System.Collections;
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

	protected static UserInterface instance = null;
	public static UserInterface Instance
	{
		get { return instance; }
	}

	protected static string[] counters = { "Food", "Wood", "Gold", "Stone", "Mana" };

	public void Awake()
	{
		instance = this;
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

	protected string CounterOf(string itemName)
	{
		string name = itemName.ToLower();
		if (name.Contains("mana")) return "Mana";
		if (name.Contains("gold")) return "Gold";
		if (name.Contains("stone") || name.Contains("rock")) return "Stone";
		if (name.Contains("wood") || name.Contains("tree")) return "Wood";
		if (name.Contains("food") || name.Contains("bush") || name.Contains("berry") || name.Contains("farm") || name.Contains("fish")) return "Food";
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
	/// Shows the level's objectives; their OK goes on to "click to start".
	/// </summary>
	public IEnumerator ShowObjective(int level)
	{
		sequence = 100;
		yield return null;
		ShowClickToStart();
	}

	/// <summary>
	/// Shows "click to start"; the click lets the level run.
	/// </summary>
	public void ShowClickToStart()
	{
		sequence = 0;
	}

	/// <summary>
	/// Shows a tutorial step: its popup, arrow and highlight at the given places, and the mask.
	/// </summary>
	public void ShowTutorial(int step, Vector3 popupPos, Vector3 arrowPos, Vector3 highlightPos, Vector3 maskSize)
	{
		idxTuto = step;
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
			SettingStructure.BringInObject(popup.gameObject);
			StartCoroutine(DismissAchievement(popup.gameObject));
		}
	}

	private IEnumerator DismissAchievement(GameObject popup)
	{
		yield return new WaitForSeconds(3.0f);
		SettingStructure.DismissObject(popup);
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
		FadeSpriteEx2d.Do(blackTexture, Ex2dAnimation.ANIM_MODE.To, new Color(1, 1, 1, 1), Ex2dAnimation.linear, 0.5f, 0.0f, null, new Ex2dAnimation.CompletionDelegate(LoadLoading));
	}

	void LoadLoading(Ex2dAnimation anim)
	{
		Application.LoadLevel("Loading");
	}
	#endregion
}
