/*
 * Flies a bullet straight at a possibly moving target at constant speed each Update and calls
 * HitTargetCallBack on arrival. Init must set the target and speed first, and a missing target or
 * callback destroys the bullet.
 */
using UnityEngine;


public class ReplayBulletFlyStraight : MonoBehaviour
{
    public delegate void OnHitTarget(Transform target);

    private Transform target;
    private float hitRadius = 0.5f;
    private Vector3 direction;
    private float speed;
    
    public OnHitTarget HitTargetCallBack;

    public void Init(Transform t, float s)
    {
        if (this.transform == null)
            return;

        this.speed = s;
        this.target = t;
        this.transform.LookAt(this.target.position);
    }


    public void Update()
    {
        if (HitTargetCallBack == null || target == null )
        {
            Destroy(gameObject);
            return;
        }

        // Recomputed every frame so the bullet follows a moving target.
        direction = this.target.position - transform.position;
        var vector = this.target.position - transform.position;
        var distanceThisFrame = speed * Time.deltaTime;
        // Arrival means being within hitRadius or within one fixed step's travel of the target.
        if (vector.magnitude <= hitRadius || vector.magnitude < speed * Time.fixedDeltaTime)
        {
            // Destroy is deferred, so the callback below still runs.
            Destroy(gameObject);
            HitTargetCallBack(target);
        }
        else
        {
            transform.position += direction.normalized * distanceThisFrame;
        }
    }
}
