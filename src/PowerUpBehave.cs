using UnityEngine;

/// <summary>
/// The level's power-up buttons; each turns one of LevelEditor's modes on for its time.
/// </summary>
public class PowerUpBehave : MonoBehaviour
{
	[HideInInspector]
	public bool isSafeToClickTimeController = true;

	protected static PowerUpBehave instance = null;
	public static PowerUpBehave Instance
	{
		get { return instance; }
	}

	public void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// Shows the power-up buttons that the level offers.
	/// </summary>
	public void GeneratePowerUp()
	{
	}
}
