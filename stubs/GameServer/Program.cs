// Stand-in of the game server (not the real one): see GameServer.cs.
using System;
using System.Threading;

namespace GameServerStandIn
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            ServerSettings settings = ServerSettings.FromConfigFile(ServerSettings.FindConfigFile());
            GameServer server = new GameServer(settings);
            server.Start();
            Console.WriteLine("game server stand-in: http on 127.0.0.1:{0}, tcp on 127.0.0.1:{1}", server.HttpPort, server.TcpPort);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
