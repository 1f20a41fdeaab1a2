/*
 * Sends short first-finger swipes to WorldMap.Instance.Swipe as a lower-case direction name plus
 * the swipe length. Handlers attach on enable and detach on disable or destroy.
 */
using UnityEngine;

public class SwipeWorldMap : MonoBehaviour {
    private void On_SwipeEnd(Gesture gesture) {
        // An actionTime of 0.5 or more is ignored, so slow drags leave the map alone.
        if (gesture.fingerIndex != 0 || gesture.actionTime >= 0.5f) {
            return;
        }
        WorldMap.Instance.Swipe(gesture.swipe.ToString().ToLower(), gesture.swipeLength);
    }

    private void On_SwipeStart(Gesture gesture) {
        if (gesture.fingerIndex != 0) {
            return;
        }
    }

    private void OnDestroy() {
        this.UnsubscribeEvent();
    }

    private void OnDisable() {
        this.UnsubscribeEvent();
    }

    private void OnEnable() {
        EasyTouch.On_SwipeStart += this.On_SwipeStart;
        EasyTouch.On_SwipeEnd += this.On_SwipeEnd;
    }

    private void Start() {
    }

    private void UnsubscribeEvent() {
        EasyTouch.On_SwipeStart -= this.On_SwipeStart;
        EasyTouch.On_SwipeEnd -= this.On_SwipeEnd;
    }
}
