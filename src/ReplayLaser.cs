/*
 * Draws a laser by stretching the object's local z scale toward a target each frame, starting at 1
 * and growing by speed times frame time. Once the beam reaches the distance measured in Init, it
 * calls HitTargetCallBack with the target on every frame until the object is destroyed.
 */
using UnityEngine;

public class ReplayLaser : MonoBehaviour
{
    private float dist;
    private float speed = 50;

    private Transform target;
    private float length = 1;
    public OnHitTarget HitTargetCallBack;
    public void Init(Transform t, float s = 50)
    {
        if (transform == null) return;
        speed = s;
        Vector3 targetPos = t.position;
        Vector3 dis = targetPos - transform.position;
        // The distance is measured only once, so a moving target does not change how far the beam
        // grows.
        dist = dis.magnitude;
        target = t;
        transform.LookAt(targetPos);
    }

    public void Update()
    {
        // Without a callback or a target, the beam removes itself.
        if (HitTargetCallBack == null || target == null)
        {
            Destroy(this.gameObject);
            return;
        }
        length += speed * Time.deltaTime;
        Vector3 s = transform.localScale;
        transform.localScale = new Vector3(s.x, s.y, length);
        // For example, with dist 10 and speed 50 at 60 frames per second the beam grows about 0.83
        // per frame and passes 10 after 11 frames.
        if (length >= dist)
        {
            HitTargetCallBack(target);
        }
    }

    public delegate void OnHitTarget(Transform target);
}
