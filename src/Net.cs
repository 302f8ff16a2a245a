/*
 * A singleton component owns the TCP client and the HTTP coroutine sender. Each update, once the
 * starter flag is set, it sends a heartbeat while connected and idle for over 30 seconds, then
 * lets the client process traffic. A server net-error event can store a message that ErrorStr
 * returns once before falling back to the default text.
 */
using UnityEngine;
using Sword;
using NewbieGuide;
using System.Collections;
using System.Collections.Generic;

public class Net : Sword.SingletonComUpdate<Net>
{
    const string defaultErrorStr = "网络异常，请检查您的网络连接或账号是否在别处登录";
    float sendTime;
    INet net = new ClientControl();

    string _errorStr = string.Empty;

    public void InitTcp(string ip, int port)
    {
        UtilLog.LogSpecial("tcp connect ip " + ip + " port " + port);
        net.Connect(ip, port);
    }

    public bool TcpSend(byte[] tcpData)
    {
        net.Send(tcpData);
        // Only this updates sendTime, the idle clock that ComUpdate checks.
        sendTime = Time.time;
        return true;
    }

    public IEnumerator HttpSend(string url, System.Collections.Hashtable headers, WWWForm form, WWWCallback callback)
    {
        UtilLog.LogNormal("http send " + url);

        byte[] content;
        // A null form sends an empty body and null headers an empty table, so callers may pass
        // either.
        if (null == form)
        {
            content = new byte[0];
        }
        else
        {
            content = form.data;
        }

        if (null == headers)
        {
            headers = new System.Collections.Hashtable();
        }

        WWW www = new WWW(url, content, headers);
        yield return www;
        if (callback != null)
        {
            callback(www);
        }
    }

    public bool HaveConnected()
    {
        return net.IsConnect();
    }

    public static void Clear()
    {
        if (SingletonComUpdate<Net>.Instance == null)
        {
            return;
        }

        // Connection teardown runs before the newbie guide is cleared.
        SingletonComUpdate<Net>.Instance.doClear();

        if (NewbieGuideCtrl.Instance != null)
        { 
             NewbieGuideCtrl.Clear(); 
        }
    }

    private void doClear()
    {
        UtilLog.LogSpecial("Net doClear");
        net.Clear();
    }

    public override void ComUpdate()
    {
        base.ComUpdate();
        if (!GameStarterSetting.Instance.IsStarter)
        {
            return;
        }

        if (net.IsConnect())
        {
            float curTime = Time.time;
            // The heartbeat fires on every update while more than 30 seconds have passed since
            // TcpSend last ran.
            if (curTime - sendTime > 30)
            {
                TcpRpc.CallHeartBeat();
            }
        }

        net.Process();
    }

	public override void ComEnable()
	{
		base.ComEnable();
		NetDispatcher.Instance.AddListener(RpcDispatch.RPC_CLIENT_NET_ERROR_TYPE, OnNetErrorType, NotifyEntry.EntryPriority.NORMAL);
	}

    public string ErrorStr
    {
        get
        {
            string errorStr = string.Empty;
            errorStr = _errorStr;
            if (string.IsNullOrEmpty(errorStr)) {
                errorStr = defaultErrorStr;
            }
            // The value is read once: the stored message is cleared, so the next read gives the
            // default unless a new error arrives.
            _errorStr = string.Empty;
            return errorStr;
        }
    }

	private void OnNetErrorType(int key, object obj)
	{
		List<object> list = (List<object>)obj;
		Dictionary<string, object> resErrorInfo = (Dictionary<string, object>)list[0];
		int code = UtilDictionary.ToInt(resErrorInfo, "code");

		// Only code 6 sets a message; other codes leave the previous one in place.
		switch (code)
		{
			case 6:
				_errorStr = "你当前被敌方攻打请重新登录";
				break;
		}
	}
}
