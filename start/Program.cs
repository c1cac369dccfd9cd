// The start: does what the Unity player does for the built game, and no more. It registers the scenes and the
// "Game" prefab (GameScenes), loads the launch scene and runs frames, reading commands from standard input:
// an input action name is pressed for one frame, `wait N` runs N frames, `screen` prints every active Text, toggle and slider,
// `quit` ends. The game's log goes to standard output.
using System;
using System.IO;
using StandIn;
using UnityEngine;
using UnityEngine.UI;

namespace Start
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            Host.ResourcesFolder = Path.Combine(AppContext.BaseDirectory, "Resources");
            if (args.Length > 0) Host.PersistentDataPath = args[0];
            GameScenes.Register();
            Host.Launch();

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                if (line == "quit") break;
                if (line.StartsWith("wait "))
                {
                    Host.Step(int.Parse(line.Substring(5)));
                }
                else if (line == "screen")
                {
                    foreach (string text in GameScenes.ScreenTexts()) Console.WriteLine("[screen] " + text);
                }
                else
                {
                    Host.Press(line);
                    Host.Step();
                }
                if (Host.QuitRequested) break;
            }
            Host.Reset();
            return 0;
        }
    }
}
