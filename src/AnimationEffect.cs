/*
 * Attaches named sparkle particle effects to a character's animated child and plays sound effects
 * through AudioMaxi. Each Spawn method loads a prefab from Resources, parents it under the
 * transform holding the character's Animation component, then shifts it along local z by character
 * name. The PlaySFX methods pick a clip name, some with a random numbered suffix.
 */
using UnityEngine;

public class AnimationEffect : MonoBehaviour {
	public static void SpawnSparkleStone(GameObject character)
	{
		GameObject obj = GameObject.Instantiate(Resources.Load("Particle/Sparkle Stone")) as GameObject;
		if (obj != null)
		{
			obj.name = "Sparkle Stone";
			// Assigning parent keeps the world position, so a character named neither Goblin nor
			// Worker keeps the prefab's spawn position rather than a fixed offset.
			obj.transform.parent = character.GetComponentInChildren<Animation>().transform;
			// Goblin is tested first, so a name holding both words gets the offset of 6.
			if (character.name.Contains("Goblin")) {
				obj.transform.localPosition = new Vector3(0, 0, 6);
			} else if (character.name.Contains("Worker")) {
				obj.transform.localPosition = new Vector3(0, 0, 4);
			}
			
		}
	}
	public void PlaySFXHitStone()
	{
		// Integer Random.Range excludes its upper bound, so this picks hack1 to hack3.
		AudioMaxi.PlaySFX("hack" + Random.Range(1, 4));
	}
	public void PlaySFXHitWood()
	{
		AudioMaxi.PlaySFX("chop" + Random.Range(1, 4));
	}
	
	public void PlaySFXHitRoad()
	{
		AudioMaxi.PlaySFX("buildroad");
	}
	public void PlaySFXHitBuilding()
	{
		AudioMaxi.PlaySFX("upgradebuilding" + Random.Range(1, 4));
	}
	public void PlaySFXHitCampVillian()
	{
		AudioMaxi.PlaySFX("campVillianHit1");
	}
	public void PlaySFXSawBuilding()
	{
		AudioMaxi.PlaySFX("upgradebuilding" + Random.Range(4, 7));
	}
	public void PlaySFXHitBridge()
	{
		AudioMaxi.PlaySFX("upgradebuilding" + Random.Range(1, 4));
	}

	public void PlaySFXGoblinSlipped()
	{
		AudioMaxi.PlaySFX("slippedgoblin");
	}
	

	public static void SpawnSparkleWood(GameObject character)
	{
		GameObject obj = GameObject.Instantiate(Resources.Load("Particle/Sparkle Wood")) as GameObject;
		if (obj != null)
		{
			obj.name = "Sparkle Wood";
			obj.transform.parent = character.GetComponentInChildren<Animation>().transform;
			if (character.name.Contains("Goblin")) {
				obj.transform.localPosition = new Vector3(0, 0, 6);
			} else if (character.name.Contains("Worker")) {
				obj.transform.localPosition = new Vector3(0, 0, 4);
			}
			
		}
	}
	
	public static void SpawnSparkleTree(GameObject character)
	{
		GameObject obj = GameObject.Instantiate(Resources.Load("Particle/Sparkle Tree")) as GameObject;
		if (obj != null)
		{
			obj.name = "Sparkle Tree";
			obj.transform.parent = character.GetComponentInChildren<Animation>().transform;
			if (character.name.Contains("Goblin")) {
				obj.transform.localPosition = new Vector3(0, 0, 6);
			} else if (character.name.Contains("Worker")) {
				obj.transform.localPosition = new Vector3(0, 0, 4);
			}
			
		}
	}
}
