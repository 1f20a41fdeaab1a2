using UnityEngine;

/// <summary>
/// Brings a goblin or the witch into the level. PlayPressed sets sequence 100, waiting to appear;
/// then it walks to an item (200) and holds it or freezes it (300) until a click sends it home
/// (400), where it vanishes and waits again. Its time runs on TimeFreezeKeeper.
/// </summary>
public class EnemySpawnBehave : MonoBehaviour
{
	public float waitTime = 10.0f;

	[HideInInspector]
	public int sequence = 0;
	[HideInInspector]
	public UIButton target = null;
	/// <summary>
	/// A goblin that has held an item in this level.
	/// </summary>
	[HideInInspector]
	public bool hasHeld = false;

	protected CharacterBehavior character;
	protected float waited = 0.0f;
	protected bool isFrozen = false;

	public void Start()
	{
		character = GetComponent<CharacterBehavior>();
	}

	public void Update()
	{
		if (sequence == 0 || UserInterface.Instance.sequence != 0 || UserInterface.Instance.isWin)
		{
			return;
		}
		// The freeze power-up stops the enemy where it is.
		AIPathMod mover = GetComponent<AIPathMod>();
		if (mover != null && isFrozen != (TimeFreezeKeeper.timescale <= 0))
		{
			isFrozen = !isFrozen;
			mover.canMove = !isFrozen;
		}
		if (sequence >= 200 && sequence < 400 && character.userClicked)
		{
			SentAway();
			return;
		}
		switch (sequence)
		{
		case 100:
			waited += TimeFreezeKeeper.deltaTime;
			if (waited >= waitTime && PickTarget())
			{
				Appear(true);
				character.WalkToTarget(target);
				sequence = 200;
			}
			break;
		case 200:
			if (target == null)
			{
				// The item went before the enemy reached it.
				sequence = 100;
				Appear(false);
			}
			else if (character.charStatus == CharStatus.Idle)
			{
				Hold();
				sequence = 300;
			}
			break;
		case 400:
			if (character.charStatus == CharStatus.Idle)
			{
				// Home again: it vanishes and frees its item.
				if (target != null)
				{
					target.GetComponent<ResourceDummy>().enemyMarkThisTarget = false;
					target.controlIsEnabled = true;
					target = null;
				}
				Appear(false);
				character.userClicked = false;
				waited = 0.0f;
				sequence = 100;
			}
			break;
		}
	}

	/// <summary>
	/// A goblin takes the nearest resource no other enemy holds; the witch the nearest house that
	/// has a frozen form.
	/// </summary>
	bool PickTarget()
	{
		LevelEditor editor = LevelEditor.Instance;
		bool isWitch = editor.witch.Contains(character);
		GameObject parent = isWitch ? editor.buildingParent : editor.resourcesParent;
		float best = float.MaxValue;
		target = null;
		foreach (BlockBehaviour block in parent.GetComponentsInChildren<BlockBehaviour>())
		{
			UIButton button = block.GetComponent<UIButton>();
			if (button == null || block.hidden || block.isProcessing || editor.queueItem.Contains(button) || button.controlState == UIButton.CONTROL_STATE.DISABLED) continue;
			if (isWitch)
			{
				if (!block.name.Contains("House") || block.tag != "Building" || Resources.Load("LevelEditor/Building/" + block.name + "Frozen") == null) continue;
			}
			else if (block.GetComponent<ResourceDummy>() == null || block.GetComponent<ResourceDummy>().enemyMarkThisTarget)
			{
				continue;
			}
			float distance = Vector3.Distance(transform.position, block.transform.position);
			if (distance < best)
			{
				best = distance;
				target = button;
			}
		}
		if (target != null && !isWitch)
		{
			target.GetComponent<ResourceDummy>().enemyMarkThisTarget = true;
		}
		return target != null;
	}

	/// <summary>
	/// The goblin holds its item (it takes no clicks); the witch freezes her house.
	/// </summary>
	void Hold()
	{
		if (LevelEditor.Instance.witch.Contains(character))
		{
			if (!target.tag.Contains("Frozen")) LevelEditor.Instance.UpgradeToFrozen(target);
			target = null;
		}
		else
		{
			target.controlIsEnabled = false;
			hasHeld = true;
		}
	}

	void SentAway()
	{
		// A goblin that stepped on a teleport pad went home by itself.
		TeleportBehave pad = GetComponent<TeleportBehave>();
		if (pad == null || !pad.isTriggerTeleport)
		{
			if (LevelEditor.Instance.witch.Contains(character))
			{
				UserInterface.Instance.AddAndCheckAchievement("17_Witch_Hunter", "TROPHY_WITCH_HUNTER_INFO");
			}
			else
			{
				UserInterface.Instance.AddAndCheckAchievement("15_Goblins_Everywhere", "TROPHY_GOBLINS_EVERYWHERE_INFO");
				UserInterface.Instance.AddAndCheckAchievement("16_Shoo_Shoo", "TROPHY_SHOO_SHOO_INFO");
				UserInterface.Instance.AddAndCheckAchievement("18_No_Mercy", "TROPHY_NO_MERCY_INFO");
			}
		}
		sequence = 400;
	}

	/// <summary>
	/// Shows or hides the enemy: skin, shadow and its click button.
	/// </summary>
	void Appear(bool isShown)
	{
		character.characterSkin.enabled = isShown;
		character.charShadow.Hide(!isShown);
		foreach (UIButton button in GetComponentsInChildren<UIButton>())
		{
			if (!button.name.Contains("Button")) continue;
			button.GetComponent<BoxCollider>().enabled = isShown;
			button.controlIsEnabled = isShown;
		}
		if (!isShown)
		{
			transform.position = character.startPosition;
		}
	}
}
