/*
 * Keeps one player's game progress in static fields and writes them to that player's own ES2 file,
 * found through ProfileStructure's name list and current index. Each field goes under its own tag
 * in that file, with GlobalSettings' encryption suffix added to every tag. Load needs
 * ProfileStructure loaded first so the player name and index are set. If any read fails, Load
 * deletes the file and saves the current in-memory values in its place.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;


public class SaveStructure : MonoBehaviour {
	public static bool skipTutorial = false;
	public static int levelNow = 0;			// level to reachieved
	public static int openedLevel = 1;
	/// <summary>
	/// Each of the 45 slots is saved as an int under its own indexed tag, such as levelStatuses[3],
	/// so this length sets how many tags Save and Load touch.
	/// </summary>
	public static LevelStatus[] levelStatuses = new LevelStatus[45];
	// GAME
	public static int gameLevel = 0;
	public static Dictionary<string, int> achievement = new Dictionary<string, int>();
	public static Dictionary<string, int> achievementCount = new Dictionary<string, int>();

	// Save Directory
	protected static string path = string.Empty;
	// HARUS SAMA DENGAN NAMA DI ProfileStructure :
	protected static string fileName = "u_";
	protected static string extName = ".dat";
	
	
	// ES2 Tagging and Overwrite System
	public static void Save()
	{
		// For a player named P1 the file is FILE_LOCATION/u_P1.dat, so numLastId must be a valid
		// index into playerName before this runs.
		path = GlobalSettings.Instance.FILE_LOCATION + "/" + fileName + ProfileStructure.playerName[ProfileStructure.numLastId] + extName;
		ES2.Save(levelNow, path + "?tag=levelNow" + GlobalSettings.Instance.TAG_TO_ENCRYPT);
		ES2.Save(achievement, path + "?tag=achievement"  + GlobalSettings.Instance.TAG_TO_ENCRYPT);
		ES2.Save(achievementCount, path + "?tag=achievementCount"  + GlobalSettings.Instance.TAG_TO_ENCRYPT);
		ES2.Save(gameLevel, path + "?tag=gameLevel"  + GlobalSettings.Instance.TAG_TO_ENCRYPT);
		ES2.Save(openedLevel, path + "?tag=openedLevel"  + GlobalSettings.Instance.TAG_TO_ENCRYPT);

		ES2.Save(skipTutorial, path + "?tag=skipTutorial"  + GlobalSettings.Instance.TAG_TO_ENCRYPT);

		for(int i = 0 ; i< levelStatuses.Length; i++){
			ES2.Save(
				(int) levelStatuses[i], 
				path + "?tag=levelStatuses[" + i + "]" + GlobalSettings.Instance.TAG_TO_ENCRYPT
				);
		}
	}
	
	public static void DeletePlayer(int idxPlayer){
		// Only the player's progress file is deleted; the name stays in
		// ProfileStructure.playerName.
		path = GlobalSettings.Instance.FILE_LOCATION + "/" + fileName + ProfileStructure.playerName[idxPlayer] + extName;
		ES2.Delete(path);
	}
	
	public static void Load()
	{
		// Hanya jika Profile nya ad, baru Load ini
		if( ProfileStructure.playerName.Count > 0){
			path = GlobalSettings.Instance.FILE_LOCATION + "/" + fileName + ProfileStructure.playerName[ProfileStructure.numLastId] + extName;
			try
			{
				// The levelNow tag marks a file that has been saved before; if it is absent, every
				// field keeps its current value.
				if(ES2.Exists(path + "?tag=levelNow" + GlobalSettings.Instance.TAG_TO_ENCRYPT))
				{						
					levelNow = ES2.Load<int>(path + "?tag=levelNow" + GlobalSettings.Instance.TAG_TO_ENCRYPT);
					achievement = ES2.LoadDictionary<string, int>(path + "?tag=achievement"  + GlobalSettings.Instance.TAG_TO_ENCRYPT);
					achievementCount = ES2.LoadDictionary<string, int>(path + "?tag=achievementCount"  + GlobalSettings.Instance.TAG_TO_ENCRYPT);
					gameLevel =	ES2.Load<int>(path + "?tag=gameLevel"  + GlobalSettings.Instance.TAG_TO_ENCRYPT);
					openedLevel =	ES2.Load<int>(path + "?tag=openedLevel"  + GlobalSettings.Instance.TAG_TO_ENCRYPT);
					skipTutorial =	ES2.Load<bool>(path + "?tag=skipTutorial" + GlobalSettings.Instance.TAG_TO_ENCRYPT);

					for(int i = 0 ; i< levelStatuses.Length; i++){
						levelStatuses[i] = (LevelStatus)
							ES2.Load<int>(path + "?tag=levelStatuses[" + i + "]" + GlobalSettings.Instance.TAG_TO_ENCRYPT);
					}
				} 
			}catch(System.Exception e)
			{
				print (e.ToString());
				// Fields read before the failure keep their loaded values, and Save rewrites the
				// whole file from them.
				ES2.Delete(path);
				Save();
			}
		}

		
	}

		
	// END ES2 Tagging and Overwrite System
}
