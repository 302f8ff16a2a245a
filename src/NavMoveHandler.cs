/*
 * Moves a soldier one fixed step per call along a list of waypoints. MoveTo fills the list and
 * sets NAVIGATE: one straight point for air units, or the path finder's points for ground units.
 * SCUpdate covers as many points as the speed-limited step reaches, and on passing the last one
 * sets ARRIVED and plays the stand animation. Init must run first, because every other method
 * reads the soldier it stores.
 */
using System.Collections.Generic;
using Seldenor.Pathfinding;
using UnityEngine;

/// <summary>
/// 兵的移动: 地面兵沿寻路路点走，空军直线飞; 每个战斗帧由Soldier.SCUpdate推进一步。
/// </summary>
public class NavMoveHandler : MonoBehaviour
{
	public MoveWay moveWay = MoveWay.MoveGround;
	public MoveStatus moveStatus = MoveStatus.INACTIVE;

	private Soldier soldier;
	private float speed;
	private List<Vector2> wayPoints = new List<Vector2>();
	private int wayIndex = 0;

	public Vector2 Destination { get; private set; }

	public void Init(Soldier soldier)
	{
		this.soldier = soldier;
		this.moveWay = soldier.moveWay;
		this.moveStatus = MoveStatus.STOPPED;
		// Speed is cached here, so UpdateSpeed must be called again whenever soldier.speed
		// changes, or movement keeps the old value.
		UpdateSpeed();
	}

	public void UpdateSpeed()
	{
		this.speed = soldier.speed;
	}

	public bool IsMoving
	{
		get { return moveStatus == MoveStatus.NAVIGATE; }
	}

	/// <summary>
	/// 走向目标点; 地面上找不到路时停下
	/// </summary>
	public void MoveTo(Vector2 dst)
	{
		Destination = dst;
		wayPoints.Clear();
		wayIndex = 0;
		if (moveWay == MoveWay.MoveAir)
		{
			wayPoints.Add(dst);
		}
		else
		{
			Path path = SimplePathFinder.Instance().FindPath(soldier.GetV2Pos(), dst);
			// An incomplete path leaves the handler STOPPED with no waypoints, so IsMoving reports
			// false and callers treat the move as over.
			if (path.state != PathState.Complete)
			{
				Stop();
				return;
			}
			wayPoints.AddRange(path.vectorPath);
		}
		moveStatus = MoveStatus.NAVIGATE;
		soldier.PlayRunAni();
	}

	public void Stop()
	{
		wayPoints.Clear();
		moveStatus = MoveStatus.STOPPED;
		if (soldier != null)
		{
			soldier.PlayStandAni();
		}
	}

	public void SCUpdate()
	{
		if (moveStatus != MoveStatus.NAVIGATE)
		{
			return;
		}
		float step = speed * Time.fixedDeltaTime;
		Vector2 pos = soldier.GetV2Pos();
		// Leftover step carries on to the next waypoint. With step 1.0, a first point 0.4 away and
		// a second 2 further, the unit lands on the first point and then moves 0.6 toward the
		// second in the same frame.
		while (step > 0f && wayIndex < wayPoints.Count)
		{
			Vector2 offset = wayPoints[wayIndex] - pos;
			float dist = offset.magnitude;
			if (dist > step)
			{
				pos += offset / dist * step;
				soldier.ChangeFaceDirection(offset);
				break;
			}
			pos = wayPoints[wayIndex];
			step -= dist;
			wayIndex++;
		}
		soldier.Move(pos);
		if (wayIndex >= wayPoints.Count)
		{
			wayPoints.Clear();
			moveStatus = MoveStatus.ARRIVED;
			soldier.PlayStandAni();
		}
	}
}
