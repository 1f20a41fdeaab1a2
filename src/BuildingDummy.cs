using UnityEngine;

/// <summary>
/// What a building carries beside its BlockBehaviour: its level, its star, its frozen copy, its
/// upgrade icon and the item it produced.
/// </summary>
public class BuildingDummy : MonoBehaviour
{
	[HideInInspector]
	public int upgradedLevel = 0;
	[HideInInspector]
	public UpgradeStarNotice refStar;
	[HideInInspector]
	public UIButton frozenRef;
	public Animation icon;
	[HideInInspector]
	public bool isAlreadyAddToAchievementWhenUpgrade = false;
	/// <summary>
	/// 0 ready to produce, 100 its item is out, 200 never produces (towers).
	/// </summary>
	[HideInInspector]
	public int processBuildingSequence = 0;
	[HideInInspector]
	public SpawnItemBehavior refSpawnObject;

	/// <summary>
	/// An upgraded production building, while the level runs, makes its item (the spawnDirectItem
	/// prefab of its resource) when it has none out.
	/// </summary>
	public void Update()
	{
		if (processBuildingSequence != 0 || upgradedLevel < 1 || UserInterface.Instance == null || LevelEditor.Instance.spawnDirectItem == null || UserInterface.Instance.sequence != 0 || tag == "Poison" || name.Contains("Frozen"))
		{
			return;
		}
		string counter = UserInterface.Instance.CounterOf(name);
		Transform prefab = null;
		foreach (Transform each in LevelEditor.Instance.spawnDirectItem)
		{
			if (counter != null && each != null && UserInterface.Instance.CounterOf(each.name) == counter)
			{
				prefab = each;
			}
		}
		if (prefab == null)
		{
			return;
		}
		processBuildingSequence = 100;
		Transform spawned = PathologicalGames.PoolManager.Pools["PoolObject"].Spawn(prefab, transform.position + new Vector3(0, 0, -10), Quaternion.identity);
		refSpawnObject = spawned.GetComponentInChildren<SpawnItemBehavior>();
		refSpawnObject.refBuilding = this;
		refSpawnObject.GetComponent<BlockBehaviour>().gives = GetComponent<BlockBehaviour>().gives * (LevelEditor.Instance.isDoubleProductionMode ? 2 : 1);
		refSpawnObject.GetComponent<UIButton>().SetControlState(UIButton.CONTROL_STATE.NORMAL);
		LevelEditor.Instance.SetClickForSpawnItem(refSpawnObject.GetComponent<UIButton>());
	}

	/// <summary>
	/// The star goes with the building, unless the building that replaces it took the star over.
	/// </summary>
	void OnDestroy()
	{
		if (refStar == null || LevelEditor.Instance == null || LevelEditor.Instance.buildingParent == null)
		{
			return;
		}
		foreach (BuildingDummy other in LevelEditor.Instance.buildingParent.GetComponentsInChildren<BuildingDummy>())
		{
			if (other != this && other.refStar == refStar)
			{
				return;
			}
		}
		Destroy(refStar.gameObject);
	}
}
