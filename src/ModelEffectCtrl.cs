/*
 * Once at start, enables effects unless the object's layer name starts with "UI": Self switches
 * its own particle emission, and Child switches the whole object on or off.
 */
using UnityEngine;

public class ModelEffectCtrl : MonoBehaviour 
{
	public enum CtrlType
	{
		Child,
		Self
	}
	
	public CtrlType ctrlType;
	void Start()
	{
		string strLayer = LayerMask.LayerToName(gameObject.layer);
		bool active = !strLayer.StartsWith("UI");
		switch(ctrlType)
		{
			case CtrlType.Self:
				if(particleSystem)
					particleSystem.enableEmission = active;
				if(particleEmitter)
					particleEmitter.emit = active;
				break;
			case CtrlType.Child:
				gameObject.SetActive(active);
				break;
		}
	}
}
