using UnityEngine;

/// <summary>
/// Confirmation ChangePlayer spawns before deleting the selected player: Yes deletes the player's
/// progress and name, No or Escape only closes it. Either way the keys go back to ChangePlayer.
/// </summary>
public class DeletePlayer : MonoBehaviour {
	public UIButton yesButton;
	public UIButton noButton;

	protected int sequence = 100;

	void Start () {
		yesButton.SetValueChangedDelegate(Delete);
		noButton.SetValueChangedDelegate(Close);
		yesButton.soundOnClick = SettingStructure.btnGlobal;
		noButton.soundOnClick = SettingStructure.btnGlobal;
	}

	void OnSpawned () {
		SettingStructure.BringInObject(gameObject);
		sequence = 0;
	}

	void Delete (IUIObject obj) {
		int idx = ChangePlayer.Instance.listPlayer.SelectedItem.Index;
		SaveStructure.DeletePlayer(idx);
		ProfileStructure.playerName.RemoveAt(idx);
		// The current player keeps its place; when it was the one deleted, the next (or the last)
		// one takes over, -1 when none is left.
		if (ProfileStructure.numLastId > idx || ProfileStructure.numLastId >= ProfileStructure.playerName.Count)
			ProfileStructure.numLastId--;
		ProfileStructure.Save();
		if (ProfileStructure.numLastId > -1) {
			MainMenu.Instance.userNameText.Text = ProfileStructure.playerName[ProfileStructure.numLastId];
			SaveStructure.Load();
		}
		ChangePlayer.Instance.ShowAllUserName();
		Close(obj);
	}

	void Close (IUIObject obj) {
		SettingStructure.DismissObject(gameObject);
		ChangePlayer.Instance.sequence = 0;
		sequence = 100;
	}

	void Update () {
		if (sequence == 0 && Input.GetKeyUp(KeyCode.Escape) && !UIManager.instance.blockInput)
			Close(noButton);
	}
}
