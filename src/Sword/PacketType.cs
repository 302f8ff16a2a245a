/*
 * Three packet kinds: net connected, net error or normal packet.
 */
namespace Sword
{
    using NewbieGuide;
    using System.Net.Sockets;
    using UnityEngine;

    public enum PacketType
    {
        NetConnected,
        NetError,
        NormalPacket
    }
}
