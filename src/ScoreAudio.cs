/*
 * Plays one sound once, delay seconds after the object starts.
 */
using UnityEngine;

public class ScoreAudio : MonoBehaviour {

	public float delay = 0.5f;
	
	void Start () {
		TimeManager.RunAfterTime(delay, Play);
	}
	
	void Play (object args) {
		AudioManager.PlayOnce("m163");
	}
}
