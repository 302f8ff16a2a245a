/*
 * Moves a projectile toward a target each physics step, bending its velocity toward the target
 * instead of pointing straight at it. Init sets the launch velocity, steering rates and hit radius
 * from the given speed and move way. FixedUpdate advances the position and then calls Steer, and
 * fires HitTargetCallBack once the bullet is near, flagged, or the fight is gone.
 */
using UnityEngine;

public class BulletFlyCurve : MonoBehaviour {
    
    public delegate void OnHitTarget(Transform target);
    
    public float speed;
    public float minSpeed;
    public float maxSpeed;
    public float hitRadius = 0.5f;

    public Transform targetT;
    public Vector3 speedVector;

    public float steerSpeed;
    public float minSteerSpeed;

    private BulletMoveWay moveWay;

	//只用于转向和子弹销毁条件
    private Vector3 original;
    private float distance;

    private bool destroyAtNextFrame;
    public OnHitTarget HitTargetCallBack;

    private void InitSpeedVector(float startAngle)
    {
        // Only the horizontal direction is kept, then it is raised by startAngle per unit of
        // horizontal distance: a target 8 units away with 0.625 gives (8, 5, 0) before scaling to
        // speed, while 100 launches almost straight up.
        speedVector = targetT.position - transform.position;
        speedVector.y = 0;
        Vector2 v2 = new Vector2(speedVector.x, speedVector.z);
        speedVector.y = v2.magnitude * startAngle;
		speedVector = speedVector.normalized*speed;
    }

    public void Init(Transform targetT, float speed, BulletMoveWay moveWay)
    {
        if(transform == null || targetT == null)
        {
            return;
        }
        this.speed = speed;
        // With speed 10, steerSpeed is 0.2, minSteerSpeed 0.02, maxSpeed 12 and minSpeed 7.
        steerSpeed = speed*0.1f*0.2f;
        minSteerSpeed = steerSpeed * 0.1f;
        maxSpeed = speed * 1.2f;
        minSpeed = speed * 0.7f;
        this.targetT = targetT;
        InitSpeedVector(moveWay == BulletMoveWay.CurveLine ? 0.625f : 100);

        transform.LookAt(transform.position + speedVector);
        this.moveWay = moveWay;

        hitRadius = moveWay == BulletMoveWay.Directional ? 3 : 0.5f;
        original = targetT.position - transform.position;
        distance = original.magnitude;
    }

    private void Steer()
    {
        Vector3 targetV = (targetT.position - transform.position).normalized*maxSpeed;
		
		float nowSteerSpeed = steerSpeed;
        if(moveWay == BulletMoveWay.Directional)
        {
            // This is the remaining offset projected on the launch direction. destroyRate rises
            // from 0 at launch to 1 once the bullet passes the plane through the target across
            // that direction. Lerp clamps it, so steering grows from minSteerSpeed to steerSpeed.
            float curDistance = Vector3.Dot(targetT.position - transform.position, original) / distance;
            float destroyRate = 1 - curDistance / distance;
			nowSteerSpeed = Mathf.Lerp(minSteerSpeed, steerSpeed, destroyRate);
            if (destroyRate >= 1)
            {
				destroyAtNextFrame = true;
            }
        }
		
		// The velocity moves that fraction of the way toward targetV, so a rate of 0.2 closes a
		// fifth of the gap each step.
		speedVector = speedVector + (targetV - speedVector) * nowSteerSpeed;
        transform.LookAt(transform.position + speedVector);
    } 

    public void FixedUpdate()
    {

        if (targetT == null || HitTargetCallBack == null)
        {
            BulletManager.RecycleBullet(transform);
            Destroy(this);
            return;
        }

        if ((targetT.position - transform.position).magnitude <= hitRadius || destroyAtNextFrame || FightCtrl.instance == null)
        {
            Destroy(this);
            HitTargetCallBack(targetT);
            return;
        }

        // Position moves before Steer, so a turn takes effect on the next step.
        transform.position = transform.position + speedVector*Time.fixedDeltaTime;

        Steer();
    }
}
