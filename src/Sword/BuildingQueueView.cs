/*
 * Lists bag props of one PropsType in a grid and shows the building queue cooldown text. Refresh
 * takes an optional PropsType and refreshes every QueueGrid child. It then fetches and sorts the
 * props of that type and sizes the grid, whose cells are filled by index from that list. A
 * repeating call once per second keeps the cooldown label current from Enable until Disable.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Sword
{
	public class BuildingQueueView : ViewWithUniqueRefresh
	{
		enum Node
		{
			grid_queue,
			btn_close,

            lbl_cd,
		}

		private GameObject PrefabItem;
		private List<PropsInfo> ListItemData;


        private PropsType CurType;

		protected override void Init () 
		{
            AddBottomCollider();
			CallbackTouchBottom = () => { ViewMgr.Instance.Close<BuildingQueuePanel>(); };

			loader.RegisterButtonEvent(Node.btn_close, () => { ViewMgr.Instance.Close<BuildingQueuePanel>(); });

			PrefabItem = GetResource("UI/Panels/BuildingQueue/prefab_queue_item.prefab");

			// FillItem reads ListItemData by index, so the grid count set in Refresh must match
			// that list's length.
			loader.SetGrid(Node.grid_queue, PrefabItem, 150,210, 1, FillItem, null);
		}

		protected override void Enable ()
		{
            InvokeRepeating("InvokeCD", 0, 1);

            CurType = PropsType.None;
        }

		protected override void Disable ()
		{
            Util.print(this, this, "disable");
            CancelInvoke("InvokeCD");
		}

		protected override void LoadNames ()
		{
			this.AddNames<Node> ();
		}

		protected override void Refresh (object param)
		{
            // Any param that is not a PropsType, including null, lists PropsType.None.
            CurType = param is PropsType ? (PropsType)param : PropsType.None;

            // Passing true also finds grids on inactive children, so every slot restarts its own
            // once-per-second check.
            QueueGrid[] arr = this.gameObject.GetComponentsInChildren<QueueGrid>(true);
            foreach (var i in arr) 
            {
                i.Refresh();
            }

            ListItemData = BagModel.Instance.GetPropsByType(CurType);
            ListItemData.Sort(BagModel.SortItemByEffectTime);

			loader.SetGridCount (Node.grid_queue, ListItemData.Count);

            InvokeCD();
		}

		private void FillItem(GameObject go, int index)
		{
			var item = go.GetComponent<QueueItemComp> ();
			item.Set (ListItemData[index]);
		}

        // 刷新倒计时
        private void InvokeCD()
        {
            loader.SetLabelText(Node.lbl_cd, BuildingQueueModel.Instance.CDStr);
        }

        /// <summary>
        /// The queue grids' TouchAdd dispatches this same key with a PropsType argument, the kind
        /// of value Refresh reads as its param.
        /// </summary>
        protected override int GetRefreshKey ()
        {
            return BuildingQueueModel.Const.Notify.RefreshBuildingQueueView;
        }

	}
}
