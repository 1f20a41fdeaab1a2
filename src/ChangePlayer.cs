/*
 * Runs the profile picker. Each time the pool spawns it, it lists one row per saved profile name
 * and enables buttons by profile count. Choosing a row stores its index as the last profile,
 * saves, reloads game data and dismisses the panel. New and Delete instead spawn separate pooled
 * dialogs. The sequence field gates the keyboard: Update reacts only at 0, and leaving the panel
 * sets it to 100.
 */
using UnityEngine;
using PathologicalGames;

public class ChangePlayer : MonoBehaviour {
	public Transform spawnCreateNewUserProfile;
	public Transform spawnDeletePlayer;
	
	public UIScrollList listPlayer;
	public UIButton newButton;
	public UIButton deleteButton;
	public UIButton selectButton;
	public UIButton cancelButton;
	public UIButton blendButton;
	
	public GameObject playerObj;
	
	/// <summary>
	/// At 0 Update handles Escape and Enter; at 100 it ignores keys. Other scripts write it too, as
	/// CreateNewUser does when its dialog closes.
	/// </summary>
	[HideInInspector] public int sequence = 0;
	
	/// <summary>
	/// Set in Start; child dialogs reach the panel through it.
	/// </summary>
	protected static ChangePlayer instance = null;
	public static ChangePlayer Instance { get { return instance; } }
	
	// Use this for initialization
	public void Start () {
		instance = this;
		
		newButton.SetValueChangedDelegate(CreateNewPlayer);
		deleteButton.SetValueChangedDelegate(DeleteSelectedPlayer);
		selectButton.SetValueChangedDelegate(SelectPlayer);
		cancelButton.SetValueChangedDelegate(CloseChangePlayer);
		blendButton.SetValueChangedDelegate(CloseChangePlayer);
		
		newButton.soundOnClick = SettingStructure.btnGlobal;
		newButton.soundOnOver = SettingStructure.btnGlobal;
		deleteButton.soundOnClick = SettingStructure.btnGlobal;
		deleteButton.soundOnOver = SettingStructure.btnGlobal;
		selectButton.soundOnClick = SettingStructure.btnGlobal;
		selectButton.soundOnOver = SettingStructure.btnGlobal;
		cancelButton.soundOnClick = SettingStructure.btnGlobal;
		cancelButton.soundOnOver = SettingStructure.btnGlobal;
	}
	
	/// <summary>
	/// Runs on every spawn from the pool, so the list is rebuilt and keys are re-enabled on each
	/// opening, not only once.
	/// </summary>
	void OnSpawned()
	{
		ShowAllUserName();
		SettingStructure.BringInObject(this.gameObject);
		sequence = 0;
	}
	
	public void ShowAllUserName()
	{
		listPlayer.ClearList(true);
		
		foreach(string key in ProfileStructure.playerName)
		{
			listPlayer.CreateItem(playerObj, key);
		}
		
		// Marks the active profile: selects its row, disables it so it cannot be clicked, and
		// draws its text in white. Row indexes match playerName positions because the loop above
		// creates rows in that order.
		if(ProfileStructure.numLastId > -1) {
			listPlayer.SetSelectedItem(ProfileStructure.numLastId);
			listPlayer.GetItem(ProfileStructure.numLastId).controlIsEnabled = false;
			listPlayer.GetItem(ProfileStructure.numLastId).gameObject.GetComponentInChildren<SpriteText>().SetColor(new Color(1f, 1f, 1f, 1f));
		}
		
		if(ProfileStructure.playerName.Count >= GlobalDefines.Instance.MaxPlayer) {
			newButton.controlIsEnabled = false;
		}
		else {
			newButton.controlIsEnabled = true;
		}
			
		
		if(ProfileStructure.playerName.Count < 1) {
			deleteButton.controlIsEnabled = false;
			cancelButton.controlIsEnabled = false;
			selectButton.controlIsEnabled = false;
			// The backdrop also closes the menu, so it is off while there is no profile.
			blendButton.controlIsEnabled = false;
		}
		else {
			deleteButton.controlIsEnabled = true;
			cancelButton.controlIsEnabled = true;
			selectButton.controlIsEnabled = true;
			blendButton.controlIsEnabled = true;
		}
	}
	
	private void SelectPlayer(IUIObject obj)
	{
		SelectAndCloseChangePlayer();
	}
	
	private void SelectAndCloseChangePlayer()
	{
		// The selected row index is used directly as the profile index, which relies on that row
		// order.
		ProfileStructure.numLastId = listPlayer.SelectedItem.Index;
		MainMenu.Instance.userNameText.Text = ProfileStructure.playerName[ProfileStructure.numLastId];
		ProfileStructure.Save();
		SaveStructure.Load();
		CloseChangePlayer();
	}
	
	private void DeleteSelectedPlayer(IUIObject obj)
	{
		
		PoolManager.Pools["PoolObject"].Spawn(spawnDeletePlayer, new Vector3(0f, 0f, -60f), Quaternion.identity);
		sequence = 100;
	}
	
	private void CreateNewPlayer(IUIObject obj)
	{
		PoolManager.Pools["PoolObject"].Spawn(spawnCreateNewUserProfile, new Vector3(0f, 0f, -60f), Quaternion.identity);
		sequence = 100;
	}
	private void CloseChangePlayer(IUIObject obj)
	{
		CloseChangePlayer();
	}

			   
	public void CloseChangePlayer () 
	{
		SettingStructure.DismissObject(this.gameObject);
		sequence = 100;
	}
	
	// Update is called once per frame
	public void Update () {
		switch (sequence)
		{
		case 0:
			if(Input.GetKeyUp(KeyCode.Escape)) {
				if(!UIManager.instance.blockInput) {
					if(cancelButton.controlIsEnabled) {
						CloseChangePlayer();
					}
				}
			}
			if (Input.GetKeyUp(KeyCode.Return) || Input.GetKeyUp(KeyCode.KeypadEnter))  
			{
				// If Escape and Enter are released in the same frame, Escape's close has already
				// set sequence to 100, so this check skips selecting.
				if(!UIManager.instance.blockInput && selectButton.controlIsEnabled && sequence == 0) {
					SelectAndCloseChangePlayer();
					sequence = 100;
				}
			}
			break;
		}	
	}
}
