using UnityEngine;
using System.Collections;

/// <summary>
/// The Loading scene: shows the loading picture chosen before the switch, then loads the level that
/// GlobalDefines.LevelToLoad names.
/// </summary>
public class Loading : MonoBehaviour
{
	public exSprite image;

	IEnumerator Start()
	{
		image.renderer.material.mainTexture = Resources.Load("Loading/image" + GlobalDefines.Instance.IdxImageLoading) as Texture;
		// One frame, so that the picture shows before the next scene is built.
		yield return 0;
		Application.LoadLevel(GlobalDefines.Instance.LevelToLoad);
	}
}
