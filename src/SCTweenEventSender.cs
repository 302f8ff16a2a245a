/*
 * Raises a click event through UIEventManager only when the inherited isEnableClickSender flag is
 * false.
 */
using UnityEngine;

public class SCTweenEventSender : UIEventSender {
    public void OnTweenEndSendClick() {
        if (!isEnableClickSender) {
            UIEventManager.OnEvent(this, UIEventManager.EVENT_CLICK);
        }
    }
}
