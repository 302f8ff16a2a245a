/*
 * Keeps the fund data in static fields shared with the panel and its rows, and sends the fund
 * requests over TcpRpc. GetStarcraftFundData raises IsWaitingDataReturn.
 * OnStarcraftFundDataReturned parses the reply dictionary, counts Finished items into NewCount,
 * lowers the flag and refreshes the panel if one exists. Clear drops Data, so the next reply
 * creates a new object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// StarcraftFundDataStore.cs
/// 星际基金
/// </summary>
public class StarcraftFundDataStore : MonoBehaviour {
    public static bool IsWaitingDataReturn = false;
    public static int NewCount = 0;

    public static StarcraftFundData Data = null;

    public static void GetStarcraftFundData() {
        IsWaitingDataReturn = true;
        TcpRpc.Call((int)TCP_Packets.PlayerTechActivityInfoRequest, new List<object>());   // 1. 玩家infomation(2106)
    }

    public static void OnStarcraftFundDataReturned(object json) {
        Dictionary<string, object> dict = (Dictionary<string, object>)json;

        // The same Data object is reused across replies, so Desc keeps its earlier value when a
        // reply has no desc key.
        if (Data == null) {
            Data = new StarcraftFundData();
        }

        if (dict.ContainsKey("desc")) {  // 如果服务端有自定义描述，则处理
            Data.Desc = dict["desc"].ToString();
        }

        // The buy, vip and status keys are read without a check; status maps item id strings to
        // lists holding at least three values.
        Data.State = (StarcraftFundState)Convert.ToInt32(dict["buy"]);
        Data.Limitation = string.Format("需达到VIP等级{0}才能购买", dict["vip"]);

        Dictionary<string, object> status = (Dictionary<string, object>)dict["status"]; ;

        // A new list is built on each reply; existing rows receive the new item objects only
        // through the panel's ApplyData.
        Data.Items = new List<StarcraftFundItemData>();

        int finished = 0;

        foreach (KeyValuePair<string, object> pair in status) {
            List<object> item = (List<object>)pair.Value;

            // Until the fund is Buyed, every item gets state 0 whatever the server sent; e.g. "3":
            // [2, 500, 10] gives Id 3, Fund 500, Level 10, and state 2 only when State is Buyed.
            StarcraftFundItemData starcraftFundItemData = new StarcraftFundItemData() {
                Id = Convert.ToInt32(pair.Key),
                State = (StarcraftFundItemState)Convert.ToInt32(Data.State != StarcraftFundState.Buyed ? 0 : item[0]),     // 未购买前状态处理, Key为Id号
                Fund = Convert.ToInt32(item[1]),
                Level = Convert.ToInt32(item[2]),
            };

            Data.Items.Add(starcraftFundItemData);

            if (starcraftFundItemData.State == StarcraftFundItemState.Finished) {
                finished++;
            }
        }

        // NewCount is the number of Finished items in this reply; OnStarcraftFundCountReturned can
        // later overwrite it with a count from the server.
        NewCount = finished;

        // Lowered before ApplyData, so the panel renders the data instead of showing the loading
        // hint again.
        IsWaitingDataReturn = false;

        if (StarcraftFundCtrl.Instance) {
            StarcraftFundCtrl.Instance.ApplyData();
        }
    }

    // 根据finished的数量判断新提示
    public static void OnStarcraftFundCountReturned(object json) {
        NewCount = Convert.ToInt32(json);
    }

    // 购买星际基金
    public static void PurchaseFund() {
        TcpRpc.Call((int)TCP_Packets.PlayerTechActivityBuyRequest, new List<object>());
    }

    /// <summary>
    /// 领取星际基金
    /// </summary>
    /// <param name="id"></param>
    public static void PickFund(int id) {
        // The item id is the only argument; rows call this only after passing their own state
        // checks.
        TcpRpc.Call((int)TCP_Packets.PlayerTechActivityPickTechRequest, new List<object>() { id });
    }

    public static void Clear() {
        if (Data == null) {
            return;
        }

        if (Data.Items != null) {
            Data.Items.Clear();
        }

        Data = null;
    }
}
