/*
 * Sets the render queue on the material of every child mesh, and lower queues draw earlier: 2900
 * for Stone2, 2800 for Castle, otherwise 1500.
 */
using UnityEngine;

[RequireComponent (typeof (MeshRenderer))]
public class BottomLayer : MonoBehaviour 
{
	public void Start ()
	{
		MeshFilter[] mf = gameObject.GetComponentsInChildren<MeshFilter>();
		foreach (MeshFilter currMesh in mf)
		{
			// The name tested is this object's, not the child mesh's, so every child gets the same
			// queue.
			if(gameObject.name.Contains("Stone2"))
			{
				currMesh.renderer.material.renderQueue = 2900;
				continue;
			}
			else if(gameObject.name.Contains("Castle")){
				// renderqueue for under building
				currMesh.renderer.material.renderQueue = 2800;
				continue;
			}
			currMesh.renderer.material.renderQueue = 1500;
		}
	}
}
