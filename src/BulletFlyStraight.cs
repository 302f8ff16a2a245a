/*
 * Flies a projectile straight toward its target's current position every physics step and invokes
 * HitTargetCallBack on arrival, then removes itself. Without a target or callback it recycles its
 * transform instead.
 */
using UnityEngine;

public class BulletFlyStraight : MonoBehaviour {

    public delegate void OnHitTarget(Transform target);

	Transform targetT;
	Vector3 direction;
    float speed;
    private float hitRadius = 0.5f;

    public OnHitTarget HitTargetCallBack;

    public void Init(Transform targetT, float speed)
    {
        if (transform == null || targetT == null)
        {
            return;
        }
        this.speed = speed;
        this.targetT = targetT;
        transform.LookAt(targetT.position);
    }

    public void FixedUpdate()
    {
        if(HitTargetCallBack == null || targetT == null)
        {
            BulletManager.RecycleBullet(transform);
            Destroy(this);
            return;
        }

        direction = targetT.position - transform.position;
        Vector3 distance = targetT.position - transform.position;
        float moveDistance = speed * Time.fixedDeltaTime;
        // The second test prevents overshoot: at speed 30 and a 0.02 step, a target 0.55 away
        // counts as hit.
        if (distance.magnitude <= hitRadius || distance.magnitude < speed*Time.fixedDeltaTime)
        {
            Destroy(this);
            HitTargetCallBack(targetT);
            return;
        }

        transform.position += direction.normalized * moveDistance;
    }
}
