/// <summary>
/// A level's medal on the world map. SaveStructure stores it as an int, so the order is part of the
/// save files: Present (open, no medal yet) is 0.
/// </summary>
public enum LevelStatus {
	Present,
	Bronze,
	Silver,
	Gold
}
