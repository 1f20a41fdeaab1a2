using UnityEngine;
using System.IO;
using System.Collections.Generic;
using JsonFx.Json;

/// <summary>
/// A level's saved layout: its items, starting resources, day and night schedule and timer limits.
/// Save writes the level GlobalDefines.Instance.NowLevel as JSON under the save folder; Load reads
/// that file, else the level shipped in Resources ("Level/levelN"), else an empty level.
/// </summary>
public class EditorStructure {
	/// <summary>
	/// The resources a level starts with.
	/// </summary>
	public class ResourceValue {
		public int food;
		public int wood;
		public int gold;
		public int stone;
		public int mana;
	}

	/// <summary>
	/// What one level file holds, as it is written.
	/// </summary>
	public class LevelData {
		public List<Item> editor = new List<Item>();
		public ResourceValue resourceDefaultValue = new ResourceValue();
		public string timeForDayAndNight = string.Empty;
		public int timerLeft;
		public float silverTimer;
		public float goldTimer;
	}

	public static List<Item> editor = new List<Item>();
	public static ResourceValue resourceDefaultValue = new ResourceValue();
	public static string timeForDayAndNight = string.Empty;	// "+"-separated day/night points
	public static int timerLeft = 0;						// the level's time limit
	public static float silverTimer = 0f;					// medal limits on the timer
	public static float goldTimer = 0f;

	protected static string folderName = "Level";

	/// <summary>
	/// The saved file of a level: "Level/levelN.json" in the save folder.
	/// </summary>
	protected static string GetPath(int level)
	{
		return GlobalSettings.Instance.FILE_LOCATION + folderName + "/level" + level + ".json";
	}

	public static void Save()
	{
		LevelData data = new LevelData();
		data.editor = editor;
		data.resourceDefaultValue = resourceDefaultValue;
		data.timeForDayAndNight = timeForDayAndNight;
		data.timerLeft = timerLeft;
		data.silverTimer = silverTimer;
		data.goldTimer = goldTimer;

		string path = GetPath(GlobalDefines.Instance.NowLevel);
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		File.WriteAllText(path, JsonWriter.Serialize(data));
	}

	public static void Load()
	{
		string json = null;
		string path = GetPath(GlobalDefines.Instance.NowLevel);
		if (File.Exists(path))
		{
			json = File.ReadAllText(path);
		}
		else
		{
			TextAsset txt = Resources.Load(folderName + "/level" + GlobalDefines.Instance.NowLevel, typeof(TextAsset)) as TextAsset;
			if (txt != null)
				json = txt.text;
		}

		LevelData data = null;
		if (json != null)
		{
			try
			{
				data = JsonReader.Deserialize<LevelData>(json);
			}catch(System.Exception e)
			{
				Debug.LogError("[EditorStructure] level " + GlobalDefines.Instance.NowLevel + " cannot be read: " + e.Message);
			}
		}
		// A level with no file loads empty, with zero resources and limits.
		if (data == null)
			data = new LevelData();

		editor = data.editor != null ? data.editor : new List<Item>();
		resourceDefaultValue = data.resourceDefaultValue != null ? data.resourceDefaultValue : new ResourceValue();
		timeForDayAndNight = data.timeForDayAndNight != null ? data.timeForDayAndNight : string.Empty;
		timerLeft = data.timerLeft;
		silverTimer = data.silverTimer;
		goldTimer = data.goldTimer;
	}
}
