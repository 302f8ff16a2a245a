/*
 * Turns a placed circular area into a tap target for the fight tutorial. SetProperties positions
 * the area and scales its ring particle, and the area listens for taps only while enabled. A tap
 * is converted to a world point through MainCamera; if that point is within the given size of the
 * area's local position, FightGuide is notified and the area's object is destroyed. Taps outside
 * are ignored, and every tap is passed on.
 */
using UnityEngine;
using System.Collections.Generic;

public class FightGuideClickArea : MonoBehaviour
{
    float _size;

    void OnEnable()
    {
        FingerManager.RegisterEvent(FingerManager.GestureType.Tap, 502, OnTap);
    }

    void OnDisable()
    {
        FingerManager.UnregisterEvent(FingerManager.GestureType.Tap, 502);
    }

    public void SetProperties(Vector3 pos, float size)
    {
        this._size = size;

        this.transform.localPosition = pos;
        float parSize = this.transform.Find("Particle_01_(ring_067)").GetComponent<ParticleSystem>().startSize;
        // The ring scales relative to a size of 8, so size 16 doubles the current start size and
        // size 4 halves it.
        this.transform.Find("Particle_01_(ring_067)").GetComponent<ParticleSystem>().startSize = parSize * size / 8f;
    }

    bool OnTap(System.Object param)
    {
        List<System.Object> paraList = (List<System.Object>)param; ;

        int   tapCount = (int)paraList[0];
        Vector2 pos = (Vector2)paraList[1];

        Vector3 worldPos = MainCamera.Instance.GetEyesightPos(pos);
        float dist = Vector3.Distance(worldPos, this.transform.localPosition);
        if (dist > this._size)
        {
            return true;
        }

        FightGuide.OnClickAreaClicked();

        if (this.transform != null)
        {
            GameObject.Destroy(this.transform.gameObject);
        }
        
        return true;    //返回true，点击事件传递下去；返回false，点击事件在此终止
    }
}
