/*
 * Edits the defense plan of a rally building. A row of five slots shows soldiers already in the
 * plan, and a second row of five shows soldiers still free. Left and right arrows step through the
 * rally buildings and reload the model for the new one. Each slot click goes to
 * DefensePlanModel.updateDefenseLocal, whose refresh event leads to both rows being redrawn from
 * the model's data in Refresh.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Sword;

namespace Sword
{
	public class DefensePlanView : ComUIView
    {
        enum Node
        {
            btn_close,
            lbl_Name,
            btn_zuo,
            btn_you,      
        }
        /// <summary>
        /// Values start at 1 so the Refresh loop counter maps straight to a slot, and id - 1
        /// indexes the data.
        /// </summary>
        enum ItemsD
        {
            btn_Item0 = 1,
            btn_Item1,
            btn_Item2,
            btn_Item3,
            btn_Item4,            
        }
        enum ItemsA
        {
            btn_item0 = 1,
            btn_item1,
            btn_item2,
            btn_item3,
            btn_item4
        }

        /// <summary>
        /// Taken from the model when the view object is built; Refresh reads it again because the
        /// model may swap in a new list.
        /// </summary>
        List<object> DefenseData = DefensePlanModel.Instance.defenseData;
        List<OuterRallyBulding> buildings;
        /// <summary>
        /// Index into buildings of the building being shown; set in Enable and moved by the arrow
        /// buttons.
        /// </summary>
        int curIdx;

		protected override void Init () 
		{
            buildings = OuterCityCtrl.Instance.GetRallyBuildings();
            UnityEngine.Debug.LogError("buildings " + buildings.Count);
            RegisterButtonEvent(Node.btn_zuo, () =>
            {
                // Relies on updateBtn hiding this arrow at index 0 to stay within the list.
                curIdx--;
                updateBtn(curIdx);
                DefensePlanModel.Instance.SetDefenseList();
                string targetType = buildings[curIdx].Type;
                DefensePlanModel.Instance.init(targetType);

            });
            RegisterButtonEvent(Node.btn_you, () =>
            {
                curIdx++;
                updateBtn(curIdx);
                DefensePlanModel.Instance.SetDefenseList();
                string targetType = buildings[curIdx].Type;
                DefensePlanModel.Instance.init(targetType);
            });
            RegisterButtonEvent(Node.btn_close, () =>
            {
                ViewMgr.Instance.Close<DefensePlanPanel>();
            });

        }

        /// <summary>
        /// With 3 buildings and curIdx 2, the left arrow shows and the right one hides; with a
        /// single building both hide.
        /// </summary>
        private void updateBtn(int curIdx)
        {
            SetVisible(Node.btn_zuo, curIdx > 0);
            SetVisible(Node.btn_you, curIdx < buildings.Count - 1);
        }

		protected override void Enable ()
		{
            // If no rally building has this type, curIdx keeps its previous value.
            string targetType = OuterCityCtrl.Instance.CurSelectBuilding.Type;
            UnityEngine.Debug.LogError("~~~~~" + targetType);
            for (int i = 0; i < buildings.Count; i++)
            {
                if (buildings[i].Type == targetType)
                {
                    curIdx = i;
                    break;
                }
            }
            updateBtn(curIdx);
            // Loads the plan for the selected building, while the arrow buttons load the plan for
            // buildings[curIdx].
            DefensePlanModel.Instance.init(targetType);
        }

		protected override void Disable ()
        { 
            DefensePlanModel.Instance.SetDefenseList();
		}

		protected override void LoadNames ()
		{
			this.AddNames<Node> ();
			this.AddNames<ItemsD> ();
            this.AddNames<ItemsA>();
		}

		protected override void Refresh (object param)
		{
            // Read again here because GetDefenseList replaces the model's list.
            DefenseData = DefensePlanModel.Instance.defenseData;
            UnityEngine.Debug.LogError("$$$$$$$$-Refresh" + DefenseData.Count);

            if (DefenseData.Count < 1)
            {
                return;
            }

            // Item 0 holds a building uid; the title comes from that building's rally type.
            string id = DefenseData[0].ToString();
            BuildingBase building = CityBuildingCtrl.GetBuildingLogicByUid(id);
            string type = CityBuildingCtrl.GetRallyType(building.ID);           
            string lbl_name = BuildingInfo.GetName(type);           
            SetLabelText(Node.lbl_Name, "[ffd200]" + lbl_name);
           
            // Fills slots 1 to 5 of each row. The free-soldier row receives param unchanged as
            // null, false or true, so a param of any other type fails the bool cast.
            for (int i = 1; i <= 5; i++)
            {
                ItemsD nameD = (ItemsD)i;                
                updateItemD(nameD);
                ItemsA nameA = (ItemsA)i;
               if (param == null)
                {
                   
                    updateItemA(nameA, null);
                }
               else if (!(bool)param)
                {
                   
                    updateItemA(nameA, false);
                }
               else if ((bool)param)
                {
                    
                    updateItemA(nameA, true);
                }
                     
             }

            
        }

        /// <summary>
        /// Slot n shows the nth key of the plan dictionary in its enumeration order, so a key with
        /// count 0 leaves a gap. For example, with {a:2, b:0, c:1}, slot 1 shows a X2, slot 2 hides
        /// and slot 3 shows c X1.
        /// </summary>
        private void updateItemD(ItemsD nameD)
        {
            int id = (int)nameD;
            GameObject go = GetGameObject(nameD);          
            //defenseData[1]  dictionary  All soldiers on the Defense Plan    
            Dictionary<string, object> dic = (Dictionary<string, object>)DefenseData[1];

            List<string> keys = new List<string>(dic.Keys);
            if (keys.Count < id)
            {
                go.SetActive(false);
                return;
            }
            string curKey = keys[id - 1];
            int num = (int)dic[curKey];
            if (num <= 0)
            {
                go.SetActive(false);
                return;
            }
            go.SetActive(true);
            ArmyInfo info = ArmyModel.Instance.GetArmyByType(curKey);
            UISprite icon = GameObjectUtil.GetChildByName(go, "SoldierIcon").GetComponent<UISprite>();
            icon.spriteName = info.Icon;
            UILabel lbl_num = GameObjectUtil.GetChildByName(go, "Num").GetComponent<UILabel>();
            lbl_num.text = "X[00ff00]" + num;

            // Clicking a plan slot takes one soldier of that type out of the plan.
            RegisterButtonEvent(nameD, () =>
            {
                updateDefensePlan(info.Type, false);
            });
        }

        /// <summary>
        /// The shown count is the soldiers of that type not yet placed in the plan, so adding to
        /// the plan takes one away and removing puts one back.
        /// </summary>
        private void updateItemA(ItemsA nameA,bool? isAdd)
        {
            int id = (int)nameA;
         
            GameObject go = GetGameObject(nameA);
            // The soldier types come from the rally type of OuterCityCtrl's selected building.
            List<ArmyInfo> data = ArmyModel.Instance.GetArmyInfoByRallyType(OuterCityCtrl.Instance.CurSelectBuilding.Type);
            if (data.Count < id)
            {
                go.SetActive(false);
                return;
            }
            ArmyInfo info = data[id-1];
            // Hides the slot when the produced-soldier table is null or holds null for this type.
            if (ProduceSoldierCtrl._dicType2Soldiers == null || ProduceSoldierCtrl._dicType2Soldiers[info.Type] == null)
            {
                go.SetActive(false);
                return;
            }
            // Counts all produced soldiers of this type, before those already in the plan are
            // taken off.
            int num = ProduceSoldierCtrl._dicType2Soldiers[info.Type].Count;
          
            Dictionary<string, object> planned = (Dictionary<string, object>)DefenseData[1];
            object plannedNum;
            if (planned.TryGetValue(info.Type, out plannedNum))
            {
                // For example 4 soldiers with 1 in the plan show 3.
                num -= (int)plannedNum;
            }
            if (num <= 0)
            {
                go.SetActive(false);
                return;
            }
            go.SetActive(true);
            
            UISprite icon = GameObjectUtil.GetChildByName(go, "SoldierIcon").GetComponent<UISprite>();
            icon.spriteName = info.Icon;
            UILabel lbl_num = GameObjectUtil.GetChildByName(go, "Num").GetComponent<UILabel>();
            lbl_num.text = "X[00ff00]" + num;
            // Clicking a free slot puts one soldier of that type into the plan.
            RegisterButtonEvent(nameA, () =>
            {
                updateDefensePlan(info.Type, true);

            });

        }

        /// <summary>
        /// Changes only the local counts; the model's refresh event then redraws this view.
        /// </summary>
        private void updateDefensePlan(string soldierType, bool isAdd)
        {
            DefensePlanModel.Instance.updateDefenseLocal(soldierType,isAdd);
        }

        private void setItemUI()
        { 
        }
       
    }
}
