/// <summary>
/// What a character (worker, wizard, goblin, witch) is doing. Idle is the default, so a saved
/// character without a status loads idle.
/// </summary>
public enum CharStatus {
	Idle,
	Trapped,
	WaitingToWork,
	Walking_To_Building,
	Returning,
	FleeToIdle,
	FleeToTrapped
}
