using System.Collections;
using System.Globalization;
using UnityEngine;

public partial class LevelEditor : MonoBehaviour
{
	/// <summary>
	/// A click on a placed object. While editing it picks the object up or sets it down, or, in an
	/// edit mode, selects it for its panel; in play it queues the item or sends an enemy away.
	/// </summary>
	public void SetDragitem(IUIObject obj)
	{
		UIButton button = obj as UIButton;
		if (button == null)
		{
			return;
		}
		// Trying a level from the editor keeps Editor status; the hidden Play button tells it apart.
		if (GlobalDefines.Instance.GameStatus == GameStatus.Editor && !playMode.IsHidden())
		{
			EditItem(button);
		}
		else
		{
			QueueItem(button);
		}
	}

	private void EditItem(UIButton button)
	{
		switch (GlobalDefines.Instance.EditorMode)
		{
		case EditorMode.Block:
			blockSettingObject = button.GetComponent<BlockBehaviour>();
			if (blockSettingObject == null) return;
			txtWorkerNeeded.Text = Number(blockSettingObject.workerNeeded);
			txtFoodNeeded.Text = Number(blockSettingObject.foodNeeded);
			txtWoodNeeded.Text = Number(blockSettingObject.woodNeeded);
			txtGoldNeeded.Text = Number(blockSettingObject.goldNeeded);
			txtStoneNeeded.Text = Number(blockSettingObject.stoneNeeded);
			txtManaNeeded.Text = Number(blockSettingObject.manaNeeded);
			txtGive.Text = Number(blockSettingObject.gives);
			txtGive2.Text = Number(blockSettingObject.gives2);
			txtPoison.Text = Number(blockSettingObject.poison);
			txtHidden.Text = blockSettingObject.hidden ? "1" : "0";
			BringInBlockNeed();
			break;
		case EditorMode.Upgrade:
			blockSettingObject = button.GetComponent<BlockBehaviour>();
			if (blockSettingObject == null) return;
			txtMaxUpgrade.Text = Number(blockSettingObject.maxUpgrade);
			txtStartLevel.Text = Number(blockSettingObject.startLevel);
			BringInSetMaxUpgrade();
			break;
		case EditorMode.Objective:
			blockSettingObject = button.GetComponent<BlockBehaviour>();
			if (blockSettingObject == null) return;
			txtEditObjective.Text = Number(blockSettingObject.setObjective);
			BringInEditObjective();
			break;
		case EditorMode.Worker:
			workerSettingObject = CharacterOf(button);
			if (workerSettingObject == null) return;
			txtWorkerStatus.Text = (workerSettingObject.charStatus == CharStatus.Trapped) ? "1" : "0";
			BringInSetWorkerStat();
			break;
		default:
			DraggingMover mover = button.GetComponent<DraggingMover>();
			if (mover == null) return;
			mover.isDragging = !mover.isDragging;
			objDrag = mover.isDragging ? button : null;
			break;
		}
	}

	private void QueueItem(UIButton button)
	{
		if (UserInterface.Instance.sequence != 0 || UserInterface.Instance.isWin)
		{
			return;
		}

		// A click on a goblin or the witch sends it back where it came from.
		CharacterBehavior enemy = CharacterOf(button);
		if (enemy != null && (goblin.Contains(enemy) || witch.Contains(enemy)))
		{
			if (!enemy.userClicked)
			{
				enemy.userClicked = true;
				enemy.ReturningToHouse(enemy.startPosition);
			}
			return;
		}

		BlockBehaviour block = button.GetComponent<BlockBehaviour>();
		if (block == null || block.isProcessing || queueItem.Contains(button))
		{
			return;
		}
		ResourceDummy resource = button.GetComponent<ResourceDummy>();
		if (resource != null && resource.enemyMarkThisTarget)
		{
			return;
		}
		// A building at its maximum takes no more upgrades, but can still be cured.
		BuildingDummy building = button.GetComponent<BuildingDummy>();
		if (building != null && building.upgradedLevel >= block.maxUpgrade && !button.tag.Contains("Poison") && !button.tag.Contains("Frozen"))
		{
			return;
		}
		// A produced item (its name holds "Direct") is fetched for nothing.
		if (!button.name.Contains("Direct"))
		{
			if (!block.IsHaveAllResources())
			{
				return;
			}
			UserInterface.Instance.PayItem(block);
		}

		GameObject mark = new GameObject("Queue");
		mark.tag = "Queue";
		mark.AddComponent<UIButton>();
		mark.transform.parent = button.transform;
		mark.transform.localPosition = Vector3.zero;
		button.SetControlState(UIButton.CONTROL_STATE.DISABLED);
		if (building != null && building.icon != null && building.icon.GetComponentInChildren<IconUpgrade>() != null)
		{
			building.icon.GetComponentInChildren<IconUpgrade>().sequence = 100;
		}
		queueItem.Add(button);
	}

	private CharacterBehavior CharacterOf(UIButton button)
	{
		CharacterBehavior character = button.GetComponent<CharacterBehavior>();
		if (character == null && button.transform.parent != null)
		{
			character = button.transform.parent.GetComponent<CharacterBehavior>();
		}
		return character;
	}

	private string Number(int value)
	{
		return value.ToString(CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// A palette button: its resource is made under resourcesParent, dragging.
	/// </summary>
	public void SpawnResource(IUIObject obj)
	{
		if (obj.name.Contains("Fairy") || obj.name.Contains("Troll") || obj.name.Contains("Seller"))
		{
			Object prefab = Resources.Load("LevelEditor/Resources/" + obj.name, typeof(CharacterBehavior));
			if (prefab == null) return;
			CharacterBehavior character = (CharacterBehavior)Instantiate(prefab);
			character.name = obj.name;
			character.transform.parent = resourcesParent.transform;
			foreach (UIButton btn in character.GetComponentsInChildren<UIButton>())
			{
				if (!btn.name.Contains("Button")) continue;
				btn.SetValueChangedDelegate(SetDragitem);
				if (btn.GetComponent<DraggingMover>() != null)
				{
					btn.GetComponent<DraggingMover>().isDragging = true;
					objDrag = btn;
				}
			}
		}
		else
		{
			SpawnDragging("LevelEditor/Resources/", obj.name, resourcesParent);
		}
		DismissSpawnPanels();
	}

	/// <summary>
	/// A palette button: its building is made under buildingParent, dragging.
	/// </summary>
	public void SpawnBuilding(IUIObject obj)
	{
		if (SpawnDragging("LevelEditor/Building/", obj.name, buildingParent) && obj.name.Contains("Worker"))
		{
			// The level can be tried once it has a worker house.
			playMode.controlIsEnabled = true;
		}
		DismissSpawnPanels();
	}

	private bool SpawnDragging(string folder, string prefabName, GameObject parent)
	{
		Object prefab = Resources.Load(folder + prefabName, typeof(UIButton));
		if (prefab == null) return false;
		spawnObject = (UIButton)Instantiate(prefab);
		spawnObject.name = prefabName;
		spawnObject.SetValueChangedDelegate(SetDragitem);
		foreach (UIButton inner in spawnObject.GetComponentsInChildren<UIButton>())
		{
			if (inner.name.Contains("ManaFlowerCloseBase"))
			{
				inner.SetValueChangedDelegate(SetDragitem);
			}
		}
		spawnObject.transform.parent = parent.transform;
		if (spawnObject.GetComponent<DraggingMover>() != null)
		{
			spawnObject.GetComponent<DraggingMover>().isDragging = true;
		}
		objDrag = spawnObject;
		spawnObject = null;
		return true;
	}

	private void DismissSpawnPanels()
	{
		resourcePanel.Dismiss();
		buildingPanel.Dismiss();
		leftPanel.Dismiss();
	}

	/// <summary>
	/// Puts the building's upgrade star (the UpgradeStarNotice prefab) over it.
	/// </summary>
	public void GenerateStar(UIButton obj)
	{
		BuildingDummy building = obj.GetComponent<BuildingDummy>();
		if (building == null || building.refStar != null) return;
		Object prefab = Resources.Load("UpgradeStarNotice", typeof(UpgradeStarNotice));
		if (prefab == null) return;
		UpgradeStarNotice star = (UpgradeStarNotice)Instantiate(prefab);
		star.name = "UpgradeStarNotice";
		if (starNoticeHolder != null)
		{
			star.transform.parent = starNoticeHolder.transform;
		}
		star.transform.position = obj.transform.position + Vector3.up * 10;
		building.refStar = star;
	}

	/// <summary>
	/// Shows the building's level against its maximum on its star.
	/// </summary>
	public void SetBuildingUpgrade(BlockBehaviour block, int level)
	{
		if (block == null) return;
		BuildingDummy building = block.GetComponent<BuildingDummy>();
		if (building == null || building.refStar == null) return;
		building.refStar.UpgradeStar(Mathf.Clamp(level, 0, block.maxUpgrade), block.maxUpgrade);
	}

	/// <summary>
	/// A resource whose start level is above 0 begins in that stage.
	/// </summary>
	public void SetResourceUpgrade(BlockBehaviour block)
	{
		if (block == null || block.startLevel <= 0 || block.GetComponent<UIButton>() == null) return;
		UpgradeResourceForm(block.GetComponent<UIButton>(), block.startLevel);
		Destroy(block.gameObject);
	}

	public void SetLevelText(int level)
	{
		txtLevelNow.Text = Number(level);
		txtLvlToChange.Text = Number(level);
	}

	/// <summary>
	/// Puts the level's day and night backgrounds (Resources Background/LEVEL/day1, day2, night1,
	/// night2, and patchDay1, patchNight1 for the patched levels) on their layers.
	/// </summary>
	public void LoadLastBackground(int level)
	{
		string folder = "Background/" + Number(level) + "/";
		SetBackground(bg, folder + "day");
		SetBackground(bgNight, folder + "night");
		if (Module.CheckItem(Number(level), listAvailablePatched) != -1)
		{
			SetBackground(UserInterface.Instance.bgPatchedMorning, folder + "patchDay");
			SetBackground(UserInterface.Instance.bgPatchedNight, folder + "patchNight");
		}
	}

	private void SetBackground(GameObject[] layers, string path)
	{
		if (layers == null) return;
		for (int i = 0; i < layers.Length; i++)
		{
			Texture texture = Resources.Load(path + (i + 1)) as Texture;
			if (texture != null && layers[i] != null && layers[i].renderer != null)
			{
				layers[i].renderer.material.mainTexture = texture;
			}
		}
	}
}
