/*
 * Drives the client's network path without a game server: each test resets the engine loop,
 * registers NetDispatcher listeners, feeds one server frame in, then checks UserData, the listener
 * payloads and, in the first test, the bytes the client writes back. Listeners, UserData and the
 * starter flag are shared engine state, so each test removes or restores what it set in a finally
 * block.
 */
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using Sword;
using UnityEngine;
using Xunit;

// The game's TCP link: Net (a MainLoop update) owns a ClientControl whose receive thread queues each
// server frame (4-byte little-endian length, zlib, JSON [id, data]); Net.ComUpdate hands it to
// TcpRpc.OnRpcClient, which calls the RpcDispatch table and the NetDispatcher listeners. Requests go
// out through TcpRpc in the same framing. A loopback listener plays the server.
[Collection("Engine")]
public class NetTests
{
    /// <summary>
    /// Pumps engine frames every 5 ms until the condition holds or 10 seconds pass, then asserts
    /// it, so a stalled link fails the test instead of hanging it.
    /// </summary>
    static void RunFramesUntil(Func<bool> done)
    {
        DateTime limit = DateTime.UtcNow.AddSeconds(10);
        while (!done() && DateTime.UtcNow < limit)
        {
            EngineLoop.RunFrame();
            System.Threading.Thread.Sleep(5);
        }
        Assert.True(done());
    }

    /// <summary>
    /// Blocks until exactly count bytes have arrived; the peer's 10-second ReceiveTimeout bounds
    /// the wait.
    /// </summary>
    static byte[] ReadExactly(Stream s, int count)
    {
        byte[] buffer = new byte[count];
        s.ReadExactly(buffer, 0, count);
        return buffer;
    }

    /// <summary>
    /// Builds a frame body: UTF-8 JSON under zlib framing. leaveOpen keeps the MemoryStream usable
    /// after the ZLibStream is disposed, and that disposal writes the compressed tail before
    /// ToArray reads it.
    /// </summary>
    static byte[] Zlib(string json)
    {
        MemoryStream body = new MemoryStream();
        using (ZLibStream z = new ZLibStream(body, CompressionLevel.Optimal, true))
            z.Write(Encoding.UTF8.GetBytes(json));
        return body.ToArray();
    }

    [Fact]
    public void AServerFrameReachesItsHandlerAndListenersAndARequestReachesTheServerFramed()
    {
        EngineLoop.Reset();
        // Port 0 lets the OS pick a free port, which is read back from LocalEndpoint for InitTcp.
        TcpListener server = new TcpListener(IPAddress.Loopback, 0);
        server.Start();
        object heard = null;
        NotifyHandler listener = (id, data) => heard = data;
        NetDispatcher.Instance.AddListener(RpcDispatch.RPC_CLIENT_BASE_DATA_CHANGE, listener);
        GameStarterSetting.Instance.IsStarter = true;
        try
        {
            Net net = new GameObject("Net").AddComponent<Net>();
            EngineLoop.RunFrame();
            net.InitTcp(IPAddress.Loopback.ToString(), ((IPEndPoint)server.LocalEndpoint).Port);
            using TcpClient peer = server.AcceptTcpClient();
            peer.ReceiveTimeout = 10000;
            peer.NoDelay = true;
            NetworkStream stream = peer.GetStream();
            RunFramesUntil(() => net.HaveConnected());

            byte[] body = Zlib("[2007,{\"cash\":1234,\"gold\":56}]");
            byte[] header = new byte[4];
            BinaryPrimitives.WriteInt32LittleEndian(header, body.Length);
            stream.Write(header, 0, 2); // the length arrives in two reads, and so does the body
            stream.Flush();
            // The pauses make it likely each piece lands as a separate read, so the client must
            // carry a partial length and a partial body across reads.
            System.Threading.Thread.Sleep(50);
            stream.Write(header, 2, 2);
            stream.Write(body, 0, 5);
            stream.Flush();
            System.Threading.Thread.Sleep(50);
            stream.Write(body, 5, body.Length - 5);
            RunFramesUntil(() => heard != null);

            // Id 2007 reaches UserData through RpcDispatch, with cash landing in Mineral; the
            // listener gets the parsed dictionary, where JSON integers are longs, hence 1234L.
            Assert.Equal(1234, UserData.Instance.Mineral);
            Assert.Equal(56, UserData.Instance.Gold);
            Assert.Equal(1234L, ((Dictionary<string, object>)heard)["cash"]);

            // The request comes back as a 4-byte little-endian length followed by that many zlib
            // bytes whose JSON is [10, args], with the four arguments in order and the negative
            // one kept.
            TcpRpc.ExploreUniverse(-3, 4, 5, 6);
            int length = BinaryPrimitives.ReadInt32LittleEndian(ReadExactly(stream, 4));
            using ZLibStream unzip = new ZLibStream(new MemoryStream(ReadExactly(stream, length)), CompressionMode.Decompress);
            Assert.Equal("[10,[-3,4,5,6]]", JsonDocument.Parse(unzip).RootElement.GetRawText());
        }
        finally
        {
            // Runs even when an assert fails, so later tests in the Engine collection start with
            // no open link, listener or starter flag.
            Net.Clear();
            GameStarterSetting.Instance.IsStarter = false;
            NetDispatcher.Instance.RemoveListener(RpcDispatch.RPC_CLIENT_BASE_DATA_CHANGE, listener);
            server.Stop();
        }
    }

    // Most Sword requests go out through TcpRpc.CallWebProxy; their replies come back wrapped as
    // [2, [innerId, data, serverTime]] and must reach the handlers of the inner id only.
    [Fact]
    public void AWebProxyReplyIsDispatchedUnderItsInnerIdAndSetsTheServerTime()
    {
        EngineLoop.Reset();
        object inner = null;
        int outer = 0;
        NotifyHandler innerListener = (id, data) => inner = data;
        NotifyHandler outerListener = (id, data) => outer++;
        NetDispatcher.Instance.AddListener(RpcDispatch.RPC_CLIENT_BASE_DATA_CHANGE, innerListener);
        NetDispatcher.Instance.AddListener(TcpRpc.RPC_TYPE_WEB_PROXY, outerListener);
        try
        {
            // Fed straight to OnRpcClient with no socket: outer id 2 wraps inner id 2007, its data
            // and a server time in seconds.
            TcpRpc.OnRpcClient(Zlib("[2,[2007,{\"gold\":77},1700000000]]"));

            Assert.Equal(77, UserData.Instance.Gold);
            Assert.Equal(77L, ((Dictionary<string, object>)inner)["gold"]);
            // A zero count shows the wrapper's own listener never fired, so only the inner id was
            // dispatched.
            Assert.Equal(0, outer);
            // The range allows the server time to have advanced by up to one second since the
            // reply was taken.
            Assert.InRange(TimeManager.GetServerTime(), 1700000000, 1700000001);
        }
        finally
        {
            NetDispatcher.Instance.RemoveListener(RpcDispatch.RPC_CLIENT_BASE_DATA_CHANGE, innerListener);
            NetDispatcher.Instance.RemoveListener(TcpRpc.RPC_TYPE_WEB_PROXY, outerListener);
        }
    }
}
