/*
 * Holds one received frame body or a connection event; its type tells PacketManager.Process which
 * handling applies.
 */
namespace Sword
{
    public class Packet
    {
        public byte[] data;
        public PacketType type = PacketType.NormalPacket;    // 该包的类型

        public Packet() {}

        public Packet(PacketType type)
        {
            this.type = type;

            if (type == PacketType.NetError)
            {
                UtilLog.LogNet("add net error packet");
            }
        }
    }
}
