/*
 * Grows a beam by stretching its z scale each physics step, starting from length 1, until it
 * reaches the target distance measured at Init plus one. It then removes itself and invokes
 * HitTargetCallBack. Without a target or callback it recycles its transform.
 */
using UnityEngine;

public class Laser : MonoBehaviour 
{
    public delegate void OnHitTarget(Transform target);

    private float dist;
    private float speed = 50;
    private float length = 1f;
    private Transform targetT;
    public OnHitTarget HitTargetCallBack;

    public void Init(Transform targetT, float speed = 50)
    {
        if (transform == null || targetT == null)
        {
            return;
        }
        this.speed = speed;
        Vector3 position = targetT.position;

        Vector3 founder = position - transform.position;
        dist = founder.magnitude + 1;
        this.targetT = targetT;

        transform.LookAt(position);
    }

    public void FixedUpdate()
    {
        if (HitTargetCallBack == null || targetT == null)
        {
            BulletManager.RecycleBullet(transform);
            Destroy(this);
            return;
        }

        // At speed 50 and a 0.02 step the beam grows 1 unit per step.
        length += speed * Time.fixedDeltaTime;
        transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y, length);
        if (length >= dist)
        {
            Destroy(this);
            HitTargetCallBack(targetT);
        }
    }
}
