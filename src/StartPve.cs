/*
 * When clicked, builds a fixed PVE attack payload and logs it as JSON through Debug.LogWarning; it
 * starts no battle. FakeData fills a string-keyed dictionary with the fight type, a dungeon id and
 * a new GUID battle id. It adds four level-1 buildings with coordinates, five attacker groups of
 * 10 soldiers each and five single defenders placed at x 10 to 14 on row y 10. MiniJSON then
 * serializes the dictionary.
 */
using UnityEngine;

using System.Collections.Generic;
using MiniJSON;

/// <summary>
/// 开始PVE战斗
/// </summary>
public class StartPve : MonoBehaviour {

    /// <summary>
    /// Called through Unity's message system, such as NGUI's click notification.
    /// </summary>
    void OnClick(){
        UnityEngine.Debug.LogWarning(FakeData());
    }

    private string FakeData() {
        var attackData = new Dictionary<string, System.Object>();

        attackData["fight_type"] = (byte)0;
        attackData["fuben_id"] = 1;
        // A fresh GUID is made on each call, so two clicks log different battle ids.
        attackData["battle_id"] = System.Guid.NewGuid().ToString();
        //// 建筑物
        Dictionary<string, System.Object> b1, b2, b3, b4;
        List<Dictionary<string, System.Object>> list1;
        b1 = new Dictionary<string, System.Object>() {
            { "bldtype", "b1001" },
            { "bldlvl",  1 },
            { "bldcoor",new List<int>(){10,20 } }
        };

        b2 = new Dictionary<string, System.Object>() {
            { "bldtype", "b1002" },
            { "bldlvl", 1 },
            { "bldcoor", new List<int>(){20,25} }
        };

        b3 = new Dictionary<string, System.Object>() {
            { "bldtype", "b1003" },
            { "bldlvl", 1 },
            { "bldcoor", new List<int>(){34,41} }
        };

        b4 = new Dictionary<string, System.Object>() {
            { "bldtype", "b1004" },
            { "bldlvl",1 },
            { "bldcoor", new List<int>(){11,41} }
        };

        list1 = new List<Dictionary<string, System.Object>>() {
            b1, b2, b3, b4
        };

        attackData["buildings"] = list1;

        Dictionary<string, System.Object> s1, s2, s3, s4, s5;
        List<Dictionary<string, System.Object>> list2;
        // Attacker entries carry a soldier id and a group amount, not a position.
        s1 = new Dictionary<string,System.Object>() {
            {"id", "s001_01"},
            {"amount", 10}
        };
        s2 = new Dictionary<string,System.Object>() {
            {"id", "s002_01"},
            {"amount", 10}
        };
        s3 = new Dictionary<string,System.Object>() {
            {"id", "s003_01"},
            {"amount", 10}
        };
        s4 = new Dictionary<string,System.Object>() {
            {"id", "s004_01"},
            {"amount", 10}
        };
        s5 = new Dictionary<string,System.Object>() {
            {"id", "s005_01"},
            {"amount", 10}
        };
        list2 = new List<Dictionary<string, System.Object>>() {
            s1, s2 , s3, s4, s5,
        };
        attackData["attacker_soldier"] = list2;
        //// 守城兵
        List<Dictionary<string, System.Object>> list3;
        Dictionary<string, System.Object> c1, c2, c3, c4, c5;
        // Defender entries carry a position for each unit instead of an amount.
        c1 = new Dictionary<string, object>() {
            { "id", "s001_01"},
            {"x", 10},
            {"y", 10},
        };

        c2 = new Dictionary<string, object>() {
            { "id", "s002_01"},
            {"x", 11},
            {"y", 10},
        };

        c3 = new Dictionary<string, object>() {
            { "id", "s003_01"},
            {"x", 12},
            {"y", 10},
        };

        c4 = new Dictionary<string, object>() {
            { "id", "s004_01"},
            {"x", 13},
            {"y", 10},
        };

        c5 = new Dictionary<string, object>() {
            { "id", "s005_01"},
            {"x", 14},
            {"y", 10},
        };

        list3 = new List<Dictionary<string, object>>() {
            c1,c2,c3,c4,c5,
        };
        attackData["defender_soldier"] = list3;

        // MiniJSON serializes the nested dictionaries and lists into one JSON string.
        return Json.Serialize(attackData);
    }
}
