using System;
using UnityEngine;

public class SwipeWorldMap : UnityEngine.MonoBehaviour {
    public SwipeWorldMap() {
    }

    private void On_SwipeEnd(Gesture gesture) {
        // Only first-finger swipes shorter than half a second move the map; slower drags are
        // ignored.
        if (gesture.fingerIndex != 0 || gesture.actionTime >= 0.5f) {
            return;
        }
        // The direction goes as the lower-case name of the swipe value, with the swipe length.
        WorldMap.Instance.Swipe(gesture.swipe.ToString().ToLower(), gesture.swipeLength);
        return;
    }

    private void On_SwipeStart(Gesture gesture) {
        if (gesture.fingerIndex != 0) {
            return;
        }
        return;
    }

    private void OnDestroy() {
        this.UnsubscribeEvent();
        return;
    }

    private void OnDisable() {
        this.UnsubscribeEvent();
        return;
    }

    private void OnEnable() {
        EasyTouch.On_SwipeStart += new EasyTouch.SwipeStartHandler(this.On_SwipeStart);
        EasyTouch.On_SwipeEnd += new EasyTouch.SwipeEndHandler(this.On_SwipeEnd);
        return;
    }

    private void Start() {
        return;
    }

    /// <summary>
    /// Static events hold this handler until removed, so both OnDisable and OnDestroy call this.
    /// </summary>
    private void UnsubscribeEvent() {
        EasyTouch.On_SwipeStart -= new EasyTouch.SwipeStartHandler(this.On_SwipeStart);
        EasyTouch.On_SwipeEnd -= new EasyTouch.SwipeEndHandler(this.On_SwipeEnd);
        return;
    }
}
