/*
 * Spawns a clickable object for each dungeon chapter and each open PVP id under this transform,
 * keeping them in Stars by id and reusing them on later loads. Loading runs in two coroutines, one
 * star per frame. They restart whenever the PVP list, PVE list or dungeon data notifications
 * arrive. When a load finishes, checkShow runs and is hooked to camera moves: stars are shown only
 * near the screen, and PVP stars without a defender name stay hidden. All listeners are removed on
 * disable.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Sword 
{
	public class StarCtrC : MonoBehaviour
	{
		public const string path = "Effect/A_New/starts/";
		Dictionary<int, GameObject> Stars = new Dictionary<int, GameObject>();
		
		void show()
		{
			showPve();
			showPvp();
		}
		
		void showPve()
		{
			// Stopping by name first makes a fresh notification restart the load instead of
			// running a second copy beside it.
			StopCoroutine("loadPve");
			StartCoroutine("loadPve");
		}
		
		void showPvp()
		{
			StopCoroutine("loadPvp");
			StartCoroutine("loadPvp");
		}

		IEnumerator loadPvp()
		{
			var ids = Singleton<GalaxyModel>.Instance.GetOpenPvpIds();
			
			foreach (int id in ids)
			{
				// Each star gets its PVP info, or a placeholder holding only the id when the model
				// has none yet.
				PVPC pvpc = getStart(id).GetComponent<PVPC>();
				PvpInfo info = Singleton<GalaxyModel>.Instance.GetPvpInfo(id.ToString());
				if (info == null)
				{
					info = new PvpInfo() { Id = id.ToString() };
				}
				
				pvpc.PvpInfo = info;
				// Yielding pauses until the next frame, which spreads loading out one star per
				// frame.
				yield return 1;
			}
			
			checkShow(0, null);
			GlobalDispatcher.Instance.AddListener(OcclusionManager.CameraMove, checkShow, NotifyEntry.EntryPriority.NORMAL);
		}

		IEnumerator loadPve()
		{
			var list = Singleton<DungeonModel>.Instance.GetChaptesList();
			foreach (var itor in list)
			{		
				PVEC pvec = getStart(itor.Id).GetComponent<PVEC>();
				PveInfo info = Singleton<GalaxyModel>.Instance.GetPveInfo(itor.Id.ToString());
				if (info == null) { info = new PveInfo() { Id = itor.Id.ToString() }; }
				pvec.ChapterInfo = itor;

				pvec.PveInfo = info;
				yield return 1;
			}

			checkShow(0, null);
			GlobalDispatcher.Instance.AddListener(OcclusionManager.CameraMove, checkShow, NotifyEntry.EntryPriority.NORMAL);
		}
		
		GameObject getStart(int id)
		{
			// Cached, so reloading only updates info on existing objects instead of cloning again.
			if (!Stars.ContainsKey(id))
			{
				Stars[id] = LoadPrefab(id);
			}
			
			return Stars[id];
		}
		
		GameObject LoadPrefab(int id)
		{
			// The prefab path is the folder plus the numeric id.
			var prefab = (GameObject)AssetManager.GetAsset(path + id);
			GameObject go = AssetManager.Clone(prefab);
			go.name = id.ToString();
			go.transform.parent = transform;
			// Ids up to 6 are treated as chapters and get PVEC; any larger id gets PVPC.
			if (id <= 6)
			{
				NGUITools.AddMissingComponent<PVEC>(go);
			}
			else
			{
				NGUITools.AddMissingComponent<PVPC>(go);
			}
			// A collider 6 units on each side makes the star clickable.
			NGUITools.AddMissingComponent<BoxCollider>(go).size = new Vector3(5, 5, 5) * 1.2f;
			
			return go;
		}
		
		private void pvpDataIn(int n, object data)
		{
			showPvp();
		}
		
		void pveDataIn(int n, object data)
		{
			showPve();
		}
		
		void checkShow(int n, object o)
		{
			foreach (var item in Stars)
			{
				Vector2 p = MainCamera.Instance.GetScreenPos(item.Value.transform.position);
				// The margin is 10% of screen width on every side; at 1920 pixels wide, a star
				// stays active between -192 and 2112 on x.
				int d = (int)(Screen.width * 0.1f);
				item.Value.SetActive(p.x > (-d) && p.x < (Screen.width + d) &&
				                     p.y > (-d) && p.y < (Screen.height + d) 
				                     );

				PVPC pvpc = item.Value.GetComponent<PVPC>();
				// Stars without a PVPC skip this test.
				if (pvpc != null && string.IsNullOrEmpty(pvpc.PvpInfo.DefenseName))
				{
					item.Value.SetActive(false);
				}

			}
		}
		
		void OnEnable()
		{
			show();
			GlobalDispatcher.Instance.AddListener(GalaxyConst.PVP_LIST, pvpDataIn, NotifyEntry.EntryPriority.NORMAL);
			GlobalDispatcher.Instance.AddListener(GalaxyConst.PVE_LIST, pveDataIn, NotifyEntry.EntryPriority.NORMAL);
			GlobalDispatcher.Instance.AddListener(GalaxyConst.DUNGEON_DATA, pveDataIn, NotifyEntry.EntryPriority.NORMAL);
		}
		
		void OnDisable()
		{
			GlobalDispatcher.Instance.RemoveListener(GalaxyConst.PVP_LIST, pvpDataIn);
			GlobalDispatcher.Instance.RemoveListener(GalaxyConst.PVE_LIST, pveDataIn);
			GlobalDispatcher.Instance.RemoveListener(GalaxyConst.DUNGEON_DATA, pveDataIn);
			GlobalDispatcher.Instance.RemoveListener(OcclusionManager.CameraMove, checkShow);
		}
	}
}
