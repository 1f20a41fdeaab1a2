/*
 * Collects path-point numbers in AIChecker's shared list while their colliders stay in this
 * trigger, skipping Worker, Goblin and Wizard objects. When two numbers are held, it hides the
 * span between them, reddens the rest and clears the list.
 */
using System.Text.RegularExpressions;
using UnityEngine;

public class TeleportHidePath : MonoBehaviour {
    protected int idx = -1;

    private void OnTriggerStay(Collider other) {
        if (other.name.Contains("Worker") || other.name.Contains("Goblin") || other.name.Contains("Wizard")) {
            return;
        }
        var match = Regex.Match(other.transform.parent.name, "(\\d+)");
        if (!match.Success) {
            return;
        }
        // The number follows the PathPoint prefix of the parent's name, so PathPoint7 gives 7.
        this.idx = int.Parse(other.transform.parent.name.Substring("PathPoint".Length));
        if (!AIChecker.Instance.idxHidePathPoint.Contains(this.idx)) {
            AIChecker.Instance.idxHidePathPoint.Add(this.idx);
        }
        if (AIChecker.Instance.idxHidePathPoint.Count <= 1) {
            return;
        }
        AIChecker.Instance.idxHidePathPoint.Sort();
        // With 3 and 7, points 3 to 6 (indices 2 to 5) hide and points 7 onward turn red, keeping
        // their alpha.
        for (var hideIndex = AIChecker.Instance.idxHidePathPoint[0]; hideIndex < AIChecker.Instance.idxHidePathPoint[1]; hideIndex++) {
            if (LevelEditor.Instance.listOfPathPoint != null) {
                LevelEditor.Instance.listOfPathPoint[hideIndex - 1].Hide(true);
            }
        }
        if (LevelEditor.Instance.listOfPathPoint != null) {
            for (var colorIndex = AIChecker.Instance.idxHidePathPoint[1]; colorIndex <= LevelEditor.Instance.listOfPathPoint.Count; colorIndex++) {
                LevelEditor.Instance.listOfPathPoint[colorIndex - 1].SetColor(new Color(1f, 0f, 0f, LevelEditor.Instance.listOfPathPoint[colorIndex - 1].color.a));
            }
        }
        AIChecker.Instance.idxHidePathPoint.Clear();
    }
}
