// The start: does the engine host's part (Unity's player) and no more. It registers a builder
// for each scene the game loads, loads "Logo" (or the scene named on its command line), runs frames and reads typed commands, the touch
// and keyboard stand-in, on standard input.
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Threading;
using UnityEngine;

static class Program
{
    static int Main(string[] args)
    {
        Scenes.Register();
        // CDN_BUILD=1 runs a build made with the CDN download on: bundles and the tables' binary form
        // come from the CDN at the start
        if (Environment.GetEnvironmentVariable("CDN_BUILD") == "1")
        {
            DunCallSample._VerCDN = true;
            XMLSingleton.readType = TABLE_READ_TYPE.LIVE_BIN;
        }
        // as the engine's player opens the first scene; a scene's name opens that one instead, as
        // the editor opens a test scene
        Application.LoadLevel(args.Length > 0 ? args[0] : "Logo");

        var commands = new BlockingCollection<string>();
        var reader = new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null) commands.Add(line);
            commands.CompleteAdding();
        }) { IsBackground = true };
        reader.Start();

        while (true)
        {
            string line;
            // while nobody types, the game goes on at its own pace
            if (!commands.TryTake(out line, (int)(Host.FrameTime * 1000)))
            {
                if (commands.IsCompleted || Host.Quitting) return 0;
                Host.RunUntil(() => false, Host.FrameTime);
                continue;
            }
            if (!Commands.Run(line.Trim()) || Host.Quitting) return 0;
        }
    }
}
