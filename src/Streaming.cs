/*
 * On Android, checks for the main expansion (OBB) file, asks GooglePlayDownloader to fetch it when
 * absent, and loads build scene 1 once it exists. Other platforms load that scene immediately.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class Streaming : MonoBehaviour
{
	IEnumerator Start()
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			yield return 0;
		}
		else
		{
			GotoScene();
			yield break;
		}

		if (!GooglePlayDownloader.RunningOnAndroid())
		{
			print("Use GooglePlayDownloader only on Android device!");
			GotoScene();
			yield break;
		}

		string expPath = GooglePlayDownloader.GetExpansionFilePath();

		// Without external storage the coroutine ends and no scene is loaded.
		if (expPath == null)
		{
			print("External storage is not available!");
			yield break;
		}

		string mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
		string patchPath = GooglePlayDownloader.GetPatchOBBPath(expPath);

		// Substring strips the shared expansion directory so only the file part is logged.
		print("Main = ..." + (mainPath == null ? " NOT AVAILABLE" : mainPath.Substring(expPath.Length)) +
			"\nPatch = ..." + (patchPath == null ? " NOT AVAILABLE" : patchPath.Substring(expPath.Length)));

		if (mainPath == null)
		{
			GooglePlayDownloader.FetchOBB();
			yield return 0;
		}
		else
		{
			//main is available
			GotoScene();
			yield break;
		}

		// Rechecked only once, one frame after FetchOBB. If still null, the coroutine ends without
		// loading a scene.
		string mainPathAfterFetch = GooglePlayDownloader.GetMainOBBPath(expPath);
		if (mainPathAfterFetch != null)
		{
			GotoScene();
			yield break;
		}
	}

	private void writeToFilePNG(string imageName)
	{
		Texture2D texture = Resources.Load(imageName) as Texture2D;
		// Each call overwrites the same temp.png.
		File.WriteAllBytes(Application.persistentDataPath + "/temp.png", texture.EncodeToPNG());
	}

	private void GotoScene()
	{
		// Build index 1 is the second scene in the build settings.
		Application.LoadLevel(1);
	}

	void Update()
	{

	}
}
