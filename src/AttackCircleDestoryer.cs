/*
 * Keeps the circles currently shown and destroys them after a timer; each PlayEffect call replaces
 * the previous set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 显示攻击/警戒范围圈，duration秒后销毁; 再次播放时先销毁上一次的圈。
/// </summary>
public class AttackCircleDestoryer : MonoBehaviour
{
	private List<GameObject> circles = new List<GameObject>();

	public void PlayEffect(GameObject circle, float duration)
	{
		PlayEffect(new List<GameObject> { circle }, duration);
	}

	public void PlayEffect(List<GameObject> newCircles, float duration)
	{
		// Stopping the old timer first keeps it from firing early and destroying the new circles
		// before their duration ends.
		StopAllCoroutines();
		DestroyCircles();
		circles.AddRange(newCircles);
		StartCoroutine(DestroyAfter(duration));
	}

	private IEnumerator DestroyAfter(float duration)
	{
		yield return new WaitForSeconds(duration);
		DestroyCircles();
	}

	private void DestroyCircles()
	{
		foreach (GameObject go in circles)
		{
			// A circle may already have been destroyed elsewhere; Unity's null check then skips
			// it.
			if (go != null)
			{
				Destroy(go);
			}
		}
		circles.Clear();
	}

	/// <summary>
	/// The timer coroutine stops along with the component, so any circles still shown are destroyed
	/// here.
	/// </summary>
	void OnDestroy()
	{
		DestroyCircles();
	}
}
