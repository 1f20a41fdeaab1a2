using UnityEngine;
using System.Collections;

/// <summary>
/// The level's power-up buttons; each turns one of LevelEditor's modes on for its time.
/// </summary>
public class PowerUpBehave : MonoBehaviour
{
	// Named after their mode: SpeedUp, BuildUp, TimeController, Freeze, HourGlass, Duplicate,
	// GoldFull, Magnet, Teleport, DoubleProduction.
	public UIButton[] powerUpButtons;
	public float powerUpTime = 10.0f;
	// The first levels have no power-ups.
	public int firstLevel = 2;

	[HideInInspector]
	public bool isSafeToClickTimeController = true;

	protected UIButton runningTimeController = null;

	protected static PowerUpBehave instance = null;
	public static PowerUpBehave Instance
	{
		get { return instance; }
	}

	public void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// Shows the power-up buttons that the level offers.
	/// </summary>
	public void GeneratePowerUp()
	{
		// A try from the editor offers them all.
		bool available = GlobalDefines.Instance.NowLevel >= firstLevel || GlobalDefines.Instance.GameStatus == GameStatus.Editor;
		foreach (UIButton button in powerUpButtons)
		{
			// The portals open only on a level that has a pair of them.
			bool show = available && (!button.name.Contains("Teleport") || GameObject.FindGameObjectsWithTag("Teleport").Length > 1);
			button.Hide(!show);
			button.controlIsEnabled = show;
			button.SetValueChangedDelegate(UsePowerUp);
		}
	}

	void UsePowerUp(IUIObject obj)
	{
		UIButton button = obj as UIButton;
		if (button == null || !button.controlIsEnabled || UserInterface.Instance.sequence != 0 || UserInterface.Instance.isWin) return;
		if (button.name.Contains("TimeController") && !isSafeToClickTimeController) return;
		StartCoroutine(RunPowerUp(button));
	}

	IEnumerator RunPowerUp(UIButton button)
	{
		button.controlIsEnabled = false;
		if (button.name.Contains("TimeController")) runningTimeController = button;
		SetMode(button.name, true);
		yield return new WaitForSeconds(powerUpTime);
		SetMode(button.name, false);
		if (button == runningTimeController) runningTimeController = null;
		button.controlIsEnabled = true;
	}

	/// <summary>
	/// Sets the LevelEditor flag the button's name points at; LevelEditor.LateUpdate does the rest.
	/// </summary>
	public void SetMode(string mode, bool isOn)
	{
		LevelEditor editor = LevelEditor.Instance;
		if (mode.Contains("SpeedUp")) editor.isSpeedUpMode = isOn;
		else if (mode.Contains("BuildUp")) editor.isBuildUpMode = isOn;
		else if (mode.Contains("TimeController")) editor.isTimeControllerToNightMode = isOn;
		else if (mode.Contains("Freeze")) editor.isFreezeMode = isOn;
		else if (mode.Contains("HourGlass")) editor.isHourGlassMode = isOn;
		else if (mode.Contains("Duplicate")) editor.isDuplicateMode = isOn;
		else if (mode.Contains("GoldFull")) editor.isGoldFullMode = isOn;
		else if (mode.Contains("Magnet")) editor.isMagnetMode = isOn;
		else if (mode.Contains("Teleport")) editor.isTeleportMode = isOn;
		else if (mode.Contains("DoubleProduction")) editor.isDoubleProductionMode = isOn;
	}

	public void Update()
	{
		// The time controller stays off while a day and night fade runs.
		foreach (UIButton button in powerUpButtons)
		{
			if (button.name.Contains("TimeController") && !button.IsHidden() && runningTimeController == null)
			{
				button.controlIsEnabled = isSafeToClickTimeController;
			}
		}
	}
}
