/// <summary>
/// The edition the game runs as. Demo is the default; only a phone's saved premium flag makes it
/// Full. Editor is the level scene opened as the level editor.
/// </summary>
public enum GameStatus {
	Full,
	Demo,
	Free,
	Editor
}
