/*
 * Sets every child mesh material to render queue 6000, so it draws before TimerLayer's 6300.
 */
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class UpperLayer : MonoBehaviour {
    public void Start() {
        foreach (var meshFilter in this.GetComponentsInChildren<MeshFilter>()) {
            meshFilter.renderer.material.renderQueue = 6000;
        }
    }
}
