/*
 * Static handlers for socket and network failures. Apart from the empty unknown-error hook, each
 * one tears down the connection with Net.Clear before showing a message through Login.
 */
using System.Net.Sockets;
using UnityEngine;
using Sword;

public class NetError
{
    public static void OnUnkonwonError()
    {

    }

    public static void OnConnectError()
    {
        Net.Clear();
        Login.OnSocketErrorMsg("网络内部错误");
    }

    public static void OnReadError(int errorNumber)
    {
        Net.Clear();
        Login.OnSocketErrorMsg("数据接收错误");
    }

    public static void OnReadZero()
    {
        UtilLog.LogSpecial("socket error");
        Net.Clear();
        // A blocked login gets its own error screen. Otherwise the message comes from
        // Net.ErrorStr, which consumes any error text the server sent earlier.
        if (LoginModel.Instance.state == LoginState.IsBlock)
        {
            Login.ShowBlockError();
        }
        else
        {
            Login.OnSocketErrorMsg(Net.Instance.ErrorStr);
        }
    }

    public static void OnBadWriteBuffer()
    {
        Net.Clear();
        Login.OnSocketErrorMsg("发送数据为空");
    }

    public static void OnSocketReadException(SocketException e)
    {
        Net.Clear();
        Login.OnSocketErrorMsg("接收数据失败");
    }

    public static void OnSocketWriteException(SocketException e)
    {
        Net.Clear();
        Login.OnSocketErrorMsg("发送数据失败");
    }

    public static void OnConnectException()
    {
        Net.Clear();
        Login.OnSocketErrorMsg("暂时无法连接服务器");
    }

    public static void OnNetError(string msg)
    {
        Net.Clear();
        Login.OnSocketErrorMsg(msg);
    }
}
