/*
 * Puts the emitter's material in render queue 3500, so it draws after lower queues.
 */
using UnityEngine;

[RequireComponent (typeof (ParticleEmitter))]
public class ParticleLayer : MonoBehaviour 
{
	public void Start ()
	{
		particleEmitter.renderer.material.renderQueue = 3500;
	}
}
