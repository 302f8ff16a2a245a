/*
 * Plays each non-empty audio ID once through AudioManager after waiting delayTime seconds.
 * Playback starts from Awake when isAutoPlay is set, and again whenever BeginPlaySound is called.
 */
using UnityEngine;
using System.Collections;
using UnityEngine;

public class SCOnTweenBegin : MonoBehaviour {
    public float delayTime = 0f;
    public string[] audioIds = new string[0];
    public bool isAutoPlay = true;

    void Awake() {
        if (isAutoPlay)
            StartCoroutine("OnBeginPlaySound");
    }

    IEnumerator OnBeginPlaySound() {
        // With no IDs the coroutine ends at once without waiting; each call starts its own run, so
        // overlapping calls play the sounds again.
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

    public void BeginPlaySound() {
        StartCoroutine("OnBeginPlaySound");
    }
}
