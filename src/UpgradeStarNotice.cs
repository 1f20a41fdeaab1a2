/*
 * Shows a level's upgrade stars: filled stars up to the level, plus the next pending star below
 * the maximum.
 */
using UnityEngine;

public class UpgradeStarNotice : MonoBehaviour {
	public UIButton[] upgradeStar;
	public UIButton[] upgradedStar;
	// Use this for initialization
	public void Awake()
	{
		for (int i = 1; i < upgradeStar.Length; i++)
		{
			upgradeStar[i].Hide(true);
		}
		foreach (var star in upgradedStar)
		{
			star.Hide(true);
		}
	}
	void OnSpawned()
	{
		
	}
	public void UpgradeStar(int levelNow, int maxLevel)
	{
		if (levelNow == 0) return;
		for (int i = 0; i < levelNow; i++)
		{
			// For levelNow 2 and maxLevel 3, pending stars 0 and 1 hide, pending star 2 shows, and
			// upgraded stars 0 and 1 show.
			upgradeStar[levelNow - i - 1].Hide(true);
		}
		if (maxLevel > levelNow)
		{
			upgradeStar[levelNow].Hide(false);
		}

		for (int i = 0; i < levelNow; i++)
		{
			upgradedStar[levelNow - i - 1].Hide(false);
		}
	}
}
