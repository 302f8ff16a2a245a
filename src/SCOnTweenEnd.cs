/*
 * Provides public callbacks that each perform one action. They play the audioIds after delayTime,
 * enable a BoxCollider if one exists, raise a click event, deactivate the GameObject, or call
 * Email.disableEmail after 0.8 seconds. The delayed actions run as coroutines on this component.
 */
using UnityEngine;
using System.Collections;
using UnityEngine;

public class SCOnTweenEnd : MonoBehaviour {
    public float delayTime = 0f;
    public string[] audioIds = new string[0];

    public void OnClickStartSound() {
        AudioManager.PlayOnce("m167");
    }

    public void OnEndPlaySound() {
        StartCoroutine("EndPlaySound");
    }


    IEnumerator EndPlaySound() {
        if (audioIds.Length > 0) {
            yield return new WaitForSeconds(delayTime);
            int len = audioIds.Length;
            for (int i = 0; i < len; i++) {
                string audioId = audioIds[i];
                if (!string.IsNullOrEmpty(audioId)) {
                    AudioManager.PlayOnce(audioId);
                }
            }
        }
    }

    public void OnEndEnableCollider() {
        BoxCollider boxCollider = GetComponent<BoxCollider>();
        if (boxCollider != null) {
            boxCollider.enabled = true;
        }
    }
    public void OnEndDestroy() {
        // Raises EVENT_CLICK with a newly created UIEventSender as the sender.
        UIEventManager.OnEvent(new UIEventSender(), UIEventManager.EVENT_CLICK);
    }

    public void OnEndDisable() {
        // Deactivating the GameObject also stops coroutines running on it, such as a pending
        // EndPlaySound or OnCloseEmail.
        gameObject.SetActive(false);
    }
    public void CloseEmail()
    {
        StartCoroutine("OnCloseEmail");
    }
    public IEnumerator OnCloseEmail() 
    {
        yield return new WaitForSeconds(0.8f);
        Email.disableEmail();
    }
}
