/*
 * Cycles an Animator between the state animaName and the "Stop" state with random gaps, starting
 * one second in; on a "UI"-prefixed layer it disables the Animator instead.
 */
using UnityEngine;

public class RandomAnimator : MonoBehaviour 
{
	public string animaName;
	public Animator animator;
	
	public float animLength = 0f;
	public float from = 5f;
	public float to = 10f;
	// Use this for initialization
	void Start () 
	{
		animator = GetComponent<Animator>();
		string strLayer = LayerMask.LayerToName(gameObject.layer);
		if(strLayer.StartsWith("UI"))
		{
			animator.enabled = false;
			return;
		}
		Invoke("StartAnim", 1);
		animator.enabled = true;
	}
	
	void StartAnim()
	{
		animator.Play(animaName);
		// animLength is set by hand; at the default of 0, "Stop" follows almost at once.
		Invoke("StopAnim", animLength);
	}
	
	void StopAnim()
	{
		animator.Play("Stop");
		float waiteTime = Random.Range(from, to);
		Invoke("StartAnim", waiteTime);
	}

}
