// Stand-in for ex2D's exSprite: a 2D sprite drawn by the object's renderer, with a tint colour.
using UnityEngine;

public class exSprite : MonoBehaviour
{
	private Color spriteColor = Color.white;

	public Color color
	{
		get { return spriteColor; }
		set { spriteColor = value; }
	}
}
