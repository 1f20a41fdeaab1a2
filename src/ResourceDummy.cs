using UnityEngine;

/// <summary>
/// What a resource carries beside its BlockBehaviour: its work progress bar, the stage of a
/// resource used up in stages (BigGold), and whether an enemy already holds it.
/// </summary>
public class ResourceDummy : MonoBehaviour
{
	public UIProgressBar progressBarResource;
	[HideInInspector]
	public int processResourceSequence = 0;
	[HideInInspector]
	public bool enemyMarkThisTarget = false;
}
