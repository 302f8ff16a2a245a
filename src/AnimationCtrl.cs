/*
 * Alternates an Animation between a fixed clip and random clips. One second after start it plays
 * alwaysClipName, then ChangeAnim reschedules itself and flips the stand flag on each call.
 * Objects on a layer whose name starts with "UI" never start.
 */
using UnityEngine;

public class AnimationCtrl : MonoBehaviour 
{
	public Animation theAnimation; 
	public string alwaysClipName;
	public string[] randomClipNames;
	public float from = 5;
	public float to = 10;
	private bool stand = true;
// Use this for initialization
	void Start () 
	{
		theAnimation = GetComponent<Animation>();
		string strLayer = LayerMask.LayerToName(gameObject.layer);
		if(strLayer.StartsWith("UI"))
			return;
		Invoke("StartAnim",1);
		
	}
	
	void StartAnim()
	{
		if (!theAnimation)
			return;
		float time = Random.Range(from, to) + theAnimation.GetClip(alwaysClipName).length;
		theAnimation.Play(alwaysClipName);
		stand = !stand;
		Invoke("ChangeAnim",time);
			
	}
	
	string GetRandomClipName()
	{
		int index = (int)(Random.value * randomClipNames.Length);
		return randomClipNames[index];
	}
	
	void ChangeAnim()
	{
		if (!theAnimation)
			return;
		string animName = stand ? alwaysClipName : GetRandomClipName();
		// When stand is true, the fixed clip also gets a random pause: a 2s clip with from 5 and
		// to 10 waits 7–12s. A random clip waits only its own length.
		float sec = stand ? Random.Range(from, to) + theAnimation.GetClip(animName).length : theAnimation.GetClip(animName).length;
		theAnimation.Play(animName);
		stand = !stand;
	    Invoke("ChangeAnim", sec);
	}
}
