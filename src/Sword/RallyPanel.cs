/*
 * Shows the selected rally grid's soldiers beside the pool of unplaced soldiers, and lets the
 * player move one soldier either way or clear the grid. Refresh reads RallyBuilding.SelectIndex,
 * builds one shared type list and fills two rows of slots by position. Clicking a slot asks the
 * server to move a single soldier.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Sword
{
    public class RallyPanelView : ComUIView
    {
        

        private enum Node
        {
            btn_clear,
            spr_list1,
            spr_list2
        }
        private int CurIdx = 0;
        private List<string> Types = null;

        protected override void Init()
        {
            gameObject.GetComponentInChildren<UIViewport>().sourceCamera = UIManager.GetUITransform("/ALL_UI/UIRoot/Camera").GetComponent<Camera>();
            RegisterButtonEvent(Node.btn_clear, delegate()
            {
                Singleton<RallyController>.Instance.c2sClear(RallyBuilding.SelectIndex);
            });
        }
        protected override void Enable()
        {
           
        }
        protected override void Disable()
        {
            
        }
        protected override void LoadNames()
        {
            AddNames<Node>();
        }
        protected override void Refresh(object param)
        {
             CurIdx = RallyBuilding.SelectIndex;
            // Types lists this grid's types followed by pool-only types, so slot i in both rows
            // stands for the same type.
            Types = Singleton<RallyModel>.Instance.GetGridSoldierTypes(CurIdx);
            updateIist1();
            updateIist2();
            // Also refreshes the rally mark so its population label keeps up with the panel.
            GlobalDispatcher.Instance.Dispatch(RallyConfig.RefreshRallyMark);
        }
       

        void updateIist1()
        {
            GameObject list = GetGameObject(Node.spr_list1);
            list.GetComponent<UISprite>().enabled = false;
            GameObject[] gos = GameObjectUtil.GetChilds(list);
            Dictionary<string, List<SoldierData>> map = Singleton<RallyModel>.Instance.GetSoldiersMap(CurIdx);
            for (int i = 0; i < gos.Length; i++)
            {
                // Row 1 hides slots past the end of the type list and slots whose type is absent
                // from this grid, so pool-only types leave hidden gaps here.
                if (i > (Types.Count - 1) || !map.ContainsKey(Types[i]))
                {
                    gos[i].SetActive(false);
                }
                else
                {
                    gos[i].SetActive(true);
                    updateItem(gos[i], Types[i], map[Types[i]]);
                }
            }
        }

        void updateIist2()
        {
            GameObject list = GetGameObject(Node.spr_list2);
            list.GetComponent<UISprite>().enabled = false;
            GameObject[] gos = GameObjectUtil.GetChilds(list);
            Dictionary<string, List<SoldierData>> map = Singleton<RallyModel>.Instance.GetSoldiersMap(0);
            for (int i = 0; i < gos.Length; i++)
            {
                // Row 2 shows every listed type and passes an empty list, displayed as 0, when the
                // pool holds none of that type.
                if (i > (Types.Count - 1))
                {
                    gos[i].SetActive(false);
                }
                else
                {
                    gos[i].SetActive(true);
                    List<SoldierData> l;
                    if (!map.ContainsKey(Types[i]))
                    {
                        l = new List<SoldierData>();
                    }
                    else
                    {
                        l = map[Types[i]];
                    }
                    updateItem(gos[i], Types[i], l);
                }
            }
        }

        void updateItem(GameObject go, string sType, List<SoldierData> list)
        {
            ArmyInfo info = Singleton<ArmyModel>.Instance.GetArmyByType(sType);
            UISprite icon = go.GetChildByName<UISprite>("icon");
            icon.spriteName = info.Icon;

            UILabel num = go.GetChildByName<UILabel>("num");
            num.text = list.Count.ToString();

            // EventDelegate.Set replaces any earlier handler, so repeated refreshes do not stack
            // clicks. The closure keeps the grouping taken at this refresh.
            UIButton btn = go.AddMissingComponent<UIButton>();
            EventDelegate.Set(btn.onClick, delegate()
            {
                changeLastSoldier(list);
            });
            // Every sprite under the slot is tinted black when it has no soldiers and white
            // otherwise.
            if (list.Count == 0)
            {
                UISprite[] sps = go.GetComponentsInChildren<UISprite>();
                foreach (UISprite s in sps)
                {
                    s.color = new Color(0, 0, 0, 1);
                }
            }
            else
            {
                UISprite[] sps = go.GetComponentsInChildren<UISprite>();
                foreach (UISprite s in sps)
                {
                    s.color = new Color(1, 1, 1, 1);
                }

            }
        }


        /// <summary>
        /// Picks the soldier with the largest pos[0], keeping the earlier one on ties. A soldier in
        /// pool 0 moves to the current grid; otherwise it moves from the current grid to pool 0.
        /// For example, with CurIdx 4 and the chosen soldier in grid 4, the call is c2sChange(id,
        /// 4, 0).
        /// </summary>
        void changeLastSoldier(List<SoldierData> list)
        {
            if (list.Count > 0)
            {
                SoldierData lastData = list[0];
                foreach (SoldierData s in list)
                {
                    if (s.pos[0] > lastData.pos[0])
                    {
                        lastData = s;
                    }
                }
                int lastIndex = lastData.rallyIndex;
                int first = lastIndex == 0 ? 0 : CurIdx;
                int after = lastIndex == 0 ? CurIdx : 0;
                Singleton<RallyController>.Instance.c2sChange(lastData.id, first, after);
            }
        }

        public static void updateRallyBuildingInfo()
        {
        }
    }

    public class RallyPanel : GamePanelAndLoader
    {
        protected override void OnStart()
        {
            AddView<RallyPanelView>("UI/Panels/RallyPanel/RallyPanel.prefab", false);
        }

        protected override void Enable(params object[] openParam)
        {
            SetViewEnable("UI/Panels/RallyPanel/RallyPanel.prefab");
        }
        protected override void Disable()
        {
        }
    }
}
