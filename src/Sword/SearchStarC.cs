/*
 * Drives a sliding search list of stars: open PVE chapters first, then every PVP entry, each shown
 * by a StarPositonC item in a drag list. show rebuilds the id list and resets the list's cell
 * count. It runs on Start, on every enable and whenever a PVP list notification arrives. The
 * button toggles the slide tween, and a galaxy scene click plays it in reverse.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Sword
{
	public class SearchStarC : MonoBehaviour
	{
		MyUIDragCamera uw;
		TweenPosition tween;
		List<string> ids = new List<string>();
		private GameObject mSelection;
		
		private void Awake()
		{
			uw = GameObjectUtil.GetChild<MyUIDragCamera>(gameObject, "Container/wrap");
			// onCreateItem gives each list item a StarPositonC, and onInitItem binds an item to
			// ids by its index.
			uw.Set(null, 0, 100, 1, new MyUIDragCamera.OnInitItem(this.onInitItem), 
			                        new MyUIDragCamera.OnCreateItem(this.onCreateItem));
			
			tween = gameObject.GetComponent<TweenPosition>();
			EventDelegate.Add(GameObjectUtil.GetChild<UIButton>(gameObject, "Btn").onClick, onClickSearch);
		}

		private void Start()
		{
			show();
		}
		
		void OnEnable()
		{
			show();
			GlobalDispatcher.Instance.AddListener(GalaxyConst.GALAXY_SCENE_CLICK, onSceneClick, NotifyEntry.EntryPriority.NORMAL);
			GlobalDispatcher.Instance.AddListener(GalaxyConst.PVP_LIST, dataIn, NotifyEntry.EntryPriority.NORMAL);
		}
		
		void OnDisable()
		{
			GlobalDispatcher.Instance.RemoveListener(GalaxyConst.GALAXY_SCENE_CLICK, onSceneClick);
			GlobalDispatcher.Instance.RemoveListener(GalaxyConst.PVP_LIST, dataIn);
		}

		void onClickSearch()
		{ 
			// Plays forward while the panel is nearer from than to, and in reverse otherwise. At
			// from, distT is 0 and distTween is the full distance, so the difference is positive
			// and the panel slides out; at to, it slides back.
			float distTween = Vector2.Distance(transform.localPosition, tween.to);
			float distT = Vector2.Distance(transform.localPosition, tween.from);
			tween.Play(distTween - distT > 0);
		}
		
		private void getIds()
		{
			// Cleared each time so repeated refreshes do not append duplicates.
			ids.Clear();
			var list = Singleton<DungeonModel>.Instance.GetChaptesList();
			foreach (var itor in list)
			{		
				if (itor.IsOpen)
				ids.Add(itor.Id.ToString());
			}

			var list2 = Singleton<GalaxyModel>.Instance.GetPvpList();
			foreach (var itor2 in list2)
			{		
				ids.Add(itor2.Id.ToString());
			}
		}
		
		private void onInitItem(GameObject prefab, int index) 
		{
			// Setting StarId makes the item refresh its labels at once.
			prefab.GetComponent<StarPositonC>().StarId = ids[index];
		}
		
		private void onCreateItem(GameObject prefab) {
			NGUITools.AddMissingComponent<StarPositonC>(prefab);
		}
		
		private void onSceneClick(int n, object data) {
			Close();
		}
		
		public void Close()
		{
			tween.PlayReverse();
		}
		
		void show()
		{
			getIds();
			// The cell count is set after getIds so index lookups in onInitItem stay inside ids.
			uw.SetCellCount(ids.Count, true);
		}
		
		void dataIn(int n, object d)
		{
			show();
		}
	}
}
