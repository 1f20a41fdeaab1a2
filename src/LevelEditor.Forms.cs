/*
 * Swaps a placed level-editor piece for a new instance of another prefab while carrying over its
 * settings: a resource block for another stage, a building for its frozen form, or a house back to
 * a plain House1, House2 or House3. Each method loads the prefab with Resources.Load, parents it
 * under resourcesParent or buildingParent at the old local position and scale, and hooks it to
 * SetDragitem. It moves the AIChecker path key from the old object to the new one, then copies
 * BlockBehaviour fields (and BuildingDummy fields for buildings) and retags Objective children.
 * The spawnObject field is a scratch slot that is null again when each method returns, and only
 * the two building methods destroy the original.
 */
using System;
using JsonFx.Json;
using UnityEngine;

public partial class LevelEditor : MonoBehaviour
{
	/// <summary>
	/// Picks the prefab for the given stage value, copies the original's settings onto it and returns
	/// with spawnObject cleared. The original piece is left in place.
	/// </summary>
	public void UpgradeResourceForm(UIButton obj, int value)
	{
		string id;
		if (obj.name.Contains("BlockBigGold"))
		{
			// Stage 4 or above maps to the base prefab with no suffix. For example, value 2 gives
			// BlockBigGold2 and value 5 gives BlockBigGold.
			if (value >= 4)
			{
				id = "BlockBigGold";
			}
			else
			{
				id = "BlockBigGold" + value;
			}
		}
		else if (value >= 1)
		{
			// Other resources keep their own prefab for any value of 1 or more.
			id = obj.name;
		}
		else
		{
			// A value of 0 or below appends the number, so a piece named X loads X0 at value 0 and
			// X-1 at value -1.
			id = obj.name + value;
		}
		// The asset path is built from id, so id must match a prefab name under
		// LevelEditor/Resources.
		this.spawnObject = (UIButton)Instantiate(Resources.Load("LevelEditor/Resources/" + id, typeof(UIButton)));
		// Named after its prefab, so the next stage's id is found again.
		this.spawnObject.name = id;
		this.spawnObject.SetValueChangedDelegate(this.SetDragitem);
		this.spawnObject.transform.parent = this.resourcesParent.transform;
		this.spawnObject.transform.localPosition = obj.transform.localPosition;
		this.spawnObject.transform.localScale = obj.transform.localScale;
		// The path-list entry keyed by the old object is handed to the new one, so path data
		// follows the swap.
		AIChecker.Instance.ChangeListPathKey(obj.gameObject, this.spawnObject.gameObject);
		if (obj.name.Contains("BlockBigGold"))
		{
			// Big gold at value 0 gets a disabled collider, and any other value enables it.
			this.spawnObject.GetComponent<BoxCollider>().enabled = value != 0;
		}
		// The progress bar reference may be unset on some prefabs, so it is checked before hiding.
		if (this.spawnObject.GetComponent<ResourceDummy>().progressBarResource)
		{
			this.spawnObject.GetComponent<ResourceDummy>().progressBarResource.Hide(true);
		}
		// Settings are copied field by field from the original. multiply is the one field not
		// copied; it takes the stage value instead, for example 3.
		this.spawnObject.GetComponent<BlockBehaviour>().startLevel = obj.GetComponent<BlockBehaviour>().startLevel;
		this.spawnObject.GetComponent<BlockBehaviour>().maxUpgrade = obj.GetComponent<BlockBehaviour>().maxUpgrade;
		this.spawnObject.GetComponent<BlockBehaviour>().poison = obj.GetComponent<BlockBehaviour>().poison;
		if (this.spawnObject.GetComponent<BlockBehaviour>().poison > 0)
		{
			this.spawnObject.tag = "Poison";
		}
		if (obj.name.Contains("BlockBigGold"))
		{
			// Only big gold carries over processResourceSequence.
			this.spawnObject.GetComponent<ResourceDummy>().processResourceSequence = obj.GetComponent<ResourceDummy>().processResourceSequence;
		}
		this.spawnObject.GetComponent<BlockBehaviour>().foodNeeded = obj.GetComponent<BlockBehaviour>().foodNeeded;
		this.spawnObject.GetComponent<BlockBehaviour>().woodNeeded = obj.GetComponent<BlockBehaviour>().woodNeeded;
		this.spawnObject.GetComponent<BlockBehaviour>().stoneNeeded = obj.GetComponent<BlockBehaviour>().stoneNeeded;
		this.spawnObject.GetComponent<BlockBehaviour>().goldNeeded = obj.GetComponent<BlockBehaviour>().goldNeeded;
		this.spawnObject.GetComponent<BlockBehaviour>().gives = obj.GetComponent<BlockBehaviour>().gives;
		this.spawnObject.GetComponent<BlockBehaviour>().manaNeeded = obj.GetComponent<BlockBehaviour>().manaNeeded;
		this.spawnObject.GetComponent<BlockBehaviour>().setObjective = obj.GetComponent<BlockBehaviour>().setObjective;
		this.spawnObject.GetComponent<BlockBehaviour>().multiply = value;
		// A positive setObjective retags every transform in the hierarchy whose name contains
		// Objective, the root included. For example, setObjective 2 gives the tag Objective2.
		if (this.spawnObject.GetComponent<BlockBehaviour>().setObjective > 0)
		{
			foreach (Transform item in this.spawnObject.GetComponentsInChildren<Transform>())
			{
				if (item.name.Contains("Objective"))
				{
					item.tag = "Objective" + this.spawnObject.GetComponent<BlockBehaviour>().setObjective;
				}
			}
		}
		this.spawnObject = null;
	}

	/// <summary>
	/// Replaces a building with its frozen prefab, copies its settings and destroys the original. A
	/// building named X loads LevelEditor/Building/XFrozen, and the new piece is named XFrozen.
	/// </summary>
	public void UpgradeToFrozen(UIButton obj)
	{
		string frozenName = obj.name + "Frozen";
		this.spawnObject = (UIButton)Instantiate(Resources.Load("LevelEditor/Building/" + frozenName, typeof(UIButton)));
		this.spawnObject.name = frozenName;
		this.spawnObject.SetValueChangedDelegate(this.SetDragitem);
		this.spawnObject.transform.parent = this.buildingParent.transform;
		this.spawnObject.transform.localPosition = obj.transform.localPosition;
		this.spawnObject.transform.localScale = obj.transform.localScale;
		AIChecker.Instance.ChangeListPathKey(obj.gameObject, this.spawnObject.gameObject);
		// The collider starts off and is passed to the EnableColliderForUpgrade coroutine started
		// further down.
		this.spawnObject.GetComponent<BoxCollider>().enabled = false;
		this.spawnObject.GetComponent<BlockBehaviour>().startLevel = obj.GetComponent<BlockBehaviour>().startLevel;
		this.spawnObject.GetComponent<BlockBehaviour>().maxUpgrade = obj.GetComponent<BlockBehaviour>().maxUpgrade;
		this.spawnObject.GetComponent<BlockBehaviour>().poison = obj.GetComponent<BlockBehaviour>().poison;
		if (this.spawnObject.GetComponent<BlockBehaviour>().poison > 0)
		{
			this.spawnObject.tag = "Poison";
		}
		this.spawnObject.GetComponent<BuildingDummy>().isAlreadyAddToAchievementWhenUpgrade = obj.GetComponent<BuildingDummy>().isAlreadyAddToAchievementWhenUpgrade;
		this.spawnObject.GetComponent<BuildingDummy>().processBuildingSequence = obj.GetComponent<BuildingDummy>().processBuildingSequence;
		this.spawnObject.GetComponent<BuildingDummy>().upgradedLevel = obj.GetComponent<BuildingDummy>().upgradedLevel;
		this.spawnObject.GetComponent<BuildingDummy>().refStar = obj.GetComponent<BuildingDummy>().refStar;
		// A linked spawn object is handed to the new building and its refBuilding back-pointer is
		// repointed. Otherwise it would still refer to the BuildingDummy destroyed at the end.
		if (obj.GetComponent<BuildingDummy>().refSpawnObject != null)
		{
			this.spawnObject.GetComponent<BuildingDummy>().refSpawnObject = obj.GetComponent<BuildingDummy>().refSpawnObject;
			this.spawnObject.GetComponent<BuildingDummy>().refSpawnObject.refBuilding = this.spawnObject.GetComponent<BuildingDummy>();
		}
		this.spawnObject.GetComponent<BlockBehaviour>().foodNeeded = obj.GetComponent<BlockBehaviour>().foodNeeded;
		this.spawnObject.GetComponent<BlockBehaviour>().woodNeeded = obj.GetComponent<BlockBehaviour>().woodNeeded;
		this.spawnObject.GetComponent<BlockBehaviour>().stoneNeeded = obj.GetComponent<BlockBehaviour>().stoneNeeded;
		this.spawnObject.GetComponent<BlockBehaviour>().goldNeeded = obj.GetComponent<BlockBehaviour>().goldNeeded;
		this.spawnObject.GetComponent<BlockBehaviour>().gives = obj.GetComponent<BlockBehaviour>().gives;
		this.spawnObject.GetComponent<BlockBehaviour>().manaDefault = obj.GetComponent<BlockBehaviour>().manaDefault;
		this.spawnObject.GetComponent<BlockBehaviour>().manaNeeded = obj.GetComponent<BlockBehaviour>().manaNeeded;
		this.spawnObject.GetComponent<BlockBehaviour>().setObjective = obj.GetComponent<BlockBehaviour>().setObjective;
		if (this.spawnObject.GetComponent<BlockBehaviour>().setObjective > 0)
		{
			foreach (Transform item in this.spawnObject.GetComponentsInChildren<Transform>())
			{
				if (item.name.Contains("Objective"))
				{
					item.tag = "Objective" + this.spawnObject.GetComponent<BlockBehaviour>().setObjective;
				}
			}
		}
		// frozenRef is stored on the old building and read back in the following lines, so this
		// assignment must come before them.
		obj.GetComponent<BuildingDummy>().frozenRef = this.spawnObject;
		// This takes the first child that has an Animation component. Indexing [0] requires the
		// prefab to have at least one.
		this.spawnObject.GetComponentsInChildren<Animation>()[0].GetComponent<UIButton>().Hide(true);
		StartCoroutine(this.EnableColliderForUpgrade(obj.GetComponent<BuildingDummy>().frozenRef));
		// frozenRef is the new frozen piece, so these calls act on its first animated child,
		// leaving it shown and tinted opaque white.
		obj.GetComponent<BuildingDummy>().frozenRef.GetComponentsInChildren<Animation>()[0].GetComponent<UIButton>().Hide(false);
		obj.GetComponent<BuildingDummy>().frozenRef.GetComponentsInChildren<Animation>()[0].GetComponent<UIButton>().SetColor(new Color(1f, 1f, 1f, 1f));
		// The original is destroyed only after every value has been read from it and frozenRef has
		// been used.
		Destroy(obj.gameObject);
		this.spawnObject = null;
	}

	/// <summary>
	/// Turns a house piece back into a plain house prefab chosen by digits in its name, copies its
	/// settings and destroys the original. For example, House2Frozen restores to House2.
	/// </summary>
	public void RestoreBuilding(UIButton obj)
	{
		// Only names containing House set id. For any other name id stays empty, and the load path
		// is just the folder.
		string id = string.Empty;
		if (obj.name.Contains("House"))
		{
			// 3 is tested before 2, so a name containing both maps to House3. A house name with
			// neither digit falls back to House1.
			if (obj.name.Contains("3"))
			{
				id = "House3";
			}
			else if (obj.name.Contains("2"))
			{
				id = "House2";
			}
			else
			{
				id = "House1";
			}
		}
		this.spawnObject = (UIButton)Instantiate(Resources.Load("LevelEditor/Building/" + id, typeof(UIButton)));
		this.spawnObject.name = id;
		this.spawnObject.SetValueChangedDelegate(this.SetDragitem);
		this.spawnObject.transform.parent = this.buildingParent.transform;
		this.spawnObject.transform.localPosition = obj.transform.localPosition;
		this.spawnObject.transform.localScale = obj.transform.localScale;
		AIChecker.Instance.ChangeListPathKey(obj.gameObject, this.spawnObject.gameObject);
		// As in UpgradeToFrozen, the collider is left off here and handed to the coroutine at the
		// end.
		this.spawnObject.GetComponent<BoxCollider>().enabled = false;
		this.spawnObject.GetComponent<BlockBehaviour>().startLevel = obj.GetComponent<BlockBehaviour>().startLevel;
		this.spawnObject.GetComponent<BlockBehaviour>().maxUpgrade = obj.GetComponent<BlockBehaviour>().maxUpgrade;
		this.spawnObject.GetComponent<BlockBehaviour>().poison = obj.GetComponent<BlockBehaviour>().poison;
		if (this.spawnObject.GetComponent<BlockBehaviour>().poison > 0)
		{
			this.spawnObject.tag = "Poison";
		}
		this.spawnObject.GetComponent<BuildingDummy>().processBuildingSequence = obj.GetComponent<BuildingDummy>().processBuildingSequence;
		// A copied processBuildingSequence of exactly 100 is reset to 0. Any other value carries
		// over unchanged.
		if (this.spawnObject.GetComponent<BuildingDummy>().processBuildingSequence == 100)
		{
			this.spawnObject.GetComponent<BuildingDummy>().processBuildingSequence = 0;
		}
		this.spawnObject.GetComponent<BuildingDummy>().upgradedLevel = obj.GetComponent<BuildingDummy>().upgradedLevel;
		this.spawnObject.GetComponent<BuildingDummy>().refStar = obj.GetComponent<BuildingDummy>().refStar;
		if (obj.GetComponent<BuildingDummy>().refSpawnObject != null)
		{
			this.spawnObject.GetComponent<BuildingDummy>().refSpawnObject = obj.GetComponent<BuildingDummy>().refSpawnObject;
			this.spawnObject.GetComponent<BuildingDummy>().refSpawnObject.refBuilding = this.spawnObject.GetComponent<BuildingDummy>();
		}
		this.spawnObject.GetComponent<BlockBehaviour>().foodNeeded = obj.GetComponent<BlockBehaviour>().foodNeeded;
		this.spawnObject.GetComponent<BlockBehaviour>().woodNeeded = obj.GetComponent<BlockBehaviour>().woodNeeded;
		this.spawnObject.GetComponent<BlockBehaviour>().stoneNeeded = obj.GetComponent<BlockBehaviour>().stoneNeeded;
		this.spawnObject.GetComponent<BlockBehaviour>().goldNeeded = obj.GetComponent<BlockBehaviour>().goldNeeded;
		this.spawnObject.GetComponent<BlockBehaviour>().gives = obj.GetComponent<BlockBehaviour>().gives;
		this.spawnObject.GetComponent<BlockBehaviour>().manaDefault = obj.GetComponent<BlockBehaviour>().manaDefault;
		this.spawnObject.GetComponent<BlockBehaviour>().manaNeeded = obj.GetComponent<BlockBehaviour>().manaNeeded;
		this.spawnObject.GetComponent<BlockBehaviour>().setObjective = obj.GetComponent<BlockBehaviour>().setObjective;
		if (this.spawnObject.GetComponent<BlockBehaviour>().setObjective > 0)
		{
			foreach (Transform item in this.spawnObject.GetComponentsInChildren<Transform>())
			{
				if (item.name.Contains("Objective"))
				{
					item.tag = "Objective" + this.spawnObject.GetComponent<BlockBehaviour>().setObjective;
				}
			}
		}
		// The argument is evaluated now, so clearing spawnObject on the next line does not change
		// the coroutine's target.
		StartCoroutine(this.EnableColliderForUpgrade(this.spawnObject));
		this.spawnObject = null;
		// The original goes only after the new piece has all its settings, and nothing reads obj
		// after this call.
		Destroy(obj.gameObject);
	}
}
