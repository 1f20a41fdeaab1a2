/*
 * Shows a pooled item that a building spawned and, in magnet mode, sends the item's value to the
 * worker house. OnSpawned starts ShowObject, which takes about 1.2 seconds: it plays a spawn
 * animation picked by the building's x mirror, shows the Base button transparent and then opaque,
 * and finally re-enables the collider and the button and sets sequence to 100. At 100, LateUpdate
 * keeps Base opaque and, in magnet mode, starts SpawnValueToHouse once by resetting sequence to 0.
 * OnDespawned frees the building's processing sequence and hides the buttons.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class SpawnItemBehavior : MonoBehaviour
{
	[HideInInspector]
	public BuildingDummy refBuilding;
	protected int sequence = 0;
	protected Transform effectMagnet;
	
	public void Start()
	{
		
	}

	void OnSpawned()
	{
		StartCoroutine(ShowObject());
	}

	void OnDespawned()
	{
		if (refBuilding != null)
		{
			refBuilding.processBuildingSequence = 0;
		}
		
		foreach (UIButton button in GetComponentsInChildren<UIButton>())
		{
			button.Hide(true);
		}
		
		UIButton[] btnList = gameObject.GetComponentsInChildren<UIButton>();
		// Only the first button named Queue is destroyed; the break ends the loop after one.
		var queueButtons = btnList.Where(button => button.name == "Queue");
		foreach (UIButton currButton in queueButtons)
		{
			Destroy(currButton.gameObject);
			break;
		}
	}
	
	private IEnumerator ShowObject()
	{
		sequence = 0;
		yield return new WaitForSeconds(0.2f);

		foreach (UIButton eachBtn in transform.GetComponentsInChildren<UIButton>()) {
			if (eachBtn.name.Contains("Base")) {
				eachBtn.Hide(false);
				// Base is made visible at alpha 0 and becomes opaque after the second wait.
				eachBtn.SetColor(new Color(1, 1, 1, 0.0f));
				break;
			}
		}
		this.GetComponent<Animation>().playAutomatically = true;
		// A mirrored building (negative x scale) plays SpawnItem2, otherwise SpawnItem, so
		// refBuilding must be assigned by the end of the first wait.
		this.GetComponent<Animation>().Play(refBuilding.transform.localScale.x < 0 ? "SpawnItem2" : "SpawnItem");

		if (LevelEditor.Instance.isMagnetMode) {
			// In magnet mode, an item under a Spawn-tagged parent stays unclickable until this
			// coroutine re-enables it at the end.
			if (this.transform.parent.tag.Contains("Spawn")) {
				this.GetComponent<BoxCollider>().enabled = false;
				this.GetComponent<UIButton>().controlIsEnabled = false;
			}
		}
		
		yield return new WaitForSeconds(0.2f);
		
		foreach (UIButton obj in this.GetComponentsInChildren<UIButton>())
		{
			obj.Hide(false);
		}

		foreach (UIButton eachBtn in transform.GetComponentsInChildren<UIButton>()) {
			if (eachBtn.name.Contains("Base")) {
				eachBtn.Hide(false);
				eachBtn.SetColor(new Color(1, 1, 1, 1));
				break;
			}
		}

		// After 0.8 more seconds Base is forced opaque again, and then the item becomes clickable
		// and no longer enemy-marked.
		yield return new WaitForSeconds(0.8f);

		foreach (UIButton eachBtn in transform.GetComponentsInChildren<UIButton>()) {
			if (eachBtn.name.Contains("Base")) {
				eachBtn.Hide(false);
				eachBtn.SetColor(new Color(1, 1, 1, 1));
				break;
			}
		}
		this.GetComponent<BlockBehaviour>().isProcessing = false;
		this.GetComponent<ResourceDummy>().enemyMarkThisTarget = false;
		this.GetComponent<BoxCollider>().enabled = true;
		this.GetComponent<UIButton>().controlIsEnabled = true;
		// Sequence 100 hands control to LateUpdate, which checks it every frame.
		sequence = 100;
	}
	
	public void LateUpdate()
	{
		switch (sequence) 
		{
		case 0:
			break;
		case 100:
			foreach (UIButton eachBtn in transform.GetComponentsInChildren<UIButton>())
			{
				if (eachBtn.name.Contains("Base"))
				{
					// SetColor is called only when Base is not already opaque white.
					if (eachBtn.color != new Color(1, 1, 1, 1))
					{
						eachBtn.SetColor(new Color(1, 1, 1, 1));
					}
					break;
				}
			}

			if (LevelEditor.Instance.isMagnetMode)
			{
				// Disabling the collider and resetting sequence to 0 make this branch start the
				// magnet coroutine just once per show.
				this.GetComponent<BoxCollider>().enabled = false;

				StartCoroutine(SpawnValueToHouse());

				sequence = 0;
			}
			break;
		}
	}

	private IEnumerator SpawnValueToHouse()
	{
		// The random 0.1 to 0.5 second delay keeps several items in magnet mode from collecting on
		// the same frame.
		yield return new WaitForSeconds(Random.Range(0.1f, 0.5f));
		
		effectMagnet = PathologicalGames.PoolManager.Pools["PoolObject"].Spawn(UserInterface.Instance.spawnEffectMagnet, gameObject.transform.position, Quaternion.identity);
		if (effectMagnet != null)
		{
			effectMagnet.name = "EffectMagnet";
			// The effect is lifted to height 3, turned to (30, 45, 0), faded toward transparent
			// and returned to the pool after 2 seconds.
			effectMagnet.transform.localPosition = new Vector3(effectMagnet.transform.localPosition.x, 3.0f, effectMagnet.transform.localPosition.z);
			effectMagnet.transform.localEulerAngles = new Vector3(30f, 45f, 0);
			effectMagnet.GetComponent<PackedSprite>().PlayAnim(0);
			effectMagnet.GetComponent<PackedSprite>().SetColor(new Color(1,1,1,1));
			
			FadeSprite.Do(effectMagnet.GetComponent<PackedSprite>(), EZAnimation.ANIM_MODE.By, new Color(1,1,1,1), new Color(1,1,1,0), EZAnimation.linear, 1, 1, null, null);
			PathologicalGames.PoolManager.Pools["PoolObject"].Despawn(effectMagnet, 2.0f);
		}

		AudioMaxi.PlaySFX("magnet");
		// The item leaves the editor's queue, and its gives amount is added as a resource at the
		// worker house position.
		LevelEditor.Instance.queueItem.Remove(this.GetComponent<UIButton>());
		UserInterface.Instance.AddResource(gameObject.name, this.GetComponent<BlockBehaviour>().gives, LevelEditor.Instance.workerHousePos, true);
		
		foreach (UIButton eachBtn in transform.GetComponentsInChildren<UIButton>())
		{
			if (eachBtn.name.Contains("Base"))
			{
				FadeSprite.Do(eachBtn, EZAnimation.ANIM_MODE.To, new Color(1, 1, 1, 0), EZAnimation.linear, 1.0f, 0f, null, null);
				// Base fades out over 1 second, and the parent, not this object, goes back to the
				// pool after 1 second.
				PathologicalGames.PoolManager.Pools["PoolObject"].Despawn(transform.parent, 1.0f);
				break;
			}
		}
	}
}
