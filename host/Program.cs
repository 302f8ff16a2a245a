// The start: builds the boot scene, then runs frames and reads the device commands on standard input
// (click PATH, type PATH TEXT, drag PATH DX DZ, key NAME, screen, frames N, quit). With --log the game logs as a
// developer build does. The process ends when the game quits (Application.Quit).
using System;
using System.Collections.Concurrent;
using System.Threading;
using UnityEngine;

namespace Host
{
    public static class Program
    {
        const int FrameMilliseconds = 33;

        public static void Main(string[] args)
        {
            if (Array.IndexOf(args, "--log") >= 0)
                ShowGameLog();
            BootScene.Build();
            Application.quitting += () => Environment.Exit(0);
            BlockingCollection<string> commands = new BlockingCollection<string>();
            new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null)
                    commands.Add(line);
                commands.Add("quit");
            }) { IsBackground = true }.Start();

            while (true)
            {
                string command;
                if (!commands.TryTake(out command, FrameMilliseconds))
                {
                    Frame();
                    continue;
                }
                if (!Run(command.Trim()))
                    return;
            }
        }

        /// <summary>Turns on the game's own log switch (GameStarterSetting.IsShowLog), as a developer build would.</summary>
        static void ShowGameLog()
        {
            Type setting = typeof(Sword.TaskManager).Assembly.GetType("Sword.GameStarterSetting");
            object instance = typeof(Sword.Singleton<>).MakeGenericType(setting).GetProperty("Instance").GetValue(null);
            setting.GetField("IsShowLog").SetValue(instance, true);
        }

        static void Frame()
        {
            EngineLoop.RunFrame();
            foreach (string task in Chain.Finished())
                Console.WriteLine("task done: " + task);
        }

        /// <summary>
        /// Runs one command; false on quit. A path may hold spaces: click takes the rest of the line, drag the
        /// words before its two numbers, type a path in double quotes ("PATH" TEXT).
        /// </summary>
        static bool Run(string command)
        {
            string[] parts = command.Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0)
                return true;
            string rest = parts.Length > 1 ? parts[1].Trim() : "";
            switch (parts[0])
            {
                case "quit":
                    return false;
                case "frames":
                    for (int i = int.Parse(rest); i > 0; i--)
                    {
                        Frame();
                        Thread.Sleep(FrameMilliseconds);
                    }
                    break;
                case "screen":
                    Console.Write(Device.Screen());
                    break;
                case "click":
                    if (!Device.Click(rest))
                        Console.WriteLine("no active object at " + rest);
                    break;
                case "type":
                    int end = rest.StartsWith("\"") ? rest.IndexOf('"', 1) : rest.IndexOf(' ');
                    string path = end < 0 ? rest.Trim('"') : rest.Substring(0, end).Trim('"');
                    if (!Device.Type(path, end < 0 ? "" : rest.Substring(end + 1).Trim()))
                        Console.WriteLine("no UIInput at " + path);
                    break;
                case "drag":
                    string[] words = rest.Split(' ');
                    string dragged = string.Join(" ", words, 0, Math.Max(words.Length - 2, 0));
                    if (words.Length < 3 || !Device.Drag(dragged, float.Parse(words[words.Length - 2]), float.Parse(words[words.Length - 1])))
                        Console.WriteLine("no active object in the scene at " + dragged);
                    break;
                case "key":
                    if (!Device.Key(rest))
                        Console.WriteLine("no key " + rest);
                    break;
                default:
                    Console.WriteLine("commands: click PATH | type PATH TEXT | drag PATH DX DZ | key NAME | screen | frames N | quit");
                    break;
            }
            return true;
        }
    }
}
