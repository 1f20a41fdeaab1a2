using UnityEngine;


///   Order of rendering relies on zBuffer (ZTest or ZWrite).
///   In a 2D environment, this is not always desired. Set the render queue with this script.
//   So you rely explicitely on the order in which objects are drawn, instead of (possibly) relying on zBuffer
[AddComponentMenu("Effects/SetRenderQueue")]
[RequireComponent(typeof(Renderer))]  /// attach to a renderer.
public class SetRenderQueue : MonoBehaviour {
	
	/// The queues for the materials of this object.
	/// If an array is provided, there should be at max as much elements
	/// as the object has materials.
	public int [] queues;
	
	/// If there is only one material in the array, 
	/// you can simply set the queue for the base material instead.
	public int queue = 1;
	

	/// <summary>
	/// A null queues array skips everything, including the base queue.
	/// </summary>
	protected void Start () {
		// no renderer? no sharedMaterial? no queue change.
		if (!renderer || !renderer.sharedMaterial || queues == null)
			return;

		// set the base material render queue (in case only this one is provided as a change)
		renderer.sharedMaterial.renderQueue = queue;
		// set the render queue for each material, as we have provided. 
		for (int i = 0; i < queues.Length  &&  i < renderer.sharedMaterials.Length; i++)
			renderer.sharedMaterials[i].renderQueue = queues[i];
	}
}
