// Stand-in for the Unity player's start: `Host [--pref KEY=VALUE]... [--scene VIEW]` boots the game (or opens that view as the scene) and reads commands on standard input.
using System;
using System.Collections.Concurrent;
using System.Threading;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        string scene = null;
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--prefs") PlayerPrefs.FilePath = args[i + 1];
            if (args[i] == "--scene") scene = args[i + 1];
            if (args[i] == "--pref")
            {
                string[] kv = args[i + 1].Split(new[] { '=' }, 2);
                PlayerPrefs.SetString(kv[0], kv[1]);
            }
        }
        if (PlayerPrefs.GetString("Config_HttpServerIP") == "")
        {
            PlayerPrefs.SetString("Config_HttpServerIP", "http://127.0.0.1:8088/Service.aspx");
        }
        BlockingCollection<string> lines = new BlockingCollection<string>();
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null) lines.Add(line);
            lines.CompleteAdding();
        }) { IsBackground = true }.Start();

        GameHost host = new GameHost();
        host.Boot(scene);
        // Unlike the Unity player, which runs frames on its own, this loop drives them: at most
        // one stdin command per pass, then one frame's wait.
        while (!host.Quit && !Application.QuitRequested)
        {
            string line;
            if (lines.TryTake(out line))
            {
                Console.WriteLine("> " + line);
                host.Execute(line);
            }
            else if (lines.IsCompleted)
            {
                break;
            }
            host.Wait(1f / Application.targetFrameRate);
        }
        return 0;
    }
}
