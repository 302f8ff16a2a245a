/*
 * Internal network contract: connect, check the connection, send bytes, clear, and process.
 */
namespace Sword
{
    internal interface INet
    {
        bool Connect(string ip, int port);
        bool IsConnect();
        void Send(byte[] buffer);

        void Clear();
        void Process();
    }
}
