/*
 * Shows and hides a 3D button with animation clips and keeps its child box colliders in step.
 * PlayEffect hides the first child, waits the given delay, shows it again, plays the start clip at
 * the given speed and enables the colliders. DePlayEffect disables the colliders at once and plays
 * the end clip after the delay saved by the last PlayEffect.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 3D的按钮显示状态控制
/// </summary>
public class ArmyButton : MonoBehaviour {

    private float _delay;

    /// <summary>
    /// 按钮出现动画
    /// </summary>
    /// <param name="delay">延时</param>
    /// <param name="speed">速度</param>
    public void PlayEffect(float delay,float speed) {
        _delay = delay;
        // Deactivating and reactivating the object stops any coroutine still running on it before
        // a new one is started.
        gameObject.SetActive(false);
        gameObject.SetActive(true);
        StartCoroutine(_PlayEffect(delay,speed));
    }

    IEnumerator _PlayEffect(float delay, float speed)
    {
        transform.GetChild(0).gameObject.SetActive(false);
        yield return new WaitForSeconds(delay);
        transform.GetChild(0).gameObject.SetActive(true);
        animation["buildingbtnstart"].speed = speed;
        animation.Stop();
        animation.Play("buildingbtnstart");
        BoxCollider[] boxs = gameObject.GetComponentsInChildren<BoxCollider>();
        foreach (BoxCollider box in boxs) {
            box.enabled = true;
        }
    }
    /// <summary>
    /// 按钮消失动画
    /// </summary>
    public void DePlayEffect() {
        gameObject.SetActive(false);
        gameObject.SetActive(true);
        // The end speed is inverse to the start speed: a start speed of 2 gives 4 / 2 = 2, and a
        // start speed of 0.5 gives 8.
        animation["buildingbtnend"].speed = 4f / animation["buildingbtnstart"].speed;
        animation.Stop();
        StartCoroutine(_DePlayEffect());
        BoxCollider[] boxs = gameObject.GetComponentsInChildren<BoxCollider>();
        foreach (BoxCollider box in boxs)
        {
            box.enabled = false;
        }
    }

    IEnumerator _DePlayEffect()
    {
        yield return new WaitForSeconds(_delay);
        animation.Play("buildingbtnend");
    }

   
}
