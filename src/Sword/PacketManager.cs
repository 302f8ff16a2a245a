/*
 * Singleton queues between BaseNet's socket threads and the thread calling BaseNet.Process.
 * MsgQueue holds received packets and connection events, and sendQueue holds outgoing buffers;
 * both lock on the manager itself.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Sword{
    class PacketManager : Singleton<PacketManager>
    {
        Queue<Packet> MsgQueue = new Queue<Packet>();
        Queue<byte[]> sendQueue = new Queue<byte[]>();

        public void AddPacket(Packet pa)
        {
            lock(this)
            {
                MsgQueue.Enqueue(pa);
            }
        }

        public Packet GetPacket()
        {
            lock(this)
            {
                // Queue.Dequeue throws InvalidOperationException on an empty queue, so Process
                // checks the count first.
                var pa = MsgQueue.Dequeue();
                return pa;
            }
        }

        /// <summary>
        /// Handles at most one packet per call, so a backlog drains over several calls.
        /// </summary>
        public void Process()
        {
            if (MsgQueue.Count > 0)
            {
                var pa = this.GetPacket();
                switch(pa.type)
                {
                    case PacketType.NormalPacket:
                        {
                            TcpRpc.OnRpcClient(pa.data);
                            break;
                        }
                    case PacketType.NetConnected:
                        {
                            LoginModel.Instance.state = LoginState.Connect;
                            break;
                        }
                    case PacketType.NetError:
                        {
                            // Newbie guide state is cleared before the error hook runs.
                            ReConnect();
                            NetError.OnReadZero();
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// 重新连接
        /// </summary>
        private void ReConnect()
        {
            if(NewbieGuideMgr.Instance)
            {
                NewbieGuideMgr.Instance.Clear();
            }
        }

        public void AddSendPacket(byte[] pa)
        {
            lock(this)
            {
                sendQueue.Enqueue(pa);
            }
        }

        public byte[] GetSendPacket()
        {
            byte[] buffer = null;
            // Returns null when nothing is queued.
            if(sendQueue.Count>0)
            {
                lock (this)
                {
                     buffer = sendQueue.Dequeue();
                }
            }
            return buffer;
        }
    }
}
