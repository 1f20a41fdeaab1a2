using UnityEngine;

/// <summary>
/// Moves a character to its target on a way around the blocks, at speed times
/// TimeSpeedKeeper.timescale.
/// </summary>
public class AIPathMod : MonoBehaviour
{
	public float speed = 0.0f;
	[HideInInspector]
	public bool canMove = true;
	[HideInInspector]
	public bool canSearch = true;

	public void Start()
	{
		CharacterBehavior character = GetComponent<CharacterBehavior>();
		if (character != null)
		{
			speed = character.defaultSpeed;
		}
	}
}
