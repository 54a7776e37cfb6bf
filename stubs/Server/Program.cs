// Stands in for the game server's host program: dotnet run --project stubs/Server -- [--socket 9001] [--http 8088] [--lottery-draws N]
using System;
using System.Threading;
using Server;

int socketPort = 9001, httpPort = 8088, lotteryDraws = 0;
for (int i = 0; i + 1 < args.Length; i += 2)
{
    if (args[i] == "--socket") socketPort = int.Parse(args[i + 1]);
    else if (args[i] == "--http") httpPort = int.Parse(args[i + 1]);
    else if (args[i] == "--lottery-draws") lotteryDraws = int.Parse(args[i + 1]);
}
GameServer server = new GameServer { Log = Console.WriteLine, LotteryFreeDraws = lotteryDraws };
server.Start(socketPort, httpPort);
Console.WriteLine("socket 127.0.0.1:" + server.SocketPort);
Console.WriteLine("http   http://127.0.0.1:" + server.HttpPort + "/Service.aspx");
Thread.Sleep(Timeout.Infinite);
