/*
 * Builds the defense side of a newbie defense fight from a dictionary: soldiers with positions and
 * optional AI state, optional buffs, buildings, resources, level and name. It overrides
 * InitDefense, which NewbieFight fills from its tutorial table instead. Its NewOrder turns on
 * automatic AI and gives no order.
 */
using System.Collections.Generic;
using UnityEngine;
using Sword;

/// <summary>
/// 新手战斗防守逻辑
/// 和EvpFightLogic的初始化防守信息函数不一样
/// </summary>
public class NewbieEvpLogic : NewbieFight 
{
    public NewbieEvpLogic()
    {

    }

    /// <summary>
    /// 初始化防守数据
    /// </summary>
    /// <param name="dataObj"></param>
    public override void InitDefense(object dataObj)
    {
        var dict = (Dictionary<string, object>)dataObj;

        List<object> soldierList;
        soldierList = (List<object>)dict["soldierList"];

        object buffData = null;
        // TryGetValue leaves buffData null when the key is absent, so no buff is applied.
        dict.TryGetValue("buff", out buffData);

        if (buffData != null)
        {
            BuffManager.Instance().HandleDefenseSideBuff(buffData);
        }

        //soldier
        foreach (object soldierObj in soldierList)
        {

            Dictionary<string, object> soldierMap = (Dictionary<string, object>)soldierObj;

            string id = (string)soldierMap["id"];
            string type = (string)soldierMap["type"];
            int hp = (int)((long)soldierMap["hp"]);
            int level = (int)((long)soldierMap["level"]);
            List<object> posList = (List<object>)soldierMap["pos"];

            // default use default ai state.
            int stateVal = GetDefaultAIState();

            // An explicit state in the entry overrides the default AI state.
            if (soldierMap.ContainsKey("state"))
            {
                stateVal = (int)((long)soldierMap["state"]);
                UtilLog.LogNormal("Contains state key:" + stateVal);
            }

            int posSer_X = (int)((long)posList[0]);
            int posSer_Y = (int)((long)posList[1]);

            // Soldier positions come in tenths: pos [125, 340] places the soldier at (12.5, 34.0).
            // Building positions below are passed unscaled as an Int2.
            AddDefenseSoldier(id, type, level, hp, new Vector2((posSer_X) / 10f, (posSer_Y) / 10f), stateVal);
        }

        //building
        List<object> buildingList;
        buildingList = (List<object>)dict["buildingList"];

        foreach (object buildingObj in buildingList)
        {

            Dictionary<string, object> buildingMap = (Dictionary<string, object>)buildingObj;

            string id = (string)buildingMap["id"];
            string type = (string)buildingMap["type"];
            int level = (int)((long)buildingMap["level"]);
            List<object> posList = (List<object>)buildingMap["pos"];
            int posSer_X = (int)((long)posList[0]);
            int posSer_Y = (int)((long)posList[1]);

            Int2 pos = new Int2(posSer_X, posSer_Y);
            AddDefenseBuilding(id, type, level, pos);
        }
        // Cash and mine set the initial and current values together and seed the rob managers with
        // them.
        initDefCash = defCash = (int)((long)dict["cash"]);

        cashRobManager.InitResource(defCash);
        maxDefCash = (int)((long)dict["maxCash"]);
        initDefMine = defMine = (int)((long)dict["mine"]);
        mineRobManager.InitResource(defMine);
        maxDefMine = (int)((long)dict["maxMine"]);

        if (((Dictionary<string, object>)dict).ContainsKey("level"))
        {
            defenseLevel = (int)((long)dict["level"]);
        }
        defName = (string)dict["name"];
    }
    /// <summary>
    /// Gives the soldier no order and switches the controller to automatic AI each time it is
    /// asked.
    /// </summary>
    public override  Order NewOrder(Soldier soldier)
    {
        FightCtrl.instance.isAutoAI = true;
        return null;
    }
}
