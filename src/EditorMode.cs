/// <summary>
/// Which palette panel the level editor has open; None when no panel is open.
/// </summary>
public enum EditorMode {
	None,
	Block,
	Worker,
	Upgrade,
	Objective
}
