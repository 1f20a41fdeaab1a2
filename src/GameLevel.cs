/// <summary>
/// The game level (difficulty) a player chose, stored as SaveStructure.gameLevel.
/// </summary>
public enum GameLevel {
}
