using UnityEngine;

/// <summary>
/// The game-level chooser MainMenu spawns for a player at level 0: one button per game level, by
/// index. The choice is saved and the world map opens at level 1.
/// </summary>
public class ChooseGameLevel : MonoBehaviour {
	public UIButton[] levelButtons;

	void Start () {
		foreach (UIButton btn in levelButtons) {
			btn.SetValueChangedDelegate(Choose);
			btn.soundOnClick = SettingStructure.btnGlobal;
		}
	}

	void OnSpawned () {
		SettingStructure.BringInObject(gameObject);
	}

	void Choose (IUIObject obj) {
		SaveStructure.gameLevel = System.Array.IndexOf(levelButtons, obj);
		GlobalDefines.Instance.GameLevel = (GameLevel)SaveStructure.gameLevel;
		GlobalDefines.Instance.NowLevel = 1;
		if (SaveStructure.openedLevel < 1)
			SaveStructure.openedLevel = 1;
		SaveStructure.Save();
		MainMenu.Instance.FadeInBlackTexture();
	}
}
