using UnityEngine;

/// <summary>
/// Brings a goblin or the witch into the level. PlayPressed sets sequence 100, waiting to appear.
/// </summary>
public class EnemySpawnBehave : MonoBehaviour
{
	[HideInInspector]
	public int sequence = 0;
}
