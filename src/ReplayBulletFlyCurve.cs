/*
 * Flies a bullet along a steered path in FixedUpdate and calls HitTargetCallBack once it is within
 * hitRadius of its target. Init must run first. It derives the steering rates, launch angle and
 * hit radius from the speed and BulletMoveWay, and records the starting offset that Directional
 * mode uses to measure progress. Each fixed step moves the bullet by speedVector, then Steer bends
 * speedVector toward the target.
 */
using UnityEngine;


public class ReplayBulletFlyCurve : MonoBehaviour
{
    public delegate void OnHitTarget(Transform target);
    public float speed;
    public float minSpeed;
    public float maxSpeed;
    public Transform targetT;
    public Vector3 speedVector;
    public float steerSpeed;
    public float minSteerSpeed;
    public float hitRadius = 0.5f;
    private BulletMoveWay moveWay;
    private Vector3 original;
    private float distance = 0;
    private bool destroyAtNextFrame = false;


    public OnHitTarget HitTargetCallBack;

    private void InitSpeedVector(float startAngle)
    {
        // Takes the horizontal direction to the target, then adds a vertical part equal to its
        // length times startAngle. With 0.625 and a target 8 units away, y is 5, a climb of about
        // 32 degrees; 100 sends it nearly straight up. The result is scaled to speed.
        speedVector = targetT.position - this.transform.position;
        speedVector.y = 0.0f;
        Vector2 direct = new Vector2(speedVector.x, speedVector.z);
        speedVector.y = direct.magnitude * startAngle; 
        speedVector = speedVector.normalized * speed;
    }


    public void Init(Transform t, float s, BulletMoveWay m)
    {
        if (this.transform == null)
            return;

        speed = s;
        // The fraction of the gap closed per step: speed 20 gives 0.4, a minimum of 0.04, and a
        // target speed of 24.
        steerSpeed = speed *0.1f *0.2f ;
        minSteerSpeed = steerSpeed * 0.1f;
        maxSpeed = speed * 1.2f;
        minSpeed = speed * 0.7f;
        targetT = t;
        moveWay = m;
        InitSpeedVector(moveWay == BulletMoveWay.CurveLine ? 0.625f : 100);
        // Directional bullets count as hitting from 3 units away; others need 0.5.
        hitRadius = moveWay == BulletMoveWay.Directional ? 3.0f : 0.5f;
        this.transform.LookAt(this.transform.position + speedVector);
        original = targetT.position - transform.position;
        distance = original.magnitude;

    }

    void Steer() {
        Vector3 vTarget = (targetT.position - transform.position).normalized * maxSpeed;

        var speedSteerSpeed = steerSpeed;
        if(moveWay == BulletMoveWay.Directional)
        {
            // Remaining distance to the target along the launch direction. deepLength is the share
            // of the launch distance already covered: distance 10 with 4 remaining gives 0.6, so
            // steering ramps from minSteerSpeed up to steerSpeed.
            float projectLength = Vector3.Dot(targetT.position - transform.position, original) / distance;
            var deepLength = (distance - projectLength) / distance;
            speedSteerSpeed = Mathf.Lerp(minSteerSpeed, steerSpeed, deepLength);
            // At or past the target's starting position, the bullet is flagged to hit on the next
            // FixedUpdate.
            if (deepLength >= 1)
            {
                destroyAtNextFrame = true;
            }
        }

        // Moves speedVector part of the way toward a velocity of length maxSpeed aimed at the
        // target.
        speedVector += (vTarget - speedVector) * (speedSteerSpeed);
        this.transform.LookAt(this.transform.position + speedVector);
    }

    public void FixedUpdate()
    {
        if (targetT == null || HitTargetCallBack == null)
        {
            Destroy(gameObject);
            return;
        }

        if ((targetT.position - this.transform.position).magnitude <= hitRadius || destroyAtNextFrame)
        {
            // Destroy is deferred, so the callback still runs after it in this step.
            Destroy(gameObject);
            HitTargetCallBack(targetT);
        }
        else
        {
            this.transform.position += speedVector * Time.fixedDeltaTime;
            Steer();
        }

       
    }
}
