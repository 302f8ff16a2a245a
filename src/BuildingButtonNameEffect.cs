/*
 * Fades a name panel in or out. Awake doubles the speed of its show and hide clips. PlayEffect
 * either re-enables the Name and bg children and plays the show clip from almost zero alpha, or
 * plays the hide clip from full alpha and deactivates the object 0.25 seconds later.
 */
using UnityEngine;
using Sword;
using System.Collections;

public class BuildingButtonNameEffect: MonoBehaviour
{
    void Awake()
    {
        gameObject.animation["uipanelshowin05"].speed = 2;
        gameObject.animation["uipanelhidein05"].speed = 2;
    }

    public void PlayEffect(bool active)
    {
        // Any pending deactivation is cancelled first, so showing the panel just after hiding it
        // leaves it visible.
        StopCoroutine("_DePlayEffect");
        gameObject.animation.Stop();
        if (active)
        {
            transform.Find("Name").gameObject.SetActive(true);
            transform.Find("bg").gameObject.SetActive(true);
            gameObject.GetComponent<UIPanel>().alpha = 0.01f;
            gameObject.animation.Play("uipanelshowin05");
        }
        else
        {
            gameObject.GetComponent<UIPanel>().alpha = 1f;
            gameObject.animation.Play("uipanelhidein05");
            if (gameObject.activeInHierarchy)
            {
                StartCoroutine("_DePlayEffect");
            }
        }
    }

    IEnumerator _DePlayEffect()
    {
        yield return new WaitForSeconds(0.25f);
        this.gameObject.SetActive(false);
    }
}
