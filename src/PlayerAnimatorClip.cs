/*
 * Plays AnimName on the target Animator each time this object is enabled.
 */
using UnityEngine;

public class PlayerAnimatorClip : MonoBehaviour {

	public Animator target;
	public string AnimName = string.Empty;

	void OnEnable () {
		if(target == null){
			UtilLog.LogWarning("no animator on Target");
			return;
		}
		target.Play(AnimName);
	}
}
