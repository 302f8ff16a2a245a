/*
 * A city-scene soldier: on start it runs the base setup and then switches off each collider on the
 * object and its active children, and its per-frame update does no work.
 */
using UnityEngine;

class SoldierCity : Soldier
{
    Collider[] colliders;
    float curTime = 0;

    bool IsPlayAnimation = false;
    float StopInterval= 15;
    float playInterval = 3;

    public override void ComStart()
    {
        base.ComStart();
        colliders = gameObject.GetComponentsInChildren<Collider>();
        if (colliders != null)
        {
            for (int i = 0,length = colliders.Length; i < length; i++)
			{
                colliders[i].enabled = false;
			}
        }
    }

    public override void ComUpdate()
    {
    }

}
