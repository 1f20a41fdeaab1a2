/// <summary>
/// Where the options screen was opened from: the main menu, or the pause menu of a level.
/// </summary>
public enum OptionMode {
	MainMenu,
	Game
}
