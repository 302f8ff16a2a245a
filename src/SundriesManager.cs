/*
 * Tracks the removable piles placed in the city and exchanges their removal state with the server.
 * The static list sundries holds every created pile. OnClientGetSundriesInfo builds a SundryInfo
 * per server entry and clones a prefab for it, GetStartOrStopRemove replaces one pile's info, and
 * GetSureRemoveDone clears a pile. Init attaches a manager instance to a lazily created root,
 * whose coroutine refreshes the progress bar of each pile under removal once a second while
 * isRefreshable stays true. The three senders pass a pile id to the server through TcpRpc.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SundriesManager : MonoBehaviour
{
    public const string PATH_SUNDRIES = "Building/";
    public static List<Sundries> sundries = new List<Sundries>();
    public static bool isRefreshable = true;
    private static Transform sundriesRoot = null;
    /// <summary>
    /// Created on first access under 3dUiRoot/3dUiPanel; Clear resets the field, so the next access
    /// builds a new root.
    /// </summary>
    public static Transform SundriesRoot {
        get {
            if (sundriesRoot == null) {
                sundriesRoot = new GameObject("SundriesRoot").transform;
                sundriesRoot.transform.parent = UIManager.Find("3dUiRoot/3dUiPanel").transform;
            }
            return sundriesRoot;
        }
    }

    public static void Init() {
        SundriesRoot.gameObject.AddComponent<SundriesManager>();
    }

    public static void Clear() {
        for (int i = sundries.Count - 1; i >= 0; i--) {
            sundries[i].CompletelyClear();
        }
        // Destroying the root also destroys the manager component Init added to it, which stops
        // its refresh coroutine.
        Destroy(SundriesRoot.gameObject);
        sundriesRoot = null;
    }

    public static void Hide() { }

    /// <summary>
    /// A pile counts as removing when its state is above zero, the same test that shows its
    /// countdown.
    /// </summary>
    public static List<Sundries> GetRemovingSundries() {
        List<Sundries> removings = new List<Sundries>();

        for (int i = 0; i < sundries.Count; i++) {
            if (sundries[i].MyInfo.state > 0) {
                removings.Add(sundries[i]);
            }
        }
        return removings;
    }

    public static int GetRemovingSundriesCount() {
        List<Sundries> removings = new List<Sundries>();

        for (int i = 0; i < sundries.Count; i++) {
            if (sundries[i].MyInfo.state > 0) {
                removings.Add(sundries[i]);
            }
        }
        return removings.Count;
    }

    /// <summary>
    /// Puts one pile (Building/Sundries) where the info says, its countdown shown while removal runs.
    /// </summary>
    public static void CreateOneSundries(SundryInfo info) {
        GameObject go = AssetManager.Clone(AssetManager.GetAsset(PATH_SUNDRIES + "Sundries.prefab", true));
        go.name = info.sid;
        Sundries sund = go.GetComponent<Sundries>();
        sund.MyInfo = info;
        sund.CountDown.gameObject.SetActive(info.state > 0);
        sundries.Add(sund);
    }

    /// <summary>
    /// GetSundiresById returns null for an unknown id, so this throws NullReferenceException when
    /// no pile has that id.
    /// </summary>
    public static void CompletelyClearOne(string id) {
        GetSundiresById(id).CompletelyClear();
    }

    /// <summary>
    /// Runs when Init adds the component, starting the refresh loop.
    /// </summary>
    void Awake() {
        StartCoroutine(RefreshProcessBar());
    }

    /// <summary>
    /// Linear search by sid; the first match wins, null if none.
    /// </summary>
    private static Sundries GetSundiresById(string id) {
        for (int i = 0; i < sundries.Count; i++) {
            if (sundries[i].MyInfo.sid.Equals(id)) {
                return sundries[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Piles with state 0 are skipped. isRefreshable is checked only before each pass, so setting
    /// it false ends the loop after the current one-second wait.
    /// </summary>
    IEnumerator RefreshProcessBar() {
        while (isRefreshable) {
            for (int i = 0; i < sundries.Count; i++) {
                if (sundries[i].MyInfo.state == 0) continue;
                sundries[i].RefreshProcessBar();
            }
            yield return new WaitForSeconds(1f);
        }
    }

    // callbacks and rpcs
    public static void OnClientGetSundriesInfo(object args) {
        UtilLog.LogDebug("sundries init");
        // args[0] must map each pile id to a dictionary with type, status, cost_time,
        // cost_resource and coordinate; a missing key throws KeyNotFoundException.
        List<object> get = args as List<object>;
        Dictionary<string, object> total = get[0] as Dictionary<string, object>;

        foreach (var item in total) {

            SundryInfo sund = new SundryInfo();
            sund.sid = item.Key;
            var value = item.Value as Dictionary<string, object>;

            sund.type = Convert.ToString(value["type"]);
            sund.state = Convert.ToInt32(value["status"]);
            sund.maxTime = Convert.ToInt32(value["cost_time"]);
            sund.cost_Res = new Dictionary<string, int>();
            Dictionary<string, object> costs = value["cost_resource"] as Dictionary<string, object>;

            foreach (var cost in costs) {
                sund.cost_Res.Add(cost.Key, Convert.ToInt32(cost.Value));
            }
            List<object> coord = value["coordinate"] as List<object>;
            float x = Convert.ToSingle(coord[0]);
            float z = Convert.ToSingle(coord[1]);
            // The server's two coordinates become x and z; the height is fixed at 0.2.
            sund.position = new Vector3(x, 0.2f, z);

            CreateOneSundries(sund);
        }
    }

    public static void GetStartOrStopRemove(object args) {
        List<object> get = args as List<object>;
        string sid = get[0] as string;
        Dictionary<string, object> value = get[1] as Dictionary<string, object>;

        // Builds a fresh record the same way as the initial load and swaps it into the existing
        // pile, so the pile must already exist or the lookup returns null and this throws.
        SundryInfo sund = new SundryInfo();

        sund.sid = sid;
        sund.type = Convert.ToString(value["type"]);
        sund.state = Convert.ToInt32(value["status"]);
        sund.maxTime = Convert.ToInt32(value["cost_time"]);
        sund.cost_Res = new Dictionary<string, int>();
        Dictionary<string, object> costs = value["cost_resource"] as Dictionary<string, object>;

        foreach (var cost in costs) {
            sund.cost_Res.Add(cost.Key, Convert.ToInt32(cost.Value));
        }
        List<object> coord = value["coordinate"] as List<object>;
        float x = Convert.ToSingle(coord[0]);
        float z = Convert.ToSingle(coord[1]);
        sund.position = new Vector3(x, 0.2f, z);

        // update info
        GetSundiresById(sid).MyInfo = sund;
        // The countdown follows the new state, and the menu button is then switched to match it.
        GetSundiresById(sid).CountDown.gameObject.SetActive(sund.state > 0);
        UtilLog.LogDebug("do sundries = " + sund.sid);

        // 按钮切换
        SundriesUI.RefreshBtnState();
    }

    public static void GetSureRemoveDone(object args) {
        List<object> get = args as List<object>;
        string sid = get[0] as string;

        CompletelyClearOne(sid);
    }

    public static void SendRemove(Sundries go) {
        List<object> getParams = new List<object>();
        getParams.Add(go.MyInfo.sid);
        // Each sender passes only the pile's sid and differs solely in the RPC number.
        TcpRpc.Call(1072, getParams);
    }

    public static void SendCancelRemove(Sundries go) {
        List<object> getParams = new List<object>();
        getParams.Add(go.MyInfo.sid);
        TcpRpc.Call(1073, getParams);
    }

    public static void RemoveDone(Sundries go) {
        List<object> getParams = new List<object>();
        getParams.Add(go.MyInfo.sid);
        TcpRpc.Call(1074, getParams);
    }
}
