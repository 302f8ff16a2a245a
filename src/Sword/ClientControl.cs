/*
 * Provides the same client contract with two background threads per connection instead of socket
 * callbacks. Connect parses a numeric address and starts an asynchronous connect. On success,
 * CallBackMethod creates a SocketReceiveTask and a SocketSendTask that share the socket. The
 * receive thread blocks reading 4-byte length heads and bodies and queues each body as a
 * MsgPacket, while the send thread drains sendQueue every 25 ms. Connection events are queued as
 * MsgPackets with opcodes 1 to 3, so the owner's Process call handles data and events on its own
 * thread, one packet per call. MsgPacket and MsgPacketUtil read and write the field encodings used
 * in bodies.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Collections.Generic;
using UnityEngine;

namespace Sword{
	public class ClientControl : INet
	{
		/// <summary>
		/// Opcodes of locally made event packets. Received data packets never set mOpcode, so they
		/// keep 0 and cannot match these.
		/// </summary>
		public const int NET_CONNECT_OK = 1;
		public const int NET_DISCONNECT = 2;
		public const int NET_CONNECT_FAIL = 3;
   
		private Socket sock;
		private string remoteIP;
		private int remotePort;

        /// <summary>
        /// Filled by the receive thread and AddNetPacket, drained by ProcessReceiveQueue; every
        /// access locks the queue itself.
        /// </summary>
        Queue<MsgPacket> receiveQueue = new Queue<MsgPacket>();
        /// <summary>
        /// Outlives each connection because it is handed to every new SocketSendTask, so buffers
        /// queued while disconnected are sent after the next successful connect.
        /// </summary>
        Queue<List<byte>> sendQueue = new Queue<List<byte>>();
        SocketReceiveTask socketReceiveTask;
        SocketSendTask socketSendBuff;

        public MsgHandlerDelegate HandleMsg;
        public bool isConnect = false;
        public bool IsCheckConnect = false;
        private int tryConnect = 0;

		public ClientControl()
		{
		}

        public  bool Connect(string ip, int port)
        {
            UtilLog.LogNet("Connect " + ip + " port " + port);
            IPEndPoint ipe = null;
            remoteIP = ip;
            remotePort = port;
            IPAddress tryIP;
            // Only numeric IPv4 or IPv6 strings are accepted. A host name fails TryParse, and
            // Connect returns false without making a socket.
            if (IPAddress.TryParse(ip, out tryIP))
            {
                ipe = new IPEndPoint(tryIP, port);
            }

            else
            {
                UtilLog.LogNet( "ip error" );
                return false;
            }

            // The address family comes from the parsed address, so the same path serves IPv4 and
            // IPv6.
            sock = new Socket(ipe.Address.AddressFamily, SocketType.Stream, ProtocolType.Tcp);//创建Socket实例  
            sock.BeginConnect(ipe, new AsyncCallback(CallBackMethod), sock);//调用Begin方法开始连接  
            return true;
        }

        // 连接异步回调
        private void CallBackMethod(IAsyncResult ar)
        {

                try
                {
                    // EndConnect throws if the attempt failed. That case and a socket left
                    // unconnected both queue NET_DISCONNECT through TryConnect.
                    sock.EndConnect(ar);
                    if(sock.Connected)
                    {
                        tryConnect = 0;
                        isConnect = true;
                        // Both threads start as soon as they are constructed and share sock;
                        // OnDisconnect lets either one report a broken link back here.
                        socketReceiveTask = new SocketReceiveTask(sock, this.receiveQueue, this.OnDisconnect);
                        socketSendBuff = new SocketSendTask(sock, this.sendQueue, this.OnDisconnect);

                        //添加connect成功消息
                        AddNetPacket(NET_CONNECT_OK);
                    }
                    else
                    {
                        isConnect = false;
                        TryConnect();
                    }
                    return;
                }
                catch (Exception e)
                {
                    UtilLog.LogNet("error "+e.ToString());
                    isConnect = false;
                    TryConnect();
                    return;
                }
            
        }

        public void Disconnect()
        {
            Close();
        }

        public void SendBuff(List<byte> buffer)
        {
            // Locks the same object SocketSendTask.Run holds while sending, so a caller here waits
            // while a batch is going out.
            lock (sendQueue)
            {
                sendQueue.Enqueue(buffer);
            }

        }

        // 处理receiveQueue
        public void ProcessReceiveQueue()
        {
            // At most one packet is handled per call. Its handler runs while the queue is locked,
            // so the receive thread waits to enqueue meanwhile.
            lock (receiveQueue)
            {
                if (receiveQueue.Count > 0)
                {
                    var packet = (MsgPacket)receiveQueue.Dequeue();
                    switch (packet.mOpcode)
                    {
                        case NET_CONNECT_OK:
                            {
                                LoginModel.Instance.state = LoginState.Connect;
                                break;
                            }
                        case NET_DISCONNECT:
                        // A lost link and a failed connect take the same path: newbie guide state
                        // is cleared and NetError.OnReadZero is called.
                        case NET_CONNECT_FAIL:
                            {
                                if(NewbieGuideMgr.Instance)
                                {
                                    NewbieGuideMgr.Instance.Clear();
                                }
                                NetError.OnReadZero();
                                break;
                            }
                        default:
                            {
                                // Anything else is a received body, and the whole buffer, from
                                // byte 0, goes to TcpRpc.
                                TcpRpc.OnRpcClient(packet.mBuffer.ToArray());
                                break;
                            }
                    }
                }
            }
        }

        public bool IsConnect()
        {
            // Does not ask the socket; relies on isConnect, which Close clears.
            if(sock!=null && isConnect)
                return true;
            return false;
        }

        /// <summary>
        /// Runs on whichever receive or send thread saw the failure.
        /// </summary>
        private void OnDisconnect(Socket sock)
        {
            // A report about a socket other than the current one is ignored. Once Close has
            // dropped sock, a late report from the other thread ends here too.
            if (sock != this.sock)
            {
                UtilLog.LogError("old socket");
                return;
            }

            // 关闭连接
            Close();
            UtilLog.LogError("Disconnect sucess ");

            // Only queues NET_DISCONNECT for ProcessReceiveQueue; no connect attempt is made here.
            TryConnect();
        }

        public void TryConnect()
        {
            AddNetPacket(NET_DISCONNECT);
        }

        // 关闭
        private void Close()
        {
            // Signals both threads to stop and closes the socket, which ends their blocking
            // calls. sock is dropped only if the link had been established.
            if (socketReceiveTask != null)
                socketReceiveTask.Close();
            if (socketSendBuff != null)
                socketSendBuff.Close();

            var oldSock = sock;
            if (oldSock != null)
                oldSock.Close();
            if (isConnect)
            {
                sock = null;
                isConnect = false;
            }
        }

        /// <summary>
        /// Builds an event packet with an empty buffer; ProcessReceiveQueue looks only at its
        /// mOpcode.
        /// </summary>
        private void AddNetPacket(int data)
        {
            lock(receiveQueue)
            {
                // The value passes through UInt16 before landing in the int mOpcode; the event
                // constants 1 to 3 pass through unchanged.
                UInt16 opcode = (UInt16)data;
                MsgPacket pkt = new MsgPacket();
                pkt.mStatus = 0;
                pkt.mOpcode = opcode;
                receiveQueue.Enqueue(pkt);
            }
        }

        /// <summary>
        /// Copies the array into a new list and queues it without checking the connection.
        /// </summary>
        public void Send(byte[] buffer)
        {
            List<byte> sendBuffer = new List<byte>();
            sendBuffer.AddRange(buffer);
            SendBuff(sendBuffer);
        }

        public void Clear()
        {
            Disconnect();
        }

        /// <summary>
        /// Only dispatches received packets; sending happens on SocketSendTask's own thread.
        /// </summary>
        public void Process()
        {
            ProcessReceiveQueue();
        }
    }

    /// <summary>
    /// Cursor-based reader over one packet body. Each read takes the next bytes of mBuffer at
    /// mBegin and advances mBegin by the field's size.
    /// </summary>
    public class MsgPacket
    {
        // 数据
        public List<byte> mBuffer;
        // 包体读取开始
        public int mBegin;

        /// <summary>
        /// Body length, taken from the 4-byte head by parse.
        /// </summary>
        public uint mPacketSize;
        public int mOpcode;
        public uint mStatus;

        public MsgPacket()
        {
            mBuffer = new List<byte>();
            mBegin = 0;
        }

        public static int COMPRESSION = 0;

        public SByte readSByte()
        {
            // GetRange throws ArgumentException when fewer bytes remain than the field needs, and
            // mBegin is left unchanged.
            var bytes = mBuffer.GetRange(this.mBegin, 1).ToArray();
            this.mBegin++;
            var val = MsgPacketUtil.readSByte(bytes);
            return val;
        }

        public byte readByte()
        {
            var bytes = mBuffer.GetRange(this.mBegin, 1).ToArray();
            this.mBegin++;
            var val = MsgPacketUtil.readByte(bytes);
            return val;
        }

        public Int16 readShort()
        {
            var bytes = mBuffer.GetRange(this.mBegin, 2).ToArray();
            this.mBegin += 2;
            Int16 val = MsgPacketUtil.readShort(bytes);
            return val;
        }

        public UInt16 readUShort()
        {
            var bytes = mBuffer.GetRange(this.mBegin, 2).ToArray();
            this.mBegin += 2;
            var val = MsgPacketUtil.readUShort(bytes);
            return val;
        }

        public Int32 readInt32()
        {
            var bytes = mBuffer.GetRange(this.mBegin, 4).ToArray();
            this.mBegin += 4;
            Int32 val = MsgPacketUtil.readInt32(bytes);
            return val;
        }

        public UInt32 readUInt32()
        {
            var bytes = mBuffer.GetRange(this.mBegin, 4).ToArray();
            this.mBegin += 4;
            var val = MsgPacketUtil.readUInt32(bytes);
            return val;
        }

        public UInt64 readUInt64()
        {
            var bytes = mBuffer.GetRange(this.mBegin, 8).ToArray();
            this.mBegin += 8;
            var val = MsgPacketUtil.readUInt64(bytes);
            return val;
        }

        public float readFloat()
        {
            var bytes = mBuffer.GetRange(this.mBegin, 4).ToArray();
            this.mBegin += 4;
            float val = MsgPacketUtil.readFloat(bytes);
            return val;
        }

        public string readString()
        {
            // A string is a 2-byte length followed by that many UTF-8 bytes. Example: a length of
            // 3 followed by 3 bytes advances mBegin by 5.
            int len = 2;
            var bytes = mBuffer.GetRange(this.mBegin, len).ToArray();
            this.mBegin += len;
            // The length is read as a signed 16-bit value; a negative length makes the next
            // GetRange throw.
            len = MsgPacketUtil.readShort(bytes);
            bytes = mBuffer.GetRange(this.mBegin, len).ToArray();
            this.mBegin += len;
			string val= MsgPacketUtil.readString(bytes);
            return val;
        }

        /// <summary>
        /// Skips a 4-byte field and a 1-byte field, then returns the string after them. Starting
        /// from 0, mBegin ends at 7 plus the string's byte length.
        /// </summary>
        public string readRpcName()
        {
            readInt32();
            readByte();
            string name = readString();
            return name;
        }

        /// <summary>
        /// Applied to the 4-byte head: appends it to mBuffer and reads mPacketSize at the current
        /// cursor.
        /// </summary>
        public bool parse(byte[] bytes)
        {
            this.mBuffer.AddRange(bytes);
            mPacketSize = readUInt32();
            return true;
        }

        /// <summary>
        /// Replaces the head with the body and rewinds the cursor, so the first read starts at the
        /// first body byte.
        /// </summary>
        public void setBuffer(byte[] bytes)
        {
            this.mBuffer.Clear();
            mBuffer.AddRange(bytes);
            this.mBegin = 0;
        }
    }

    /// <summary>
    /// Each write appends one encoded field to a list. Each read decodes an array holding exactly
    /// one field, as MsgPacket slices them.
    /// </summary>
    public class MsgPacketUtil
    {
        public MsgPacketUtil()
        {
        }

        public static void write(List<byte> buffer, sbyte val)
        {
            var bytes = TypeConvert.getBytes(val, true);

            buffer.AddRange(bytes);
        }

        public static void write(List<byte> buffer, byte val)
        {
            var bytes = TypeConvert.getBytes(val, true);
            buffer.AddRange(bytes);
        }

        public static void write(List<byte> buffer, UInt16 val)
        {
            var bytes = TypeConvert.getBytes(val, true);
            buffer.AddRange(bytes);
        }

        public static void write(List<byte> buffer, Int16 val)
        {
            var bytes = TypeConvert.getBytes(val, true);
            buffer.AddRange(bytes);
        }

        public static void write(List<byte> buffer, Int32 val)
        {
            var bytes = TypeConvert.getBytes(val, true);
            buffer.AddRange(bytes);
        }

        public static void write(List<byte> buffer, UInt32 val)
        {
            var bytes = TypeConvert.getBytes(val, true);
            buffer.AddRange(bytes);
        }

        public static void write(List<byte> buffer, Int64 val)
        {
            var bytes = TypeConvert.getBytes(val, true);
            buffer.AddRange(bytes);
        }

        public static void write(List<byte> buffer, UInt64 val)
        {
            var bytes = TypeConvert.getBytes(val, true);
            buffer.AddRange(bytes);
        }

        public static void write(List<byte> buffer, float val)
        {
            // BitConverter produces host byte order and the reverse flips it. readFloat reverses
            // again before decoding, so the pair round-trips.
            var bytes = BitConverter.GetBytes(val);
            Array.Reverse(bytes);
            buffer.AddRange(bytes);
        }

        public static void write(List<byte> buffer, string val)
        {
            System.Text.Encoding utf8 = System.Text.Encoding.UTF8;
            var bytes = utf8.GetBytes(val);

            // The prefix counts UTF-8 bytes, not characters: two 2-byte characters write a length
            // of 4, then 4 bytes. The cast keeps only the low 16 bits of larger counts.
            UInt16 size = (UInt16)bytes.GetLength(0);

            buffer.AddRange(TypeConvert.getBytes(size, true));
            buffer.AddRange(bytes);
        }


        public static SByte readSByte(byte[] bytes)
        {
            SByte val = TypeConvert.getSByte(bytes, false);
            return val;
        }

        public static byte readByte(byte[] bytes)
        {
            byte val = TypeConvert.getByte(bytes, false);
            return val;
        }

        public static Int16 readShort(byte[] bytes)
        {
            var val = TypeConvert.getShort(bytes, false);
            return val;
        }

        public static UInt16 readUShort(byte[] bytes)
        {
            UInt16 val = TypeConvert.getUShort(bytes, false);
            return val;
        }

        public static Int32 readInt32(byte[] bytes)
        {
            var val = TypeConvert.getInt32(bytes, false);
            return val;
        }

        public static UInt32 readUInt32(byte[] bytes)
        {
            UInt32 val = TypeConvert.getUInt32(bytes, true);
            return val;
        }

        public static Int64 readInt64(byte[] bytes)
        {
            var val = TypeConvert.getInt64(bytes, false);
            return val;
        }

        public static UInt64 readUInt64(byte[] bytes)
        {
            var val = TypeConvert.getUInt64(bytes, false);
            return val;
        }

        public static float readFloat(byte[] bytes)
        {
            // Reverses the passed array in place. MsgPacket.readFloat passes a fresh copy from
            // GetRange, so mBuffer is untouched.
            Array.Reverse(bytes);
            float val = BitConverter.ToSingle(bytes, 0);
            return val;
        }

        public static string readString(byte[] bytes)
        {
            System.Text.Encoding utf8 = System.Text.Encoding.UTF8;
            var resultStr = utf8.GetString(bytes);
            return resultStr;
        }
    }

    // 接受tcp数据任务
    public class SocketReceiveTask
    {
        public Thread thread;
        Socket sock;
        public Queue<MsgPacket> queue;
        OnDisconnectDelegate onDisconnect;
        /// <summary>
        /// Cleared by Close from ClientControl or by Disconnect on this thread. The loop checks it
        /// once per packet, so a blocked Receive is ended by closing the socket or by the receive
        /// timeout.
        /// </summary>
        private bool running = true;

        /// <summary>
        /// Starts the reading thread at once; as a background thread it does not keep the process
        /// alive. queue is the same object ClientControl locks.
        /// </summary>
        public SocketReceiveTask(Socket sock, Queue<MsgPacket> queue, OnDisconnectDelegate dele)
        {
            this.sock = sock;
            this.queue = queue;
            this.onDisconnect = dele;
            thread = new Thread(Run);

            // 设置为后台线程
            thread.IsBackground = true;
            thread.Start();
        }
        /*
        Socket 头4位是数据包长度
        0-3
        */

        private static int SERVER_PACKET_HEADER_SIZE = 4;
        /// <summary>
        /// Largest accepted body, 10 MiB.
        /// </summary>
        private static int MAX_RECV_SIZE = 10 * 1024 * 1024;

        public void Run()
        {
            while (running)
            {
                MsgPacket pkt = new MsgPacket();
                // A fresh packet and head buffer per frame, so a queued packet is never reused.
                byte[] headerBuffer = new byte[SERVER_PACKET_HEADER_SIZE];
                int headerRead = 0;
                try
                {
                    // 接受数据包头
                    int readCount = sock.Receive(headerBuffer, SERVER_PACKET_HEADER_SIZE, SocketFlags.None);
                    headerRead = readCount;
                    // Receive may return fewer bytes than asked, so this keeps filling the rest of
                    // the head. Example: reads of 1 then 3 give 4. A zero read means the peer
                    // closed, and readCount is forced to 0.
                    while (readCount > 0 && readCount < SERVER_PACKET_HEADER_SIZE)
                    {
                        int more = sock.Receive(headerBuffer, readCount, SERVER_PACKET_HEADER_SIZE - readCount, SocketFlags.None);
                        readCount = more == 0 ? 0 : readCount + more;
                        headerRead = readCount;
                    }
                    UtilLog.LogNet("readCount " + readCount);

                    // Set after the first head read, so the first wait on a new connection has no
                    // timeout. Every later receive gives up after 2000 ms with a SocketException.
                    sock.ReceiveTimeout = 2000;
                    if(0 == readCount || readCount!= SERVER_PACKET_HEADER_SIZE)
                    {
                        UtilLog.LogError("Receive:zero header");
                        Disconnect();
                        break;
                    }
                    var parse = pkt.parse(headerBuffer);
                    if(!parse)
                    {
                        UtilLog.LogError("Receive: header parse error");
                        Disconnect();
                        break;
                    }

                }
                catch(Exception ex)
                {
                    // A timeout before any header byte waits 200 ms and retries; other errors
                    // report a disconnect. After Close, running is false, so the loop ends.
                    SocketException se = ex as SocketException;
                    // headerRead above 0 means a head was partly read. A retry would lose those
                    // bytes, so that case disconnects instead.
                    if (running && (headerRead > 0 || se == null || se.SocketErrorCode != SocketError.TimedOut))
                    {
                        UtilLog.LogError("Receive:" + ex.ToString());
                        Disconnect();
                        break;
                    }
                    Thread.Sleep(200);
                    continue;
                }
                uint size = pkt.mPacketSize;

                // size is unsigned, so any head value above the limit is rejected here.
                if (size > MAX_RECV_SIZE)
                {
                    UtilLog.LogError(string.Format("packet size > {0} ", MAX_RECV_SIZE));
                    Disconnect();
                    break;
                }

                // 接收数据包体
                byte[] pktBuffer = new byte[size];
                // A zero-length body skips reading and is queued with an empty buffer.
                if (size > 0)
                {
                    var previousBytes = 0;
                    var receiveBuffer = new byte[size];
                    try
                    {
                        while (true)
                        {
                            // Asks only for the bytes still missing, reads them into the start of
                            // receiveBuffer, then copies them to their place in pktBuffer.
                            // Example: size 10 read as 6 then 4 fills pktBuffer[0..5] then [6..9].
                            int readCount = sock.Receive(receiveBuffer, (int)size, SocketFlags.None);
                            size -= (uint)readCount;
                            if (readCount == 0)
                            {
                                UtilLog.LogError("Receive:zero");
                                Disconnect();
                                // return ends Run directly, just as the break on the other error
                                // paths does.
                                return;
                            }
                            for (int i = 0; i < readCount; i++)
                            {
                                pktBuffer[previousBytes + i] = receiveBuffer[i];
                            }
                            previousBytes = previousBytes + readCount;
                            if(size ==0)
                                break;
                            // 继续接收没有的数据
                        }
                    }
                    catch (Exception ex)
                    {
                        // A receive timeout in the middle of a body also lands here and
                        // disconnects; only timeouts before any head byte retry.
                        UtilLog.LogError("Receive:" + ex.ToString());
                        Disconnect();
                        break;
                    }
                }

                // The packet now holds only the body, while mPacketSize keeps the length from the
                // head.
                pkt.setBuffer(pktBuffer);

                // 加入到队列
                lock (queue)
                {
                    queue.Enqueue(pkt);
                }
            }

        }

        // 关闭
        private void Disconnect()
        {
            // Reports on this thread first, then stops the loop. Nothing is reported after Close,
            // which closes the socket and so fails the pending receive.
            if (running && onDisconnect != null)
                onDisconnect.Invoke(sock);
            running = false;
        }
        /// <summary>
        /// Stops the loop and any further report; the socket itself is closed by
        /// ClientControl.Close.
        /// </summary>
        public void Close()
        {
            running = false;
            sock = null;
        }
    }

    // 发送异步任务
    public class SocketSendTask
    {
        public Thread thread;
        public Socket sock;
        public Queue<List<byte>> queue;
        public OnDisconnectDelegate onDisconnect;
        private bool running = true;

        /// <summary>
        /// Shares sendQueue with ClientControl.SendBuff and starts the sending thread at once.
        /// </summary>
        public SocketSendTask(Socket sock, Queue<List<byte>> queue, OnDisconnectDelegate dele)
        {
            this.sock = sock;
            this.queue = queue;
            this.onDisconnect = dele;
            thread = new Thread(Run);

            // 设置为后台线程
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// Every 25 ms, takes all queued buffers under the queue lock, joins them in queue order
        /// into one array and sends it. Example: queued buffers of 10, 20 and 5 bytes go out as one
        /// 35-byte send.
        /// </summary>
        public void Run()
        {
            while (running)
            {
                lock (queue)
                {
                    if (queue.Count > 0)
                    {
                        var buffList = new List<byte>();
                        foreach (List<byte> buffer in queue)
                        {
                            buffList.AddRange(buffer);
                        }
                        queue.Clear();
                        if (buffList.Count > 0)
                        {
                            try
                            {
                                var sendBuff = buffList.ToArray();
                                int retry = 0;
                                while (true)
                                {
                                    // 将消息放入缓冲区
                                    var readCount = sock.Send(sendBuff, retry, buffList.Count - retry, SocketFlags.None);
                                    UtilLog.LogNet("send " + readCount + " " + buffList.Count);
                                    retry += readCount;

                                    // 断开连接
                                    if(readCount==0)
                                    {
                                        Disconnect();
                                        break;
                                    }
                                    if (retry >= buffList.Count)
                                        break;
                                }

                            }
                            catch (Exception ex)
                            {
                                UtilLog.LogError("send exception:" + ex.ToString());
                                // 关闭
                                Disconnect();                      
                                // This break leaves the outer loop too, so the thread stops after
                                // a send failure.
                                break;
                            }
                        }
                    }
                }
                // Sleeps outside the lock so SendBuff callers can enqueue between batches.
                Thread.Sleep(25);
            }
        }

        public void Close()
        {
            running = false;
            sock = null;
        }

        /// <summary>
        /// Reports only while running, so nothing is reported after Close or twice from this
        /// thread.
        /// </summary>
        private void Disconnect()
        {
            if (running && onDisconnect != null)
                onDisconnect.Invoke(sock);
            running = false;
        }
    }
}
