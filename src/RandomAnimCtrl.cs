/*
 * Loops the Animation's default clip with random gaps. One second after start it plays, stops
 * after animName's clip length, waits from to to seconds, and repeats. Objects on a "UI"-prefixed
 * layer never begin.
 */
using UnityEngine;
public class RandomAnimCtrl : MonoBehaviour 
{
	public string animName;
	public float from = 5;
	public float to = 10;
	void Start () 
	{
		Invoke("StartAnim", 1);
	}
	
	void StartAnim()
	{
		string strLayer = LayerMask.LayerToName(gameObject.layer);
		if(strLayer.StartsWith("UI"))
			return;
		
		Animation anim = gameObject.GetComponent<Animation>();
		if(!anim)
			return;
		anim.Play();
		float sec = anim.GetClip(animName).length;
		Invoke("StopAnim", sec);
	}
	
	void StopAnim()
	{
		Animation anim = gameObject.GetComponent<Animation>();
		if(!anim)
			return;
		anim.Stop();
		float waiteTime = Random.Range(from, to);
		Invoke("StartAnim", waiteTime);
	}
}
