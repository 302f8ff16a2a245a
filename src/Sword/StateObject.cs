using System.Net.Sockets;

namespace Sword
{
    /// <summary>
    /// Holds the fixed 8 KB (8192-byte) buffer that one BeginReceive call fills.
    /// </summary>
    public class StateObject
    {
        // size of receive buffer 
        public const int BufferSize = 1024 * 8;
        // receive buffer
        internal byte[] buffer = new byte[BufferSize];
    }
}
