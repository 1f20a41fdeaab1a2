/// <summary>
/// The game level (difficulty) a player chose; only ever cast from SaveStructure.gameLevel, so it
/// names no member.
/// </summary>
public enum GameLevel {
}
