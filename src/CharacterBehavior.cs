using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;

/// <summary>
/// A character of the level: a worker or wizard who walks to the queued items and works them, or
/// a goblin or the witch who gets in the way.
/// </summary>
public class CharacterBehavior : MonoBehaviour
{
	public float defaultSpeed = 10.0f;
	public Renderer characterSkin;
	public PackedSprite charShadow;
	public Animation animationSfx;

	[HideInInspector]
	public CharStatus charStatus = CharStatus.Idle;
	[HideInInspector]
	public Vector3 startPosition = Vector3.zero;
	[HideInInspector]
	public UIButton buttonProcessItem;
	/// <summary>
	/// 100 while busy with a job, 0 when free again.
	/// </summary>
	[HideInInspector]
	public int sequence = 0;
	/// <summary>
	/// 50 while waiting beside an item for the other workers it needs.
	/// </summary>
	[HideInInspector]
	public int processBuildingSequence = 0;
	/// <summary>
	/// 100 makes a duplicated worker fade and go.
	/// </summary>
	[HideInInspector]
	public int processSeftDestructSequence = 0;
	[HideInInspector]
	public bool isHelping = false;
	[HideInInspector]
	public bool userClicked = false;
	[HideInInspector]
	public bool isTeleporting = false;
	[HideInInspector]
	public bool isStillTeleporting = false;

	protected const float workSeconds = 3.0f;

	public void Start()
	{
		if (startPosition == Vector3.zero)
		{
			startPosition = transform.position;
		}
	}

	public void Update()
	{
		if (processSeftDestructSequence == 100)
		{
			processSeftDestructSequence = 200;
			StartCoroutine(FadeAndGo());
		}
	}

	/// <summary>
	/// Walks to the item to work it.
	/// </summary>
	public void GoToProcessing(UIButton item)
	{
		GoToProcessing(item, item.transform.position);
	}

	/// <summary>
	/// Walks to the given place beside the item to work it.
	/// </summary>
	public void GoToProcessing(UIButton item, Vector3 standPoint)
	{
		buttonProcessItem = item;
		charStatus = CharStatus.Walking_To_Building;
		sequence = 100;
		PlayAnim("lari");
		GetComponent<AIPathMod>().MoveTo(standPoint, item.gameObject);
	}

	/// <summary>
	/// The mover arrived: work the item (or wait for the other workers it needs), or rest at home.
	/// </summary>
	void OnTargetReached()
	{
		if (charStatus == CharStatus.Walking_To_Building && buttonProcessItem != null && !UserInterface.Instance.isWin)
		{
			if (buttonProcessItem.GetComponent<BlockBehaviour>().workerNeeded <= 1 || !LevelEditor.Instance.worker.Contains(this))
			{
				StartCoroutine(LookTarget(buttonProcessItem));
			}
			else
			{
				charStatus = CharStatus.WaitingToWork;
				processBuildingSequence = 50;
				PlayAnim("diam1");
				LevelEditor.Instance.CheckTotalWorkerWaiting(buttonProcessItem);
			}
		}
		else if (charStatus != CharStatus.Trapped && charStatus != CharStatus.FleeToTrapped)
		{
			Rest();
		}
	}

	/// <summary>
	/// No way to the item: it is given back, and the character stays.
	/// </summary>
	void OnPathFailed()
	{
		if (WalkToTeleport()) return;
		if (charStatus == CharStatus.Walking_To_Building && buttonProcessItem != null)
		{
			GiveBack(buttonProcessItem);
		}
		if (charStatus != CharStatus.Trapped && charStatus != CharStatus.FleeToTrapped)
		{
			Rest();
		}
	}

	void Rest()
	{
		charStatus = CharStatus.Idle;
		sequence = 0;
		isHelping = false;
		processBuildingSequence = 0;
		PlayAnim(LevelEditor.Instance.wizard.Contains(this) ? "idle" : "diam1");
	}

	void PlayAnim(string clip)
	{
		Animation anim = GetComponentInChildren<Animation>();
		if (anim != null)
		{
			anim.Play(clip);
		}
	}

	/// <summary>
	/// The item leaves the queue unworked: its needs come back and its Queue mark goes.
	/// </summary>
	public static void GiveBack(UIButton item)
	{
		BlockBehaviour block = item.GetComponent<BlockBehaviour>();
		item.SetControlState(UIButton.CONTROL_STATE.NORMAL);
		if (!item.name.Contains("Direct"))
		{
			UserInterface.Instance.RestoreItem(block, UserInterface.Instance.ScreenOf(item.transform.position));
		}
		if (block.workerWaitingCount > 0)
		{
			block.workerWaitingCount--;
		}
		RemoveQueueMark(item);
		LevelEditor.Instance.queueItem.Remove(item);
	}

	static void RemoveQueueMark(UIButton item)
	{
		foreach (UIButton mark in item.GetComponentsInChildren<UIButton>())
		{
			if (mark.name == "Queue")
			{
				Destroy(mark.gameObject);
				break;
			}
		}
		BuildingDummy building = item.GetComponent<BuildingDummy>();
		if (building != null && building.icon != null && building.icon.GetComponentInChildren<IconUpgrade>() != null)
		{
			building.icon.GetComponentInChildren<IconUpgrade>().sequence = 0;
		}
	}

	/// <summary>
	/// Turns to the item and works it, then goes home. A helper only works beside the lead.
	/// </summary>
	public IEnumerator LookTarget(UIButton item)
	{
		if (item == null)
		{
			GoBackToHouse();
			yield break;
		}
		buttonProcessItem = item;
		charStatus = CharStatus.Walking_To_Building;
		processBuildingSequence = 0;
		sequence = 100;
		Vector3 d = item.transform.position - transform.position;
		if (d.x != 0 || d.z != 0)
		{
			transform.eulerAngles = new Vector3(0, (float)System.Math.Atan2(d.x, d.z) * Mathf.Rad2Deg, 0);
		}
		BlockBehaviour block = item.GetComponent<BlockBehaviour>();
		BuildingDummy building = item.GetComponent<BuildingDummy>();
		PlayAnim(building != null ? "repair_1" : "work");
		if (isHelping)
		{
			yield return null;
			while (item != null && block.isProcessing)
			{
				yield return null;
			}
			GoBackToHouse();
			yield break;
		}
		block.isProcessing = true;
		block.workerWaitingCount = 0;
		RemoveQueueMark(item);
		PlayWorkEffects(item.name, building != null);
		ResourceDummy resource = item.GetComponent<ResourceDummy>();
		UIProgressBar bar = (resource != null) ? resource.progressBarResource : null;
		if (bar != null)
		{
			bar.Hide(false);
			bar.Value = 0;
		}
		float worked = 0;
		while (worked < workSeconds)
		{
			if (item == null)
			{
				StopWorkEffects();
				GoBackToHouse();
				yield break;
			}
			worked += Time.deltaTime * TimeBuildKeeper.timescale;
			if (bar != null)
			{
				bar.Value = worked / workSeconds;
			}
			yield return null;
		}
		StopWorkEffects();
		if (bar != null)
		{
			bar.Hide(true);
		}
		if (LevelEditor.Instance.wizard.Contains(this)) CureItem(item, block);
		else Finish(item, block, building);
		GoBackToHouse();
		UserInterface.Instance.CheckObjectives();
		AIChecker.Instance.CheckTrappedLater();
	}

	/// <summary>
	/// The work's hits come from the events of animationSfx's clip for the kind of work (played by
	/// AnimationEffect); work on stone, wood and trees also sparkles until it ends.
	/// </summary>
	void PlayWorkEffects(string itemName, bool building)
	{
		string counter = building ? null : UserInterface.Instance.CounterOf(itemName);
		if (counter == "Stone") AnimationEffect.SpawnSparkleStone(gameObject);
		else if (itemName.Contains("Tree")) AnimationEffect.SpawnSparkleTree(gameObject);
		else if (counter == "Wood") AnimationEffect.SpawnSparkleWood(gameObject);
		animationSfx.Play(building ? "sfx_building" : (counter == "Wood" ? "sfx_wood" : "sfx_stone"));
	}

	void StopWorkEffects()
	{
		animationSfx.Stop();
		foreach (Transform each in GetComponentInChildren<Animation>().transform)
		{
			if (each.name.StartsWith("Sparkle")) Destroy(each.gameObject);
		}
	}

	/// <summary>
	/// A building goes up a level; a resource gives its gifts and is used up, or goes to its next
	/// stage; a produced item gives its gifts and goes back to the pool.
	/// </summary>
	void Finish(UIButton item, BlockBehaviour block, BuildingDummy building)
	{
		UserInterface ui = UserInterface.Instance;
		if (building != null)
		{
			block.isProcessing = false;
			if (building.upgradedLevel < block.maxUpgrade)
			{
				if (!building.isAlreadyAddToAchievementWhenUpgrade)
				{
					building.isAlreadyAddToAchievementWhenUpgrade = true;
					ui.AddAndCheckAchievement("1_Building_Enthusiast", "TROPHY_BUILDING_ENTHUSIAST_INFO");
				}
				ui.AddAndCheckAchievement("19_Builder", "TROPHY_BUILDER_INFO");
				LevelEditor.Instance.UpgradeBuilding(item, false);
			}
			else
			{
				item.SetControlState(UIButton.CONTROL_STATE.NORMAL);
			}
			return;
		}
		ui.AddResource(item.name, block.gives, ui.ScreenOf(item.transform.position), true);
		if (item.GetComponent<SpawnItemBehavior>() != null)
		{
			block.isProcessing = false;
			item.SetControlState(UIButton.CONTROL_STATE.NORMAL);
			PathologicalGames.PoolManager.Pools["PoolObject"].Despawn(item.transform.parent);
			return;
		}
		if (item.name.Contains("BigGold"))
		{
			Match stage = Regex.Match(item.name, @"\d+");
			int next = block.isMarkToFullMode ? 4 : (stage.Success ? int.Parse(stage.Value) : 4) - 1;
			item.GetComponent<ResourceDummy>().processResourceSequence = next;
			LevelEditor.Instance.UpgradeResourceForm(item, next);
		}
		else if (block.multiply > 1)
		{
			LevelEditor.Instance.UpgradeResourceForm(item, block.multiply - 1);
		}
		Destroy(item.gameObject);
	}

	/// <summary>
	/// Hands the length of the way to the queued item at the index to LevelEditor.StoreWorkerDistance;
	/// a worker with no way hands the longest, so that when no one has a way one still goes, and
	/// its failed way gives the item back as with a single worker.
	/// </summary>
	public void CheckDistance(List<UIButton> queue, int index)
	{
		if (index < 0 || index >= queue.Count || queue[index] == null)
		{
			return;
		}
		if (TeleportDistance(queue[index])) return;
		List<Vector3> way = AIPathMod.FindPath(transform.position, queue[index].transform.position, queue[index].gameObject, GetComponent<AIPathMod>().cellSize);
		LevelEditor.Instance.StoreWorkerDistance(this, (way != null) ? (int)AIPathMod.PathLength(transform.position, way) : int.MaxValue);
	}

	/// <summary>
	/// Walks back to the given place.
	/// </summary>
	public void ReturningToHouse(Vector3 target)
	{
		charStatus = CharStatus.Returning;
		sequence = 100;
		PlayAnim("lari");
		GetComponent<AIPathMod>().MoveTo(target, null);
	}

	/// <summary>
	/// A worker goes back to the worker house, a wizard to his standing place.
	/// </summary>
	public void GoBackToHouse()
	{
		ReturningToHouse(LevelEditor.Instance.wizard.Contains(this) ? LevelEditor.Instance.wizardStandingPos : LevelEditor.Instance.workerHouseCheckPoint);
	}

	/// <summary>
	/// The duplicated worker finishes the work it is at, then fades for a second and goes; an item
	/// it was walking to is queued again.
	/// </summary>
	IEnumerator FadeAndGo()
	{
		while (charStatus == CharStatus.Walking_To_Building && buttonProcessItem != null && buttonProcessItem.GetComponent<BlockBehaviour>().isProcessing)
		{
			yield return null;
		}
		GetComponent<AIPathMod>().canMove = false;
		if (charStatus == CharStatus.Walking_To_Building && buttonProcessItem != null && !buttonProcessItem.GetComponent<BlockBehaviour>().isProcessing)
		{
			LevelEditor.Instance.queueItem.Add(buttonProcessItem);
		}
		for (float t = 0; t < 1; t += Time.deltaTime)
		{
			if (characterSkin != null)
			{
				characterSkin.material.color = new Color(1, 1, 1, 1 - t);
			}
			yield return null;
		}
		Destroy(gameObject);
	}

	/// <summary>
	/// Moves the character from the pad to the level's other pad, from where it goes on; both
	/// flags stay set until it has stepped off that pad.
	/// </summary>
	public void Teleport(GameObject pad)
	{
		isTeleporting = true;
		isStillTeleporting = true;
		StartCoroutine(TeleportToOtherPad(pad));
	}

	GameObject arrivalPad = null;

	IEnumerator TeleportToOtherPad(GameObject pad)
	{
		GameObject other = OtherPad(pad);
		yield return new WaitForSeconds(0.5f);
		if (other != null)
		{
			transform.position = new Vector3(other.transform.position.x, transform.position.y, other.transform.position.z);
		}
		GetComponent<TeleportBehave>().TeleportSuccess();
		if (charStatus == CharStatus.Walking_To_Building && buttonProcessItem != null)
		{
			GetComponent<AIPathMod>().MoveTo(buttonProcessItem.transform.position, buttonProcessItem.gameObject);
		}
		else
		{
			GoBackToHouse();
		}
		arrivalPad = other;
	}

	/// <summary>
	/// Off the pad it came out of, or off a pad it went no way through, the character is through:
	/// the pads take it again.
	/// </summary>
	void OnTriggerExit(Collider other)
	{
		if (other.tag == "Teleport" && (arrivalPad == null || other.gameObject == arrivalPad))
		{
			arrivalPad = null;
			GetComponent<TeleportBehave>().TeleportSuccess();
			GetComponent<TeleportBehave>().countTeleport = 0;
			isStillTeleporting = false;
		}
	}

	static GameObject OtherPad(GameObject pad)
	{
		foreach (GameObject each in GameObject.FindGameObjectsWithTag("Teleport"))
		{
			if (each != pad) return each;
		}
		return null;
	}

	/// <summary>
	/// With the portals open: the pad to go into (the nearer first) whose twin has a way on to the
	/// goal, and the length of the whole way; null when there is none.
	/// </summary>
	GameObject PadTowards(Vector3 goal, GameObject goalObject, out float length)
	{
		length = 0;
		if (!LevelEditor.Instance.isTeleportMode || isTeleporting) return null;
		List<GameObject> pads = new List<GameObject>(GameObject.FindGameObjectsWithTag("Teleport"));
		pads.Sort(delegate(GameObject a, GameObject b) { return Vector3.Distance(transform.position, a.transform.position).CompareTo(Vector3.Distance(transform.position, b.transform.position)); });
		float cellSize = GetComponent<AIPathMod>().cellSize;
		foreach (GameObject pad in pads)
		{
			GameObject other = OtherPad(pad);
			List<Vector3> into = (other != null) ? AIPathMod.FindPath(transform.position, pad.transform.position, pad, cellSize) : null;
			List<Vector3> outOf = (into != null) ? AIPathMod.FindPath(other.transform.position, goal, goalObject, cellSize) : null;
			if (outOf != null)
			{
				length = AIPathMod.PathLength(transform.position, into) + AIPathMod.PathLength(other.transform.position, outOf);
				return pad;
			}
		}
		return null;
	}

	/// <summary>
	/// A way that only goes through the open portals leads first to the pad it enters.
	/// </summary>
	bool WalkToTeleport()
	{
		bool toItem = charStatus == CharStatus.Walking_To_Building && buttonProcessItem != null;
		if (!toItem && charStatus != CharStatus.Returning) return false;
		float length;
		GameObject pad = toItem ? PadTowards(buttonProcessItem.transform.position, buttonProcessItem.gameObject, out length)
			: PadTowards(LevelEditor.Instance.wizard.Contains(this) ? LevelEditor.Instance.wizardStandingPos : LevelEditor.Instance.workerHouseCheckPoint, null, out length);
		if (pad == null) return false;
		GetComponent<AIPathMod>().MoveTo(pad.transform.position, pad);
		return true;
	}

	/// <summary>
	/// An item the scan found no way to, reached through the open portals: that way's length.
	/// </summary>
	bool TeleportDistance(UIButton item)
	{
		float length;
		if (AIChecker.Instance.GetPath(item.gameObject) != null || PadTowards(item.transform.position, item.gameObject, out length) == null) return false;
		LevelEditor.Instance.StoreWorkerDistance(this, (int)length);
		return true;
	}

	/// <summary>
	/// Steps off a pad that closed under it and goes home.
	/// </summary>
	public void FleeFromTeleport()
	{
		GetComponent<AIPathMod>().canSearch = true;
		GoBackToHouse();
	}

	/// <summary>
	/// A goblin or the witch walks to the item it is after, and is Idle again when there.
	/// </summary>
	public void WalkToTarget(UIButton item)
	{
		charStatus = CharStatus.Walking_To_Building;
		buttonProcessItem = null;
		PlayAnim("lari");
		GetComponent<AIPathMod>().MoveTo(item.transform.position, item.gameObject);
	}

	/// <summary>
	/// A wizard's work: a poisoned item loses its poison, its tag and its poison sprite; a frozen
	/// house gets its own form back. The wizard dispatch is free again; a cured building counts for Good Doer.
	/// </summary>
	void CureItem(UIButton item, BlockBehaviour block)
	{
		block.isProcessing = false;
		item.SetControlState(UIButton.CONTROL_STATE.NORMAL);
		if (item.tag.Contains("Frozen"))
		{
			LevelEditor.Instance.RestoreBuilding(item);
		}
		else
		{
			block.poison = 0;
			item.tag = (item.GetComponent<BuildingDummy>() != null) ? "Building" : "Untagged";
			foreach (PackedSprite sprite in item.GetComponentsInChildren<PackedSprite>())
			{
				if (sprite.name.Contains("Poison")) sprite.Hide(true);
			}
		}
		LevelEditor.Instance.wizardSequence = 0;
		if (item.GetComponent<BuildingDummy>() != null)
		{
			UserInterface.Instance.AddAndCheckAchievement("22_Good_Doer", "TROPHY_GOOD_DOER_INFO");
		}
	}

	/// <summary>
	/// The character stays where it is and no longer counts among the free ones.
	/// </summary>
	public void SetCharacterTrapped()
	{
		if (charStatus != CharStatus.Trapped)
		{
			if (LevelEditor.Instance.worker.Contains(this))
			{
				GlobalDefines.Instance.HaveWorker--;
				UserInterface.Instance.AddAndCheckAchievement("21_Oops", "TROPHY_OOPS_INFO");
			}
			else if (LevelEditor.Instance.wizard.Contains(this))
			{
				GlobalDefines.Instance.HaveWizard--;
			}
		}
		charStatus = CharStatus.Trapped;
		AIPathMod mover = GetComponent<AIPathMod>();
		if (mover != null)
		{
			mover.canMove = false;
		}
	}
}
