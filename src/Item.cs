/// <summary>
/// One saved object of a level's layout (EditorStructure.editor): its kind, prefab name, place and
/// mirror, and for blocks the costs, gifts and settings of its BlockBehaviour; characters keep
/// their status.
/// </summary>
public class Item {
	public Part part;				// Building unless set
	public string name;				// the prefab under LevelEditor/Building/ or LevelEditor/Resources/
	public CharStatus stat;			// workers, wizards, goblins and the witch
	public float x;
	public float y;
	public float z;
	public float scaleX;			// negative mirrors the object

	public int needWorker;
	public int needFood;
	public int needGold;
	public int needWood;
	public int needStone;
	public int needMana;
	public int give;
	public int give2;
	public int poison;
	public int maxUpgrade;
	public int startLevel;
	public bool hidden;
	public int setObjective;		// 0: not an objective
}
