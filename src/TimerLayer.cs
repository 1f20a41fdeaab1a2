/*
 * Sets every child mesh material to render queue 6300, which is later than UpperLayer's 6000.
 */
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class TimerLayer : MonoBehaviour {
    public void Start() {
        foreach (var meshFilter in this.GetComponentsInChildren<MeshFilter>()) {
            meshFilter.renderer.material.renderQueue = 6300;
        }
    }
}
