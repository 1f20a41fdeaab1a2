// Stand-in for the Google Play OBB Downloader plug-in: expansion files are looked for in a folder the host
// chooses; fetching downloads nothing.
using System.IO;
using UnityEngine;

public static class GooglePlayDownloader
{
	/// <summary>Set by the host: the folder holding the expansion files; null means no expansion folder (no external storage).</summary>
	public static string ExpansionFolder = null;

	public static bool RunningOnAndroid()
	{
		return Application.platform == RuntimePlatform.Android;
	}

	public static string GetExpansionFilePath()
	{
		return ExpansionFolder;
	}

	public static string GetMainOBBPath(string expansionFilePath)
	{
		return FindOBB(expansionFilePath, "main");
	}

	public static string GetPatchOBBPath(string expansionFilePath)
	{
		return FindOBB(expansionFilePath, "patch");
	}

	/// <summary>Starts the download of the missing expansion files: here nothing arrives.</summary>
	public static void FetchOBB()
	{
	}

	private static string FindOBB(string folder, string kind)
	{
		if (folder == null || !Directory.Exists(folder))
		{
			return null;
		}
		string[] found = Directory.GetFiles(folder, kind + ".*.obb");
		System.Array.Sort(found);
		return found.Length > 0 ? found[0] : null;
	}
}
