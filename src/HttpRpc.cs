/*
 * Static helpers run HTTP requests as coroutines on the Net singleton and unpack the WWW result as
 * JSON, plain text or zlib-compressed text, returning null on a transport error. ClientInvoke
 * posts an RPC id and its JSON data with the login token to clientInvokeURL. OnClientInvoke
 * receives the compressed reply, updates server time and dispatches each returned RPC in order.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HttpRpc : MonoBehaviour {
    public static string clientInvokeURL = string.Empty;
    /// <summary>
    /// Same as HttpRequest except it writes the URL to the debug log and returns silently when Net
    /// is missing.
    /// </summary>
    public static void HttpRequestWithoutLog(string url, System.Collections.Hashtable headers, WWWForm form, WWWCallback callback)
    {
        Debug.Log("HttpRequestWithoutLog " + url);
        Net net = Sword.SingletonComUpdate<Net>.Instance as Net;
        if (null == net)
            return;

        net.StartCoroutine(net.HttpSend(url, headers, form, callback));
    }

    public static void HttpRequest(string url, System.Collections.Hashtable headers, WWWForm form, WWWCallback callback)
    {
        Net net = Sword.SingletonComUpdate<Net>.Instance as Net;
        if (null == net)
        {
            UtilLog.LogError("net not inited when http request:" + url);
            return;
        }

        net.StartCoroutine(net.HttpSend(url, headers, form, callback));
    }

    public static object GetJsonResult(WWW www)
    {
        if (www.error != null)
        {
            UtilLog.LogError("get json result error:" + www.error);
            return null;
        }

        try
        {
            object data = MiniJSON.Json.Deserialize(www.text);
            return data;
        }
        catch (System.Exception ex)
        {
            UtilLog.LogError("parse http json error:" + www.error + ", " + ex);
        }

        return null;
    }

    public static string GetStringResult(WWW www)
    {
        if (www.error != null)
        {
            UtilLog.LogError("get string result error:" + www.error);
            return null;
        }
        return www.text;
    }

    public static string GetCompressedStringResult(WWW www)
    {
        if (www.error != null)
        {
            UtilLog.LogError("get compressed string result error:" + www.error);
            return null;
        }

        // An empty body is treated like a failure and yields null without trying to decompress.
        if (www.bytes == null || www.bytes.Length <= 0)
        {
            return null;
        }

        try
        {
            byte[] data = UtilCompress.zlibDecompress(www.bytes);

            string checkJson = UtilString.BytesToString(data);
            return checkJson;
        }
        catch (System.Exception ex)
        {
            UtilLog.LogError("decompress error:" + ex);
        }

        return null;
    }
    public static void ClientInvoke(int rpcId, object rpcData)
    {
        // The params field carries the JSON array [rpcId, rpcData].
        List<object> jsonData = new List<object>();
        jsonData.Add(rpcId);
        jsonData.Add(rpcData);

        string args = MiniJSON.Json.Serialize(jsonData);

        WWWForm form = new WWWForm();
        form.AddField("tokenKey", Sword.LoginModel.tokenKey);
        form.AddField("params", args);
        HttpRpc.HttpRequest(HttpRpc.clientInvokeURL, null, form, OnClientInvoke);
        UtilLog.LogNormal("Http Client Invoke:" + args);
    }

    public static void OnClientInvoke(WWW www)
    {
        string response = GetCompressedStringResult(www);
        if (string.IsNullOrEmpty(response))
        {
            return;
        }

        // The reply is a JSON list of entries shaped [result, rpcId, data, serverTime]. An entry
        // of another shape throws InvalidCastException and stops the remaining entries.
        List<object> realResponse = (List<object>)(MiniJSON.Json.Deserialize(response));
        foreach (object response1 in realResponse)
        {
            List<object> res = (List<object>)response1;

            List<object> invokeResult = (List<object>)res[0];

            // Numbers come back boxed as long, so they are unboxed as long before narrowing.
            // Unboxing straight to int would throw.
            int rpcId = (int)((long)res[1]);
            object jsonData = res[2];
            int serverTime = (int)((long)res[3]);
            // Server time is set before dispatch, so each handler sees the time sent in its own
            // entry.
            TimeManager.SetServerTime(serverTime);
            RpcDispatch.Dispatch(rpcId, jsonData);
        }
    }
}
