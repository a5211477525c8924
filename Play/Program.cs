// The start: plays the game as Unity would (Scene_Login, then frames) from typed commands.
// Usage: dotnet run --project Play -- [--data DIR] [--seed N] [SCRIPT]
// Commands, one a line: wait S | tap | click NAME (or A/B, NAME#N for the N-th) | back | focus on|off | show | quit
using System;
using System.IO;
using System.Reflection;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        string data = Path.Combine(Directory.GetCurrentDirectory(), "save");
        int seed = 0;
        string script = null;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--data") data = args[++i];
            else if (args[i] == "--seed") seed = int.Parse(args[++i]);
            else script = args[i];
        }
        Directory.CreateDirectory(data);
        // Loads the game's scripts so that views find their components by name.
        Assembly.Load("Game");
        Host.Log += line => Console.WriteLine(line);
        Host.Start(Path.GetFullPath(data), seed);
        TextReader input = script == null ? Console.In : new StreamReader(script);
        string command;
        while ((command = input.ReadLine()) != null)
        {
            string[] parts = command.Trim().Split(' ', 2);
            string arg = parts.Length > 1 ? parts[1].Trim() : "";
            switch (parts[0])
            {
                case "": break;
                case "wait": Host.Wait(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture)); break;
                case "tap": Host.Tap(); break;
                case "click":
                    if (!Host.Click(arg)) Console.WriteLine("no active object called " + arg);
                    break;
                case "back": Host.Back(); break;
                case "focus": Host.Focus(arg == "on"); break;
                case "show": Console.Write(Host.Show()); break;
                case "quit": return 0;
                default: Console.WriteLine("unknown command: " + command); break;
            }
        }
        return 0;
    }
}
