/*
 * Relays Unity trigger enter and exit messages for this object's collider to two optional
 * callbacks; an unset callback makes the event a no-op.
 */
using UnityEngine;

/// <summary>
/// 触发器: 把进入和离开的碰撞体转给回调
/// </summary>
public class Sensor : MonoBehaviour
{
	public System.Action<Collider> OnTriggerEnterCB;
	public System.Action<Collider> OnTriggerExitCB;

	void OnTriggerEnter(Collider col)
	{
		if (OnTriggerEnterCB != null)
		{
			OnTriggerEnterCB(col);
		}
	}

	void OnTriggerExit(Collider col)
	{
		if (OnTriggerExitCB != null)
		{
			OnTriggerExitCB(col);
		}
	}
}

/// <summary>
/// 兵前方的障碍物探测器，朝向随兵的移动方向改变
/// </summary>
public class ObstDetector : MonoBehaviour
{
}
