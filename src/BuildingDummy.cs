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
