/*
 * Shows the bag as a grid of item cells, rebuilt from BagModel's props list on each Refresh.
 * Clicking a cell sets Selected and shows a detail panel that is created on first use. The panel's
 * Use and Buy buttons request one unit of whatever is selected when they are clicked. The ask
 * dialog is also created on first activation and only toggled after that.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Sword
{
    /// <summary>
    /// 背包物品表(UI/Bag/BagTable): 每个道具一个 BagTableItem, 点击后显示详情(BagTableExtra), 可使用或购买
    /// </summary>
    public class BagTable : MonoBehaviour
    {
        private const int COLUMNS = 5;
        private const float CELL = 110f;

        private List<BagTableItem> items = new List<BagTableItem>();
        private GameObject extra;
        private GameObject askDialog;

        public PropsInfo Selected;

        public bool IsShowingExtra
        {
            // Returns false until the panel has been created.
            get { return extra != null && extra.activeSelf; }
        }

        public void Refresh()
        {
            foreach (BagTableItem item in items)
            {
                // Old cells are destroyed and dropped before rebuilding, so repeated calls do not
                // stack cells on top of each other.
                Destroy(item.gameObject);
            }
            items.Clear();

            List<PropsInfo> props = Singleton<BagModel>.Instance.PropsInfoList;
            for (int i = 0; i < props.Count; i++)
            {
                GameObject go = AssetManager.Clone(AssetManager.GetAsset(UIBag.PREFAB_BAG_TABLE_ITEM, true, null));
                go.transform.parent = transform;
                // Fills rows of five, 110 units apart and going downwards: index 7 sits at column
                // 2, row 1, which is (220, -110).
                go.transform.localPosition = new Vector3(i % COLUMNS * CELL, -(i / COLUMNS) * CELL, 0f);
                go.transform.localScale = Vector3.one;
                BagTableItem item = go.GetComponent<BagTableItem>();
                if (item == null)
                {
                    item = go.AddComponent<BagTableItem>();
                }
                item.Set(i, props[i], OnItemClick);
                items.Add(item);
            }
        }

        private void OnItemClick(GameObject go)
        {
            Selected = go.GetComponent<BagTableItem>().Info;
            if (extra == null)
            {
                extra = AssetManager.Clone(AssetManager.GetAsset(UIBag.PREFAB_BAG_TABLE_EXTRA, true, null));
                extra.transform.parent = transform;
                extra.transform.localScale = Vector3.one;
                // The handlers are wired only once but read Selected at click time, so they follow
                // later selections.
                UIEventListener.Get(extra.transform.Find("UseBtn").gameObject).onClick = delegate { BagController.ReqPropUse(Selected.id, 1); };
                UIEventListener.Get(extra.transform.Find("BuyBtn").gameObject).onClick = delegate { BagController.ReqPropsBuy(Selected.id, 1); };
            }
            extra.SetActive(true);
            Transform label = extra.transform.Find("Desc");
            if (label != null)
            {
                label.GetComponent<UILabel>().text = Selected.Desc;
            }
        }

        public void HideExtra()
        {
            if (extra != null)
            {
                extra.SetActive(false);
            }
        }

        public void ActiveAskDialog(bool active)
        {
            if (askDialog == null)
            {
                // Hiding a dialog that was never created returns early instead of cloning one.
                if (!active)
                {
                    return;
                }
                askDialog = AssetManager.Clone(AssetManager.GetAsset(UIBag.PREFAB_BAG_TABLE_ASK_DIALOG, true, null));
                askDialog.transform.parent = transform;
                askDialog.transform.localScale = Vector3.one;
            }
            askDialog.SetActive(active);
        }
    }
}
