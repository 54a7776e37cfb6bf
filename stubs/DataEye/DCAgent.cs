// Stand-in for the DataEye analytics SDK (not the real SDK): calls are recorded in DCAgent.Calls and printed as "[analytics] ...".
// Lives outside the engine stand-in because it needs the game's DCReportMode (src/TalkingData.cs); link it into the game build.
using System;
using System.Collections.Generic;

public class DCAgent
{
    static readonly DCAgent instance = new DCAgent();
    public static readonly List<string> Calls = new List<string>();
    public static DCAgent getInstance() => instance;
    public void initWithAppIdAndChannelId(string appId, string channelId) => Record("init " + appId + " " + channelId);
    public static void setReportMode(DCReportMode mode) => Record("reportMode " + mode);
    internal static void Record(string call)
    {
        lock (Calls) Calls.Add(call);
        Console.Out.WriteLine("[analytics] " + call);
    }
}

public static class DCAccount
{
    public static void login(string accountId) => DCAgent.Record("login " + accountId);
    public static void logout() => DCAgent.Record("logout");
}
