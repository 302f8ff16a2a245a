// The start: builds the boot scene, then runs frames and reads the device commands on standard input
// (click PATH, type PATH TEXT, screen, frames N, quit). With --log the game logs as a developer build does.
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

        /// <summary>Runs one command; false on quit.</summary>
        static bool Run(string command)
        {
            string[] parts = command.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0)
                return true;
            switch (parts[0])
            {
                case "quit":
                    return false;
                case "frames":
                    for (int i = int.Parse(parts[1]); i > 0; i--)
                    {
                        Frame();
                        Thread.Sleep(FrameMilliseconds);
                    }
                    break;
                case "screen":
                    Console.Write(Device.Screen());
                    break;
                case "click":
                    if (!Device.Click(parts[1]))
                        Console.WriteLine("no active object at " + parts[1]);
                    break;
                case "type":
                    if (!Device.Type(parts[1], parts.Length > 2 ? parts[2] : ""))
                        Console.WriteLine("no UIInput at " + parts[1]);
                    break;
                default:
                    Console.WriteLine("commands: click PATH | type PATH TEXT | screen | frames N | quit");
                    break;
            }
            return true;
        }
    }
}
