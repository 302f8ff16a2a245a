/*
 * Shows the soldiers assigned to a rally slot. The slot index comes from the building's grid
 * offset, soldier data for it is read from the rally model, and soldiers are placed one per frame
 * at averaged grid offsets inside the building. Current soldiers are parked in a per-type pool and
 * reused on each refresh, triggered by Init or a global refresh event naming this index. Dragging
 * closes the rally panel and on release either exchanges slots through the rally controller or
 * reverts to the original coordinate.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Sword
{
	public class RallyBuilding : BuildingBase
	{
		/// <summary>
		/// 当前选择的部队index
		/// </summary>
		public static int SelectIndex = 0;
		
		public static List<Int2> GridsCoor = new List<Int2>
		{  
			new Int2(1, 1), new Int2(1, 3),
				new Int2(3, 1), new Int2(3, 3),
				new Int2(1, 5), new Int2(1, 7),
				new Int2(3, 5), new Int2(3, 7),
				
				new Int2(5, 1), new Int2(5, 3),
				new Int2(7, 1), new Int2(7, 3),
				
				new Int2(5, 5), new Int2(5, 7),
				new Int2(7, 5), new Int2(7, 7)
		};
		
		List<Soldier> soldierList = new List<Soldier>();
		
		Dictionary<string,List<Soldier>> pool = new Dictionary<string, List<Soldier>>();

		public override void Init(Int2 coor)
		{
			base.Init(coor);

			update();
		}
		
		/// <summary>
		/// 获取所属的Index
		/// </summary>
		/// <returns>The index.</returns>
		public int GetIndex()
		{
			int xIndex = Coordinate.x - RallyConfig.StartCoor.x;
			int yIndex = Coordinate.y - RallyConfig.StartCoor.y;
			int result =  xIndex / 8 * 4 + yIndex / 8 + 1;
			return result;
		}
		
		public List<SoldierData> GetSoldierData()
		{
			List<SoldierData> list = Singleton<RallyModel>.Instance.GetSoldiersByIndex(GetIndex());
			return list;
		}
		
		/// <summary>
		/// 获取部队的位置
		/// </summary>
		/// <returns>The position.</returns>
		/// <param name="pos">Position.</param>
		Vector3 GetPos(List<int> pos)
		{
			int x = 0;
			int y = 0;
			foreach(var item in pos)
			{
				if(item > 0 && item <= GridsCoor.Count)
				{
					x +=  GridsCoor[item-1].x;
					y +=  GridsCoor[item-1].y;
				}
			}
			
			x /= pos.Count;
			y /= pos.Count;
			
			return new Vector3(x + Coordinate.x, 0.2f, y + Coordinate.y);
		}
		
		/// <summary>
		/// Stopping all coroutines also cancels pending arrival checks before their soldiers are
		/// pooled; LoadByFrame then rebuilds the list.
		/// </summary>
		public void update()
		{
			StopAllCoroutines();
			
			Recovery();
			
			soldierList.Clear();
			
			StartCoroutine("LoadByFrame");
		}
		
		void OnEnable()
		{
			GlobalDispatcher.Instance.AddListener(RallyConfig.RefreshRally, OnRefreshRally);
		}
		
		void OnDisable()
		{
			GlobalDispatcher.Instance.RemoveListener(RallyConfig.RefreshRally, OnRefreshRally);
		}
		
		void OnDestroy()
		{
			foreach(var item in soldierList)
			{
				if(item != null && item.gameObject != null)
				{
					Sword.GameObjectUtil.DestroySelf(item.gameObject);
				}
			}
			
			foreach(var valuePair in pool)
			{
				foreach(var net in valuePair.Value)
				{
					if(net != null && net.gameObject != null)
					{
						Sword.GameObjectUtil.DestroySelf(net.gameObject);
					}
				}
			}

			soldierList.Clear();
			pool.Clear();
		}
		
		/// <summary>
		/// 回收
		/// </summary>
		void Recovery()
		{
			foreach(var item in soldierList)
			{
				item.gameObject.SetActive(false);

				string type = item.Type;
				
				if(!pool.ContainsKey(type))
				{
					pool[type] = new List<Soldier>();
				}
				
				pool[type].Add(item);
			}
		}
		
		/// <summary>
		/// Reuses the first pooled soldier of the type derived from id, or creates a new one. Both
		/// paths set the position and a -90 degree yaw.
		/// </summary>
		Soldier CreatSolider(string id, Vector3 pos)
		{
			string t = UtilString.GetTypeFromId(id);
			
			if(pool.ContainsKey(t) && pool[t].Count > 0)
			{
				Soldier s = pool[t][0];
				s.transform.position = pos;
				pool[t].RemoveAt(0);
				s.gameObject.SetActive(true);
				s.transform.localEulerAngles = new Vector3(0, -90, 0);
				
				return s;
			}
			
			Soldier soldier = SoldierUtil.NewSoldierByCity(id, pos, true);
			soldier.transform.position = pos;
			soldier.transform.localEulerAngles = new Vector3(0, -90, 0);
			
			
			return soldier;
		}

		/// <summary>
		/// A null payload refreshes every rally building; a list payload refreshes only those whose
		/// index it contains.
		/// </summary>
		void OnRefreshRally(int key, object obj)
		{
			if(null != obj)
			{
				bool contain = ((List<int>)obj).Contains(GetIndex());
				
				if(!contain)
					return;
			}

			update();
		}
		
		/// <summary>
		/// Yields after each soldier, spreading creation over frames.
		/// </summary>
		IEnumerator LoadByFrame()
		{
			List<SoldierData> datas = GetSoldierData();
			
			if(null != datas)
			{
				foreach(var item in datas)
				{
					string id = item.GetConfigId();

					Vector3 pos = GetPos(item.pos);

					Soldier soldier = CreatSolider(id, pos);
					
					// A soldier flagged to move starts 4 units toward -z from a random spawn
					// building of its type and walks by NavMesh to its slot. The flag is cleared
					// so the next reload places it directly. Standing soldiers get navigation and
					// animation switched off.
					if(item.isMove)
					{
						BuildingBase fromBuilding = ProduceSoldierCtrl.GetRandomSpawnBuilding(item.type);
						Vector3 p = fromBuilding.transform.localPosition;
						p.z -= 4f;
						soldier.transform.position = p;
						soldier.state = UnitState.StateStart;
						NavMeshAgent nav = soldier.GetComponent<NavMeshAgent>();
						Animation ani = soldier.transform.GetComponentInChildren<Animation>();
						ani.enabled = true;
						nav.enabled = true;
						nav.radius = 0.01f;
						nav.SetDestination(pos);

						StartCoroutine(checkDone(nav, soldier));
						
						item.isMove = false;
					}
					else
					{
						NavMeshAgent nav = soldier.GetComponent<NavMeshAgent>();
						Animation ani = soldier.transform.GetComponentInChildren<Animation>();
						ani.enabled = false;
						nav.enabled = false;
					}
					
					soldierList.Add(soldier);

					yield return 1;
				}
			}
		}

		/// <summary>
		/// Waits while the agent exists, is active and is still computing a path or is 0.1 or more
		/// from the goal. Then it faces the soldier -90 degrees and turns off navigation and
		/// animation.
		/// </summary>
		IEnumerator checkDone(NavMeshAgent n, Soldier s)
		{
			while(n && n.gameObject.activeSelf && (n.pathPending || !(n.remainingDistance < 0.1)))
			{
				yield return null;
			}
			
			if(s)
			{
				s.transform.localEulerAngles = new Vector3(0, -90, 0);
				n.enabled = false;
				s.animationCtrl.enabled = false;
			}
		}
		
		public override void Select()
		{
			BuildingUtil.PlaySelectEffect(transform);
			
			SelectIndex = GetIndex();
			
			BuildingMenu.Show();
		}
		
		public override void MoveBegin()
		{
			base.MoveBegin();

			Singleton<ViewMgr>.Instance.Close<RallyPanel>();

			CityBuildingCtrl.Instance.HideBase();
			CityBuildingCtrl.Instance.DraggingBuildingBase.SetActive(true);

			Transform tq = CityBuildingCtrl.Instance.DraggingBuildingBase.transform.FindChild("Guangquan");
			tq.gameObject.SetActive(false);
		}
		
		public override void MovingTo(Vector3 worldPos)
		{
			base.MovingTo(worldPos);
			Coordinate = CalculateCoordinate(worldPos);
			Singleton<RallyController>.Instance.ShowCanGrid(this);
		}
		
		/// <summary>
		/// A red drag base marks an invalid spot, so the rally panel reopens only otherwise. The
		/// coordinate is recomputed from the final drag position before the bounding area, and the
		/// HUD height uses level 1 when Level is 0.
		/// </summary>
		public override void MoveEnd()
		{
			Transform tq = CityBuildingCtrl.Instance.DraggingBuildingBase.transform.FindChild("Guangquan");
			tq.gameObject.SetActive(true);
			bool flag = (CityBuildingCtrl.Instance.DraggingBuildingBase.renderer.material.color == Color.red);
			if(!flag)
			{
				FrontShow(false);

				Singleton<ViewMgr>.Instance.Open<RallyPanel>();
			}
			ShowNormal();
			Coordinate = CalculateCoordinate(movingPosition);
			base.UpdateBoundingArea();
			CityBuildingCtrl.Instance.ShowBaseStatus(flag);
			if(Hud3D == null) return;
			Hud3D.position = new Vector3(transform.position.x, transform.position.y + FightBuildingDataInfo.GetHpBarPos(Type,Level==0? Level+1: Level).y , transform.position.z);
			Hud3D.gameObject.SetActive(true);
			Deselect();

			Singleton<BuildingManager>.Instance.DoSelectCurrentBuilding();
		}
		
		public override void Deselect()
		{
			Singleton<ViewMgr>.Instance.Close<RallyPanel>();

			if(RallyController.IsMainCity)
			{
				Singleton<ViewMgr>.Instance.Open(ViewMgr.Old.MainInfo);
			}
			
			BuildingMenu.DelayHide();
			
			
			if(bottomObject!=null)
				bottomObject.SetActive(true);
			
			BuildingTweenColor.Clear();
			FrontShow(false);
			
			// Only a drag can end in a grid exchange; if the rally controller refuses it, the
			// building returns to OriginCoor.
			if(!IsDragging) return;
			
			if(Singleton<RallyController>.Instance.ExchangeGrid(this))
			{
				AudioManager.PlaySingleAndStopForwardBuilding("m149");
				LoadSmokingEffect();
				IsDragging = false;
			}
			else
			{
				IsDragging = false;
				canReach = true;
				UpdateCoor(OriginCoor);
			}
		}

		protected  override void InitObstacle()
		{
		}
		
		protected override  void InitBottom()
		{
			base.InitBottom();
		}
		
		public override bool IsCanUpgrade()
		{
			return false;
		}
		
		/// <summary>
		/// Converts a centre position to the footprint's lower-left cell, then clamps it inside the
		/// rally bounds, with the max checks applied last. pos.x 10.3 and SizeX 4 give floor(8.3) =
		/// 8; with MAX_X 10, 8 + 4 &gt; 10, so x becomes 6.
		/// </summary>
		protected override Int2 CalculateCoordinate(Vector3 pos)
		{
			int minWidth = RallyConfig.MIN_X;
			int maxWidth = RallyConfig.MAX_X;
			int minHeight = RallyConfig.MIN_Y;
			int maxHeight = RallyConfig.MAX_Y;

			Int2 ret = new Int2();
			ret.x = Mathf.FloorToInt(pos.x - SizeX / 2f);
			ret.y = Mathf.FloorToInt(pos.z - SizeZ / 2f);


			if( ret.x < minWidth )
			{
				ret.x = minWidth ;
			}
			if( ret.y < minHeight )
			{
				ret.y = minHeight ;
			}
			if( ret.x + SizeX > maxWidth )
			{
				ret.x = maxWidth - SizeX;
			}
			if( ret.y + SizeZ > maxHeight )
			{
				ret.y = maxHeight - SizeZ;
			}

			return ret;
		}
	}
}
