/*
 * Runs a TCP client whose connect and receive steps finish on socket callback threads, while the
 * owner's repeated calls to Process do the sending and dispatching. Connect posts an asynchronous
 * connect. OnConnectCallback queues a NetConnected packet and starts a receive chain. In that
 * chain, OnReceiveCallback appends each chunk to tcpBuff, lets processBytes cut it into
 * length-prefixed frames, then posts the next receive. Each frame body becomes a Packet in the
 * PacketManager singleton, which also holds outgoing buffers queued by Send. transportState,
 * tcpBuff and pkgBodyLength carry the parse position from one callback to the next.
 */
using System;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;

namespace Sword
{
    public class BaseNet : INet
    {
        /// <summary>
        /// States of the framing parser: waiting for a 4-byte length head, waiting for that many
        /// body bytes, or stopped. The closed state also ends the receive chain.
        /// </summary>
        private enum TransportState
        {
            readHead = 0,
            readBody = 1,
            closed = 2
        }

        private const int HeadLength = 4;
        /// <summary>
        /// Upper bound on a head value, 10 MiB; a larger or negative length ends parsing in
        /// ReadHead.
        /// </summary>
        private const int MaxBodyLength = 10 * 1024 * 1024;
        private Socket clientSocket;
        private StateObject stateObject;
        private static ManualResetEvent sendDone = new ManualResetEvent(false);

        // 连接状态
        private TransportState transportState;
        // tcp缓存
        private byte[] tcpBuff;
        // 当前包长
        private int pkgBodyLength;
        // 当前连接状态
        private bool isConnect = false;

        public bool IsConnect()
        {
            // True only after OnConnectCallback has finished its success path and until Clear, and
            // only while the socket's own Connected flag still holds.
            if (clientSocket != null && clientSocket.Connected && isConnect)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns true as soon as the attempt is posted; the outcome arrives later as a
        /// NetConnected or NetError packet. Any earlier socket is closed first and leftover bytes
        /// are dropped, so frames of the old link cannot mix into the new one.
        /// </summary>
        public bool Connect(string ip, int port)
        {
            if (clientSocket != null)
            {
                Quit();
            }
            tcpBuff = null;

            clientSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            clientSocket.BeginConnect(ip, port, new AsyncCallback(OnConnectCallback), clientSocket);
            return true;
        }

        public void Send(byte[] buffer)
        {
            // Until the connect callback completes, buffers are logged and dropped rather than
            // queued.
            if (!IsConnect())
            {
                UtilLog.LogNet("网络还没有连接");
                return;
            }
            PacketManager.Instance.AddSendPacket(buffer);
        }

        /// <summary>
        /// Each call sends at most one queued buffer, synchronously on the caller's thread, then
        /// lets PacketManager dispatch at most one received packet.
        /// </summary>
        public void Process()
        {
            if (!IsConnect())
            {
                return;
            }
            var buffer = PacketManager.Instance.GetSendPacket();
            if (buffer != null)
            {
                lock(this)
                {
                    try
                    {
                        var readCount = clientSocket.Send(buffer);
                        UtilLog.LogNet("send sucess " + readCount);
                    }
                    catch(Exception ex)
                    {
                        // A failed send becomes a NetError packet, so it reaches the same handling
                        // as a lost connection; the buffer is not requeued.
                        UtilLog.LogError("ex " + ex);
                        var packet = new Packet(PacketType.NetError);
                        PacketManager.Instance.AddPacket(packet);
                    }
                }
            }

            PacketManager.Instance.Process();
        }

        public void Recevie()
        {
            // Each receive gets a fresh 8 KB StateObject buffer, so the next receive does not
            // write into the chunk OnReceiveCallback is still handling.
            stateObject = new StateObject();
            clientSocket.BeginReceive(stateObject.buffer, 0, StateObject.BufferSize, 0, new AsyncCallback(OnReceiveCallback), stateObject);
        }

        private void Quit()
        {
            // Marking the state closed makes OnReceiveCallback stop posting receives and makes
            // processBytes stop parsing.
            transportState = TransportState.closed;

            try
            {
                if (clientSocket != null)
                {
                    if (clientSocket.Connected)
                    {
                        clientSocket.Shutdown(SocketShutdown.Both);
                    }
                    clientSocket.Close();
                    clientSocket = null;
                }
            }
            catch(Exception ex)
            {
                UtilLog.LogError("ex " + ex);
            }
            finally
            {
                //重置回调
                clientSocket = null;
            }
        }

        public void Clear()
        {
            // Cleared before Quit so IsConnect reports false from here on.
            isConnect = false;
            UtilLog.LogNet("网络断开");
            Quit();
            tcpBuff = null;
        }

        private void OnSendCallback(IAsyncResult ar)
        {
            int readCount = clientSocket.EndSend(ar);
            UtilLog.LogNet("send sucess " + readCount);
        }

        private void OnConnectCallback(IAsyncResult ar)
        {
            try
            {
                Socket s = (Socket)ar.AsyncState;
                // The parser restarts at a head for every new connection. This is set before
                // EndConnect, which throws if the connect failed.
                transportState = TransportState.readHead;
                UtilLog.LogNet("socket " + s.Connected);
                s.EndConnect(ar);

                // NetConnected is queued before the first receive is posted, so it is dispatched
                // ahead of any frame from this link.
                var packet = new Packet(PacketType.NetConnected);
                PacketManager.Instance.AddPacket(packet);
                Recevie();
                UtilLog.LogNet("tcp 连接成功");
                isConnect = true;
            }
            catch(Exception ex)
            {
                var packet = new Packet(PacketType.NetError);
                PacketManager.Instance.AddPacket(packet);
                UtilLog.LogNet("tcp 连接失败");
            }
            finally
            {
            }
        }

        private void writeBytes(byte[] source, int start, int length, byte[] target)
        {
            writeBytes(source, start, length, 0, target);
        }

        /// <summary>
        /// Copies length bytes one by one from source[start] to target[offset]. Callers size target
        /// so every index is in range; otherwise the array access throws.
        /// </summary>
        private void writeBytes(byte[] source, int start, int length, int offset, byte[] target)
        {
            for (int i = 0; i < length; ++i)
            {
                target[offset + i] = source[start + i];
            }
        }

        // ==================================================
        private void OnReceiveCallback(IAsyncResult ar)
        {
            try
            {
                StateObject state = (StateObject)ar.AsyncState;
                Socket socket = clientSocket;
                int readCount = socket.EndReceive(ar);
                UtilLog.LogNormal("OnReceiveCallback " + readCount);
                if (readCount > 0)
                {
                    var buff = state.buffer;
                    // Unparsed bytes from earlier chunks stay in front. Example: 3 leftover bytes
                    // plus 10 new ones give a 13-byte tcpBuff.
                    if (tcpBuff != null)
                    {
                        var length = tcpBuff.Length;
                        var nBuff = new byte[length + readCount];
                        writeBytes(tcpBuff, 0, length, nBuff);
                        writeBytes(buff, 0, readCount, length, nBuff);
                        tcpBuff = nBuff;
                    }
                    else
                    {
                        var nBuff = new byte[readCount];
                        writeBytes(buff, 0, readCount, 0, nBuff);
                        tcpBuff = nBuff;
                    }
                    // Each processBytes call consumes one head or one body, so a chunk holding
                    // several frames is split completely before the next receive.
                    while (true)
                    {
                        if (!processBytes())
                        {
                            break;
                        }
                    }

                    // After a bad head length the state is closed, and the receive chain ends
                    // here.
                    if (transportState != TransportState.closed)
                    {
                        Recevie();
                    }
                }
                else
                {
                    // recv error
                    var packet = new Packet(PacketType.NetError);
                    // A zero-byte read means the peer closed the stream; no further receive is
                    // posted.
                    PacketManager.Instance.AddPacket(packet);
                    UtilLog.LogError("====================== recevie zero =========================");
                }
            }
            catch (SocketException ex)
            {
                var packet = new Packet(PacketType.NetError);
                PacketManager.Instance.AddPacket(packet);
                UtilLog.LogError("ex " + ex.ToString());
            }
            catch (Exception ex)
            {
                // Errors other than SocketException are only logged. No packet is queued and no
                // new receive is posted, so reading stops.
                UtilLog.LogError("ex " + ex.ToString());
            }
            finally
            {
            }
        }

        // 解析包
        internal bool processBytes()
        {
            bool hasMoreData = false;
            // Returns true when a head or body was consumed, which tells OnReceiveCallback to try
            // again. Returns false when more bytes are needed or parsing has stopped.
            switch (transportState)
            {
                case TransportState.readHead:
                    hasMoreData = ReadHead();
                    break;
                case TransportState.readBody:
                    hasMoreData = ReadBody();
                    break;
                default:
                    // error
                    UtilLog.LogError("error " + transportState);
                    break;
            }
            return hasMoreData;
        }

        // 读包头
        private bool ReadHead()
        {
            if (tcpBuff != null && tcpBuff.Length >= HeadLength)
            {
                // 解析
                byte[] temp = new byte[HeadLength];
                writeBytes(tcpBuff, 0, HeadLength, temp);

                // The first four bytes, decoded by UtilString.BytesToInt, give the body length.
                pkgBodyLength = UtilString.BytesToInt(temp);

                if (pkgBodyLength < 0 || pkgBodyLength > MaxBodyLength)
                {
                    UtilLog.LogError(string.Format("packet size {0} out of range", pkgBodyLength));
                    // For an out-of-range length, buffered bytes are discarded, parsing stops for
                    // good on this connection, and a NetError packet reports it.
                    transportState = TransportState.closed;
                    tcpBuff = null;
                    var packet = new Packet(PacketType.NetError);
                    PacketManager.Instance.AddPacket(packet);
                    return false;
                }

                // 等待读body
                transportState = TransportState.readBody;

                // Example: a 10-byte tcpBuff whose head gives 6 leaves a 6-byte tcpBuff. ReadBody
                // then consumes it whole and resets tcpBuff to null.
                if (HeadLength == tcpBuff.Length)
                {
                    tcpBuff = null;
                }
                else
                {
                    // 截取
                    var length = tcpBuff.Length - HeadLength;
                    temp = new byte[length];
                    writeBytes(tcpBuff, 4, length, temp);
                    tcpBuff = temp;
                }

                return true;
            }

            return false;
        }

        // 读包body
        private bool ReadBody()
        {
            var length = pkgBodyLength;
            // Waits until the full body is buffered. Until then the state stays readBody, and
            // pkgBodyLength keeps the awaited size across callbacks.
            if (tcpBuff != null && tcpBuff.Length >= length)
            {
                // 获取buffer 
                var buffer = new byte[length];
                writeBytes(tcpBuff, 0, length, buffer);

                // 加入到队列
                Packet packet = new Packet();
                packet.data = buffer;
                PacketManager.Instance.AddPacket(packet);

                // 等待读包头
                transportState = TransportState.readHead;

                // 是否还有剩余包体
                if (tcpBuff.Length == length)
                {
                    tcpBuff = null;
                }
                else
                {
                    // Bytes past this body belong to the next frame, and the next ReadHead starts
                    // on them.
                    var realLength = tcpBuff.Length - length;
                    var nBuffer = new byte[realLength];
                    writeBytes(tcpBuff, length, realLength, nBuffer);
                    tcpBuff = nBuffer;
                }
                return true;
            }

            return false;
        }
    }
}
