using UnityEngine;

/// <summary>
/// An item's needs and gifts: what a click costs, what the work gives, and its settings from the
/// level editor.
/// </summary>
public class BlockBehaviour : MonoBehaviour
{
	public int workerNeeded = 1;
	public int foodNeeded = 0;
	public int woodNeeded = 0;
	public int goldNeeded = 0;
	public int stoneNeeded = 0;
	public int manaNeeded = 0;
	public int manaDefault = 0;
	public int gives = 0;
	public int gives2 = 0;
	public int poison = 0;
	public bool hidden = false;
	public int maxUpgrade = 1;
	public int startLevel = 0;
	public int setObjective = 0;
	public int multiply = 0;

	[HideInInspector]
	public int workerWaitingCount = 0;
	[HideInInspector]
	public bool isProcessing = false;
	[HideInInspector]
	public bool isMarkToFullMode = false;

	/// <summary>
	/// True when every counter holds at least what this item needs.
	/// </summary>
	public bool IsHaveAllResources()
	{
		UserInterface ui = UserInterface.Instance;
		return ui.GetResource("Food") >= foodNeeded
			&& ui.GetResource("Wood") >= woodNeeded
			&& ui.GetResource("Gold") >= goldNeeded
			&& ui.GetResource("Stone") >= stoneNeeded
			&& ui.GetResource("Mana") >= manaNeeded;
	}

	/// <summary>
	/// Lights the item's button while the finger is over it.
	/// </summary>
	public void OverObject(GameObject obj)
	{
		UIButton button = obj.GetComponent<UIButton>();
		if (button != null && button.controlState == UIButton.CONTROL_STATE.NORMAL)
		{
			button.SetControlState(UIButton.CONTROL_STATE.OVER);
		}
	}

	/// <summary>
	/// Gives the button back its look when the finger leaves it.
	/// </summary>
	public void DisableOver(GameObject obj)
	{
		UIButton button = obj.GetComponent<UIButton>();
		if (button != null && button.controlState == UIButton.CONTROL_STATE.OVER)
		{
			button.SetControlState(UIButton.CONTROL_STATE.NORMAL);
		}
	}
}
