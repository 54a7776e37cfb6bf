// Stands in for the game server's host program: dotnet run --project stubs/Server -- [--socket 9001] [--http 8088] [--lottery-draws N] [--review-code N]
//   [--update FILE [--update-code 2] [--update-title TEXT] [--update-desc TEXT]] announces FILE as a new version and serves it.
using System;
using System.IO;
using System.Threading;
using Server;

int socketPort = 9001, httpPort = 8088, lotteryDraws = 0;
int? reviewCode = null;
string updateFile = null;
Release release = new Release { VersionCode = 2 };
for (int i = 0; i + 1 < args.Length; i += 2)
{
    if (args[i] == "--socket") socketPort = int.Parse(args[i + 1]);
    else if (args[i] == "--http") httpPort = int.Parse(args[i + 1]);
    else if (args[i] == "--lottery-draws") lotteryDraws = int.Parse(args[i + 1]);
    else if (args[i] == "--review-code") reviewCode = int.Parse(args[i + 1]);
    else if (args[i] == "--update") updateFile = args[i + 1];
    else if (args[i] == "--update-code") release.VersionCode = int.Parse(args[i + 1]);
    else if (args[i] == "--update-title") release.Title = args[i + 1];
    else if (args[i] == "--update-desc") release.Desc = args[i + 1];
}
GameServer server = new GameServer { Log = Console.WriteLine, LotteryFreeDraws = lotteryDraws, ReviewCode = reviewCode };
if (updateFile != null)
{
    release.FileName = Path.GetFileName(updateFile);
    release.File = File.ReadAllBytes(updateFile);
    server.Release = release;
}
server.Start(socketPort, httpPort);
Console.WriteLine("socket 127.0.0.1:" + server.SocketPort);
Console.WriteLine("http   http://127.0.0.1:" + server.HttpPort + "/Service.aspx");
if (server.Release != null)
{
    Console.WriteLine("update " + server.ReleaseUrl + " (" + release.File.Length + " bytes, version code " + release.VersionCode + ")");
}
Thread.Sleep(Timeout.Infinite);
