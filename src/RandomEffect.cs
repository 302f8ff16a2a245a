/*
 * Blinks an effect on for length seconds, then off for a random from–to seconds, and repeats, with
 * ActiveEffect and DeActiveEffect scheduling each other. aniType decides whether the particle
 * emission or the whole effect object is toggled.
 */
using UnityEngine;

public class RandomEffect : MonoBehaviour 
{
	public enum AnimType
	{
		UseParticle = 0,
		Other = 1
	}
	
	public Transform effectTr;
	public float from = 5f;
	public float to = 10f;
	public float length = 2f;
	public AnimType aniType = AnimType.Other;
	
	void Start()
	{
		string strLayer = LayerMask.LayerToName(gameObject.layer);
		if(strLayer.StartsWith("UI"))
			return;
    	Invoke("ActiveEffect", 1);
	}
   	
	void  ActiveEffect()
	{
    	BuildingBase building = GetComponent<BuildingBase>(); 
    	// The effect shows only on an object whose BuildingBase is neither upgrading nor being
    	// dragged. Otherwise it stays off for this round, but the cycle continues.
    	CtrlEffect(building != null && building.State != BuildingState.Upgrading && !building.IsDragging);
		Invoke("DeActiveEffect", length);
	}
	public void DeActiveEffect()
    {
    	CtrlEffect(false);
		Invoke("ActiveEffect", Random.Range(from, to));
    }
	
	void CtrlEffect(bool active)
	{
		switch(aniType)
		{
			case AnimType.UseParticle:
				ActiveParticle(active);
				break;
			case AnimType.Other:
				ActiveGameObj(active);
				break;
		}
	}
	
	void ActiveParticle(bool active)
	{
		if(effectTr)
		{
			if(effectTr.particleSystem)
				effectTr.particleSystem.enableEmission = active;
			if(effectTr.particleEmitter)
				effectTr.particleEmitter.emit = active;
		}
	}
	
	void ActiveGameObj(bool active)
	{
		if(effectTr)
			effectTr.gameObject.SetActive(active);
	}
}
