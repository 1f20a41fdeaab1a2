/*
 * Holds one lazily created set of game settings: the first construction, usually through Instance,
 * records Unity's persistent data path as the file location and appends the developer name to the
 * encryption tag, which callers then read through the getters.
 */
using UnityEngine;

public class GlobalSettings {

	#region singleton

	public GlobalSettings() {
		// A second construction only logs an error and returns unregistered, so Instance keeps
		// serving the first object and its values.
		if (instance != null) {
			// cannot have two instances
			Debug.LogError ("Cannot have two instances of singleton. Self destruction in 3...");
			return;
		}

		_FileLocation = Application.persistentDataPath + "/";
		instance = this;

		tagToEncrypt += developerName;
	}

	protected static GlobalSettings instance = null;

	public static GlobalSettings Instance {
		get { 
			if (instance == null) {
				new GlobalSettings ();
			}

			return instance;
		}	
	}

	private void OnDestroy() {
		instance = null;
	}


	#endregion

	#region Setting variables

	protected string _FileLocation = string.Empty;
	protected bool isFinishedLoad = false;
	protected bool isCompressed = false;
	protected string developerName = "Example Studio";
	protected string gameName = "Save The Prince";
	protected string tagToEncrypt = "&encrypt=true&password=";

	#endregion

	#region Getter/Setter
	public string FILE_LOCATION { get { return _FileLocation; } }
	public bool IS_FINISHED_LOAD { 
		get { return isFinishedLoad; }
		set { isFinishedLoad = value; }
	}
	public bool IS_COMPRESSED { get { return isCompressed; } }
	public string TAG_TO_ENCRYPT { get { return tagToEncrypt; } }
	#endregion
}
