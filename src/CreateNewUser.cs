/*
 * Runs the new-profile dialog spawned from the profile picker. On spawn it pre-fills and focuses
 * the name field, and LateUpdate keeps the Create button in step with whether the text is blank.
 * Create or Enter checks the name against the existing profiles. An exact match spawns a notice.
 * Otherwise it appends the profile, resets the save data to a fresh game and saves both. Cancel or
 * Escape dismisses the dialog and sets the picker's sequence back to 0 so the picker reacts to
 * keys again.
 */
using UnityEngine;
using System.Globalization;
using PathologicalGames;

public class CreateNewUser : MonoBehaviour {
	public Transform spawnNameExisted;
	
	public UITextField txtField;
	public UIButton btnCreate;
	public UIButton btnCancel;
	
	/// <summary>
	/// At 0 Update closes the dialog on Escape. It becomes 100 when the dialog closes or the
	/// name-exists notice is spawned.
	/// </summary>
	[HideInInspector] public int sequence = 0;
	
	protected string userNameInput = string.Empty;

	protected static CreateNewUser instance = null;
	public static CreateNewUser Instance { get { return instance; } }
	
	// Use this for initialization
	void Start () {
		instance = this;
		
		txtField.SetCommitDelegate(MyCommitDelegate);
		btnCreate.SetValueChangedDelegate(CreatePlayer);
		btnCancel.SetValueChangedDelegate(CancelCreatePlayer);
		
		btnCreate.soundOnClick = SettingStructure.btnGlobal;
		btnCreate.soundOnOver = SettingStructure.btnGlobal;
		btnCancel.soundOnClick = SettingStructure.btnGlobal;
		btnCancel.soundOnOver = SettingStructure.btnGlobal;
	}
	
	void OnSpawned()
	{
		// The default name is the string plus the current profile count; with two profiles the
		// field reads Giselle2. InvariantCulture keeps the digits the same in any locale.
		txtField.Text = "Giselle" + ProfileStructure.playerName.Count.ToString(CultureInfo.InvariantCulture);
		UIManager.instance.FocusObject = txtField;
		txtField.spriteText.SetColor(new Color(145f/255f, 52f/255f, 0f, 1f));
		SettingStructure.BringInObjectWithoutFadeIn(this.gameObject);
		sequence = 0;
	}
	
	private void CancelCreatePlayer(IUIObject obj)
	{
		SettingStructure.DismissObject(this.gameObject);
		// Hands keyboard control back to the picker, which set its own sequence to 100 when it
		// spawned this dialog.
		ChangePlayer.Instance.sequence = 0;
	}
	
	private void CreatePlayer(IUIObject obj)
	{
		CheckPlayerExist();
	}
	
	private void CheckPlayerExist()
	{
		// The comparison is exact and case-sensitive against every stored name. On a match nothing
		// is added, and this dialog stops handling Escape while the notice shows.
		foreach(string key in ProfileStructure.playerName) {
			if(txtField.Text == key) {
				// The notice is placed at z -65 rather than the -60 used when the picker spawned
				// this dialog.
				PoolManager.Pools["PoolObject"].Spawn(spawnNameExisted, new Vector3(0f, 0f, -65f), Quaternion.identity);
				sequence = 100;
				return;
			}
		}
		AddUsername();
	}
	
	private void LateUpdate()
	{
		// A name made only of spaces counts as blank. Enabling also needs fewer profiles than
		// MaxPlayer; once enabled, only a blank name turns the button off here.
		if(txtField.Text == string.Empty || txtField.Text.Trim() == string.Empty)
		{
			if(btnCreate.controlIsEnabled) {
				btnCreate.controlIsEnabled = false;
			}
		}
		else
		{
			if(!btnCreate.controlIsEnabled && ProfileStructure.playerName.Count < GlobalDefines.Instance.MaxPlayer) {
				btnCreate.controlIsEnabled = true;
			}
		}
		
	}
	
	public void AddUsername()
	{
		userNameInput = txtField.Text;
		MainMenu.Instance.userNameText.Text = userNameInput;
		ProfileStructure.Load();
		// Takes the count after Load and before Add, which is the index the new name receives.
		// With three names it becomes 3, and the name lands at index 3.
		ProfileStructure.numLastId = ProfileStructure.playerName.Count;
		ProfileStructure.playerName.Add(userNameInput);
		ProfileStructure.Save();
		
		// From here the shared save data is reset to a new game: level counters at 0, every level
		// status Present, the opened level taken from NowLevel (just set to 0), and the tutorial
		// not skipped.
		UIManager.instance.FocusObject = null;
		GlobalDefines.Instance.NowLevel = 0;
		SaveStructure.gameLevel = 0;
		SaveStructure.levelNow = 0;
		for(int i=0; i<SaveStructure.levelStatuses.Length; i++) {
			SaveStructure.levelStatuses[i] = LevelStatus.Present;
		}
		SaveStructure.openedLevel = GlobalDefines.Instance.NowLevel;
		SaveStructure.skipTutorial = false;
		GlobalDefines.Instance.SkipTutorial = false;
		
		// Cleared first, then refilled with 33 keys at 0, so no entry from the previous profile
		// survives.
		SaveStructure.achievement.Clear();
		SaveStructure.achievement.Add("1_Building_Enthusiast", 0);
		SaveStructure.achievement.Add("2_Food_Store", 0);
		SaveStructure.achievement.Add("3_Wood_Devotee", 0);
		SaveStructure.achievement.Add("4_Stone_Collector", 0);
		SaveStructure.achievement.Add("5_Gold_Rush", 0);
		SaveStructure.achievement.Add("6_Magic_Gatherer", 0);
		SaveStructure.achievement.Add("7_Bronze_Medal", 0);
		SaveStructure.achievement.Add("8_Silver_Medal", 0);
		SaveStructure.achievement.Add("9_Hero", 0);
		SaveStructure.achievement.Add("10_The_Champion", 0);
		SaveStructure.achievement.Add("11_You_Are_Legendary", 0);
		SaveStructure.achievement.Add("12_Road_Maintenance", 0);
		SaveStructure.achievement.Add("13_No_Bumpy_Roads", 0);
		SaveStructure.achievement.Add("14_Peek_A_Boo", 0);
		SaveStructure.achievement.Add("15_Goblins_Everywhere", 0);
		SaveStructure.achievement.Add("16_Shoo_Shoo", 0);
		SaveStructure.achievement.Add("17_Witch_Hunter", 0);
		SaveStructure.achievement.Add("18_No_Mercy", 0);
		SaveStructure.achievement.Add("19_Builder", 0);
		SaveStructure.achievement.Add("20_Untouchable", 0);
		SaveStructure.achievement.Add("21_Oops", 0);
		SaveStructure.achievement.Add("22_Good_Doer", 0);
		SaveStructure.achievement.Add("23_SpeedRunner", 0);
		SaveStructure.achievement.Add("24_Hard_Worker", 0);
		SaveStructure.achievement.Add("25_Time_Freezer", 0);
		SaveStructure.achievement.Add("26_Freeze", 0);
		SaveStructure.achievement.Add("27_OverProduction", 0);
		SaveStructure.achievement.Add("28_Open_The_Portal", 0);
		SaveStructure.achievement.Add("29_Magneto", 0);
		SaveStructure.achievement.Add("30_Its_Already_Midnight", 0);
		SaveStructure.achievement.Add("31_The_Twins", 0);
		SaveStructure.achievement.Add("32_Golden_Touch", 0);
		SaveStructure.achievement.Add("33_SlowMo", 0);
		
		// Gets the same key set as achievement, each count starting at 0.
		SaveStructure.achievementCount.Clear();
		SaveStructure.achievementCount.Add("1_Building_Enthusiast", 0);
		SaveStructure.achievementCount.Add("2_Food_Store", 0);
		SaveStructure.achievementCount.Add("3_Wood_Devotee", 0);
		SaveStructure.achievementCount.Add("4_Stone_Collector", 0);
		SaveStructure.achievementCount.Add("5_Gold_Rush", 0);
		SaveStructure.achievementCount.Add("6_Magic_Gatherer", 0);
		SaveStructure.achievementCount.Add("7_Bronze_Medal", 0);
		SaveStructure.achievementCount.Add("8_Silver_Medal", 0);
		SaveStructure.achievementCount.Add("9_Hero", 0);
		SaveStructure.achievementCount.Add("10_The_Champion", 0);
		SaveStructure.achievementCount.Add("11_You_Are_Legendary", 0);
		SaveStructure.achievementCount.Add("12_Road_Maintenance", 0);
		SaveStructure.achievementCount.Add("13_No_Bumpy_Roads", 0);
		SaveStructure.achievementCount.Add("14_Peek_A_Boo", 0);
		SaveStructure.achievementCount.Add("15_Goblins_Everywhere", 0);
		SaveStructure.achievementCount.Add("16_Shoo_Shoo", 0);
		SaveStructure.achievementCount.Add("17_Witch_Hunter", 0);
		SaveStructure.achievementCount.Add("18_No_Mercy", 0);
		SaveStructure.achievementCount.Add("19_Builder", 0);
		SaveStructure.achievementCount.Add("20_Untouchable", 0);
		SaveStructure.achievementCount.Add("21_Oops", 0);
		SaveStructure.achievementCount.Add("22_Good_Doer", 0);
		SaveStructure.achievementCount.Add("23_SpeedRunner", 0);
		SaveStructure.achievementCount.Add("24_Hard_Worker", 0);
		SaveStructure.achievementCount.Add("25_Time_Freezer", 0);
		SaveStructure.achievementCount.Add("26_Freeze", 0);
		SaveStructure.achievementCount.Add("27_OverProduction", 0);
		SaveStructure.achievementCount.Add("28_Open_The_Portal", 0);
		SaveStructure.achievementCount.Add("29_Magneto", 0);
		SaveStructure.achievementCount.Add("30_Its_Already_Midnight", 0);
		SaveStructure.achievementCount.Add("31_The_Twins", 0);
		SaveStructure.achievementCount.Add("32_Golden_Touch", 0);
		SaveStructure.achievementCount.Add("33_SlowMo", 0);
		
		// Saved only after every reset, so the written data is the fresh state for the new
		// profile. After that the picker closes, then this dialog.
		SaveStructure.Save();
		ChangePlayer.Instance.CloseChangePlayer();
		SettingStructure.DismissObject(this.gameObject);
		ChangePlayer.Instance.sequence = 0;
	}
	
	void MyCommitDelegate(IKeyFocusable field)
    {
		// Commits from the field are ignored while the Create button's object is inactive in the
		// hierarchy.
		if (btnCreate.gameObject.activeInHierarchy)
		{
			userNameInput = field.Content;
			// Enter creates only a non-blank name below MaxPlayer. Otherwise focus goes back to
			// the field so typing can continue.
			if(userNameInput.Trim() != string.Empty && ProfileStructure.playerName.Count < GlobalDefines.Instance.MaxPlayer) {
				CheckPlayerExist();
			}
			else {
				UIManager.instance.FocusObject = txtField;
			}
		}
    }
	
	public void Update()
	{
		switch (sequence)
		{
		case 0:
			// Escape closes without adding a profile, as Cancel does, and sets 100 so later frames
			// do nothing more.
			if(Input.GetKeyUp(KeyCode.Escape)) {
				if(!UIManager.instance.blockInput) {
					SettingStructure.DismissObject(this.gameObject);
					ChangePlayer.Instance.sequence = 0;
					sequence = 100;
				}
			}
			break;
		}
	}
}
