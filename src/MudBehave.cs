using UnityEngine;

/// <summary>
/// Halves a walker's speed while it is in the mud and plays alternating footstep sounds.
/// </summary>
public class MudBehave : MonoBehaviour 
{
	protected float normalSpeed = 0.0f;
	protected int walkersInMud = 0;

	void Start()
	{
		
	}
	
	void OnTriggerEnter(Collider collideObject)
	{
		// A path point entering is not a walker, as on exit.
		if (collideObject.name.Contains("PathPoint"))
		{
			return;
		}

		// Fairies and wizards are not slowed by the mud.
		if (!(collideObject.name.Contains("Fairy")) && !(collideObject.name.Contains("Wizard")))
		{
			// The walker's default speed is stored here and restored on exit, not the speed it had
			// on entry.
			normalSpeed = collideObject.transform.GetComponent<CharacterBehavior>().defaultSpeed;
			collideObject.transform.GetComponent<AIPathMod>().speed = collideObject.transform.GetComponent<AIPathMod>().speed/2;
			// The footsteps start with the first walker in the mud and stop when the last one leaves.
			if (walkersInMud++ == 0)
			{
				InvokeRepeating("PlayLeftFootAtMud", 0, 0.7f);
				// Both sounds repeat every 0.7 s; the 0.5 s offset makes the footsteps alternate.
				InvokeRepeating("PlayRightFootAtMud", 0.5f, 0.7f);
			}
		}
	}
	
	void PlayLeftFootAtMud ()
	{
		AudioMaxi.PlaySFX ("mud l");
	}
	
	void PlayRightFootAtMud ()
	{
		AudioMaxi.PlaySFX ("mud r");
	}
	
	void OnDestroy ()
	{
		CancelInvoke ("PlayLeftFootAtMud");
		CancelInvoke ("PlayRightFootAtMud");
	}
	
	void OnTriggerExit(Collider collideObject)
	{
		// Leaving a path point is not a walker leaving, so nothing is reset.
		if (collideObject.name.Contains("PathPoint"))
		{
			return;	
		}

		if (!(collideObject.name.Contains("Fairy")) && !(collideObject.name.Contains("Wizard")))
		{
			if (--walkersInMud == 0)
			{
				CancelInvoke ("PlayLeftFootAtMud");
				CancelInvoke ("PlayRightFootAtMud");
			}
			
			collideObject.transform.GetComponent<AIPathMod>().speed = normalSpeed;
		}
	}
}
