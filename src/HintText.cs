/*
 * Shows a hint label whose alpha fades to zero over LIFE_TIME seconds as Update counts
 * restLifeTime down. When the time runs out, the label hands itself to HintMsg.OnTextDie.
 */
using UnityEngine;
using DG.Tweening;

public class HintText : MonoBehaviour
{
	// 存活时间
	public const float LIFE_TIME = 5f;
	// 剩余存活时间
	private float restLifeTime;
	
	private void Awake()
	{
		restLifeTime = LIFE_TIME;
		labelLogic = gameObject.GetComponent<UILabel>();
		// ResizeFreely lets the label grow to fit whatever text SetText assigns.
		labelLogic.overflowMethod = UILabel.Overflow.ResizeFreely;
	}
	
	// 管理类调用此设置文字
	public void SetText(string text)
	{
		if(labelLogic != null)
		{
			labelLogic.text = text;
		}
	}
	
	// 管理类调用此设置文字位置
	public void SetTextPos(int x, int y)
	{
		Vector3 pos = new Vector3(x, y, 0);
		transform.localPosition = pos;
	}
	
	private void Update()
	{
		restLifeTime -= Time.deltaTime;
		if(restLifeTime <= 0)
		{
			// 调用管理类回收
			HintMsg.OnTextDie(this);
		}
		else
		{
			// fadeout
			labelLogic.alpha = restLifeTime / LIFE_TIME;
		}
	}
	
	private UILabel labelLogic = null;
}
