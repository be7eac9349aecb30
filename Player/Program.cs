// The start's console program: boots the game and plays the device from lines read on standard input.
//
// Commands: one a line (Commands.Help lists them); a file of lines can be piped in; the end of input quits.
// Settings: GAME_SERVER_URL (default http://127.0.0.1:8661/sgame). The game's log goes to standard error.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

namespace Player
{
    public static class Program
    {
        public static int Main()
        {
            EngineLoop.LogToConsole = false;
            Application.logMessageReceived += (text, stack, type) =>
                Console.Error.WriteLine((type == LogType.Log ? "" : "[" + type + "] ") + text + (type == LogType.Exception ? "\n" + stack : ""));
            bool echo = Console.IsInputRedirected;

            var lines = new BlockingCollection<string>();
            var reader = new Thread(() =>
            {
                string l;
                while ((l = Console.ReadLine()) != null) lines.Add(l);
                lines.CompleteAdding();
            }) { IsBackground = true };

            Boot.Start();
            reader.Start();
            // between lines the game runs in real time
            var clock = Stopwatch.StartNew();
            while (!EngineLoop.IsQuitting)
            {
                if (lines.TryTake(out string line, 0))
                {
                    if (echo) Console.WriteLine("> " + line);
                    if (!Commands.Run(line, Console.Out)) break;
                    clock.Restart();
                }
                else if (lines.IsCompleted) break;
                else
                {
                    Boot.Frame();
                    int rest = (int)(Boot.FrameTime * 1000 - clock.ElapsedMilliseconds);
                    if (rest > 0) Thread.Sleep(rest);
                    clock.Restart();
                }
            }
            return 0;
        }
    }
}
