using UnityEngine;

public class WeixingzhanAniCtrl : MonoBehaviour 
{
	public Transform[] unActiveList;
	// Use this for initialization
	void Start () 
	{
		foreach( Transform tr in unActiveList)
		{
			tr.gameObject.SetActive(!LayerMask.LayerToName(gameObject.layer).StartsWith("UI"));	
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
