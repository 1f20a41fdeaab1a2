/*
 * Highlights the block under the first finger during a swipe. Each swipe event casts a ray from
 * this object's camera; a hit on an object with a BlockBehaviour makes it objHover and calls
 * OverObject, and the block lit before it gets DisableOver. Hitting nothing or ending the swipe
 * clears the highlight. objHover is the only state shared by the handlers, which are attached in
 * OnEnable and removed in OnDisable and OnDestroy.
 */
using UnityEngine;

public class HoldAndHover : MonoBehaviour {
    private GameObject objHover;
    /// <summary>
    /// 1024 is bit 10; OnEnable inverts it so the raycast skips that layer, and OnDisable inverts
    /// it back.
    /// </summary>
    private int layerMask = 1024;

    private void OnDestroy() {
        this.UnsubscribeEvent();
    }

    private void OnDisable() {
        this.layerMask = ~this.layerMask;
        this.UnsubscribeEvent();
    }

    private void OnEnable() {
        this.layerMask = ~this.layerMask;
        EasyTouch.On_Swipe += this.On_Swipe;
        EasyTouch.On_SwipeEnd += this.On_SwipeEnd;
    }

    private void On_Swipe(Gesture gesture) {
        // Only finger 0 moves the highlight, so a second touch cannot steal it.
        if (gesture.fingerIndex != 0) {
            return;
        }
        var ray = this.camera.ScreenPointToRay(new Vector3(gesture.position.x, gesture.position.y, 0f));
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, float.PositiveInfinity, this.layerMask)) {
            // The lit block goes dark when the finger moves onto another object.
            if (this.objHover != null && this.objHover != hit.transform.gameObject) {
                this.objHover.GetComponent<BlockBehaviour>().DisableOver(this.objHover);
                this.objHover = null;
            }
            // A hit on an object without a BlockBehaviour leaves nothing lit, and hitting the
            // block that is already lit skips OverObject.
            if (hit.transform.gameObject.GetComponent<BlockBehaviour>() != null && this.objHover != hit.transform.gameObject) {
                this.objHover = hit.transform.gameObject;
                this.objHover.GetComponent<BlockBehaviour>().OverObject(this.objHover);
            }
        } else if (this.objHover != null) {
            this.objHover.GetComponent<BlockBehaviour>().DisableOver(this.objHover);
            this.objHover = null;
        }
    }

    private void On_SwipeEnd(Gesture gesture) {
        if (gesture.fingerIndex == 0 && this.objHover != null) {
            this.objHover.GetComponent<BlockBehaviour>().DisableOver(this.objHover);
            this.objHover = null;
        }
    }

    private void UnsubscribeEvent() {
        EasyTouch.On_Swipe -= this.On_Swipe;
        EasyTouch.On_SwipeEnd -= this.On_SwipeEnd;
    }
}
