using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Static store for the profile list; numLastId indexes playerName and SaveStructure builds its
/// file path from that entry.
/// </summary>
public class ProfileStructure : MonoBehaviour
{
	
	public static int numLastId = -1;	// banyak nya player yang ada di HP, dan ID yang terakhir di pakai 
	public static List<string> playerName = new List<string>();	// nama player

	// HARUS SAMA DENGAN NAMA DI SaveStructure :
	protected static string path = string.Empty;
	protected static string fileName = "profile_list.dat";
		
		
	// ES2 Tagging and Overwrite System
		public static void Save()
		{
			path = GlobalSettings.Instance.FILE_LOCATION + "/" + fileName;
			ES2.Save(numLastId, path + "?tag=numLastId"  + GlobalSettings.Instance.TAG_TO_ENCRYPT);
			ES2.Save(playerName, path + "?tag=playerName"  + GlobalSettings.Instance.TAG_TO_ENCRYPT);
			
		}
		
		public static void Load()
		{
			path = GlobalSettings.Instance.FILE_LOCATION + "/" + fileName;
			
			try
			{
				// With no saved numLastId, both fields keep their defaults (-1 and an empty list).
				if(ES2.Exists(path + "?tag=numLastId" + GlobalSettings.Instance.TAG_TO_ENCRYPT))
				{						
					numLastId = ES2.Load<int>(path + "?tag=numLastId" + GlobalSettings.Instance.TAG_TO_ENCRYPT);
					playerName =	ES2.LoadList<string>(path + "?tag=playerName"  + GlobalSettings.Instance.TAG_TO_ENCRYPT);
				}
			}catch(System.Exception e)
			{
				print (e.ToString());
				// A load failure drops the whole profile file and rewrites it from whatever values
				// are still in memory, so numLastId and playerName may be partly loaded.
				ES2.Delete(path);
				Save();
			}
		
		}


	// END ES2 Tagging and Overwrite System
}
