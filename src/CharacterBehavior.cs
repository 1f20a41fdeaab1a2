using UnityEngine;
using System.Collections;
using System.Collections.Generic;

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
	}

	/// <summary>
	/// Turns to the item and works it, then goes home.
	/// </summary>
	public IEnumerator LookTarget(UIButton item)
	{
		yield break;
	}

	/// <summary>
	/// Hands the length of the way to the queued item at the index to LevelEditor.StoreWorkerDistance.
	/// </summary>
	public void CheckDistance(List<UIButton> queue, int index)
	{
		if (index < 0 || index >= queue.Count || queue[index] == null)
		{
			return;
		}
		LevelEditor.Instance.StoreWorkerDistance(this, (int)Vector3.Distance(transform.position, queue[index].transform.position));
	}

	/// <summary>
	/// Walks back to the given place.
	/// </summary>
	public void ReturningToHouse(Vector3 target)
	{
		charStatus = CharStatus.Returning;
	}

	/// <summary>
	/// A worker goes back to the worker house, a wizard to his standing place.
	/// </summary>
	public void GoBackToHouse()
	{
		ReturningToHouse(LevelEditor.Instance.wizard.Contains(this) ? LevelEditor.Instance.wizardStandingPos : LevelEditor.Instance.workerHouseCheckPoint);
	}

	/// <summary>
	/// Moves the character from the pad to the level's other pad.
	/// </summary>
	public void Teleport(GameObject pad)
	{
	}

	public void FleeFromTeleport()
	{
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
