/// <summary>
/// The kind of a saved level item. Building must stay the default value: SaveEditor leaves the
/// part of buildings unset.
/// </summary>
public enum Part {
	Building,
	Resource,
	Worker,
	Wizard,
	Goblin,
	Witch
}
