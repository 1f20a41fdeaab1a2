/// <summary>
/// Tutorial steps. Building is the first step (1); LevelEditor.CallNextTutorial goes on with 2.
/// </summary>
public enum TutorialMode {
	Building = 1
}
