/*
 * Reacts when a character stays inside a trigger tagged Teleport, halting its pathing and choosing
 * what CharacterBehavior does next from the character type, the level's teleport mode and the
 * character's status. isTriggerTeleport latches so a stay is handled once, countTeleport limits
 * non-goblins to one reaction per pad, and TeleportSuccess clears the latch and the teleporting
 * flag afterwards. When a character walking to a building is turned back, RestoreObject hands its
 * queued item back to the interface and removes it from the level queue.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

public class TeleportBehave : MonoBehaviour
{
	public bool isTriggerTeleport;
	public GameObject hitWhichTeleport;
	public int countTeleport = 0;
	public void Start()
	{
	}

	public void TeleportSuccess()
	{
		// Clears the pad reference for every character, but goblins keep their latch and flag.
		hitWhichTeleport = null;
		if (!gameObject.name.Contains("Goblin"))
		{
			gameObject.GetComponent<CharacterBehavior>().isTeleporting = false;
			isTriggerTeleport = false;
		}
		
	}
	
	void OnTriggerStay(Collider collideObject)
	{
		
		if (collideObject.tag == "Teleport")
		{
			// countTeleport is reset when the character steps off the pad (CharacterBehavior), so
			// a non-goblin reacts once to each pad it stands on.
			if (countTeleport > 0 && !this.gameObject.name.Contains("Goblin")) return;

			if (gameObject.GetComponent<CharacterBehavior>().charStatus != CharStatus.Trapped)
			{
				if (!isTriggerTeleport)
				{
					countTeleport++;
					isTriggerTeleport = true;
					// Pathing stops before any branch, so even cases that change nothing else
					// leave the character halted.
					gameObject.GetComponent<AIPathMod>().canMove = false;
					gameObject.GetComponent<AIPathMod>().canSearch = false;

					if (gameObject.name.Contains("Goblin"))
					{
						// userClicked guards against sending the goblin home again on a later
						// frame.
						if (!gameObject.GetComponent<CharacterBehavior>().userClicked)
						{
							gameObject.GetComponent<CharacterBehavior>().userClicked = true;
							gameObject.GetComponent<CharacterBehavior>().ReturningToHouse(gameObject.GetComponent<CharacterBehavior>().startPosition);
						}
					}
					else
					{
						if (LevelEditor.Instance.isTeleportMode)
						{
							if (!gameObject.GetComponent<CharacterBehavior>().isTeleporting)
							{
								if (gameObject.GetComponent<CharacterBehavior>().charStatus == CharStatus.Idle)
								{
									gameObject.GetComponent<CharacterBehavior>().GoBackToHouse();
								}
								else
								{
									gameObject.GetComponent<CharacterBehavior>().GetComponent<AIPathMod>().canMove = false;
									// Records which pad the character is teleporting through;
									// TeleportSuccess sets it back to null.
									hitWhichTeleport = collideObject.gameObject;
									gameObject.GetComponent<CharacterBehavior>().Teleport(collideObject.gameObject);
								}
							}
						}
						else
						{
							if (!gameObject.GetComponent<CharacterBehavior>().isStillTeleporting)
							{
								if (gameObject.GetComponent<CharacterBehavior>().charStatus == CharStatus.Walking_To_Building)
								{
									// Each handled status below releases the latch; for other
									// statuses it stays set until TeleportSuccess clears it.
									isTriggerTeleport = false;
									gameObject.GetComponent<CharacterBehavior>().charStatus = CharStatus.FleeToIdle;
									RestoreObject();
									gameObject.GetComponent<CharacterBehavior>().GoBackToHouse();
								}
								else if (gameObject.GetComponent<CharacterBehavior>().charStatus == CharStatus.Idle)
								{
									isTriggerTeleport = false;
									gameObject.GetComponent<CharacterBehavior>().GoBackToHouse();
								}
								else if (gameObject.GetComponent<CharacterBehavior>().charStatus == CharStatus.Returning ||
									gameObject.GetComponent<CharacterBehavior>().charStatus == CharStatus.FleeToIdle)
								{
									isTriggerTeleport = false;
									gameObject.GetComponent<CharacterBehavior>().charStatus = CharStatus.FleeToTrapped;
									gameObject.GetComponent<CharacterBehavior>().SetCharacterTrapped();
								}
							}
							
						}
					}

					

				}
			}
		}
	}

	/// <summary>
	/// Assumes buttonProcessItem is set; the null check at its start only guards the state reset.
	/// </summary>
	void RestoreObject()
	{
		if (gameObject.GetComponent<CharacterBehavior>().buttonProcessItem != null)
		{
			gameObject.GetComponent<CharacterBehavior>().buttonProcessItem.SetControlState(UIButton.CONTROL_STATE.NORMAL);
		}

		
       var button = gameObject.GetComponent<CharacterBehavior>().buttonProcessItem;
		//restore object
		if(!button.name.Contains("Direct")){
			// Items whose button name contains Direct are not restored to the interface; the rest
			// are placed at a position derived from the button and the Leveling Camera.
			UserInterface.Instance.RestoreItem(button.GetComponent<BlockBehaviour>(), GameObject.FindGameObjectWithTag("Leveling Camera").transform.InverseTransformDirection(button.transform.position)*2);
		}


		var objects = button.gameObject.GetComponentsInChildren<UIButton>();
		if (button.tag == "Building")
		{
			button.GetComponent<BuildingDummy>().icon.Play();
			button.GetComponent<BuildingDummy>().GetComponentInChildren<PackedSprite>().Hide(false);
		}

		if (button.tag.Contains("Building") && button.GetComponent<BuildingDummy>().icon != null)
		{
			button.GetComponent<BuildingDummy>().icon.GetComponentInChildren<IconUpgrade>().sequence = 0;
		}

		// Only the first child button named Queue is destroyed because of the break.
		foreach(var elem in objects.Where(child => child.name == "Queue")){
			Destroy(elem.gameObject);
			break;
		}
		LevelEditor.Instance.queueItem.Remove(button);
	}


	IEnumerator WaitForAwhileToFlee()
	{
		
		// After a 0.4 second pause, a worker plays its diam1 animation before the character flees.
		yield return new WaitForSeconds(.4F);
		
		if (gameObject.name.Contains("Worker")) {
			gameObject.GetComponentInChildren<Animation>().Play("diam1");
		}
		gameObject.GetComponent<CharacterBehavior>().FleeFromTeleport();
	}
}
