/*
 * Puts the material of every child mesh in render queue 6500, so it draws after lower queues.
 */
using UnityEngine;

public class EffectLayer : MonoBehaviour 
{

	void Start ()
	{
		MeshFilter[] mf = gameObject.GetComponentsInChildren<MeshFilter>();
		foreach (MeshFilter currMesh in mf)
		{
			currMesh.renderer.material.renderQueue = 6500;
		}
	}
}
