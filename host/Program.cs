// The start: builds the scene, then plays it from standard input, a command a line:
// click NAME, type NAME TEXT, wait SECONDS, show, quit.
using System;
using UnityEngine;

public static class Program
{
    /// <summary>The fixed step of a frame, in seconds.</summary>
    public const float step = 0.05f;

    public static void Main(string[] args)
    {
        string prefs = "playerprefs.json", url = "http://127.0.0.1:8123/";
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--prefs") prefs = args[i + 1];
            else if (args[i] == "--seed") UnityEngine.Random.InitState(int.Parse(args[i + 1]));
            else if (args[i] == "--time") url = args[i + 1];
        }
        PlayerPrefs.Load(prefs);
        Scene.Build(url);
        Engine.Step(0);
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            var parts = line.Trim().Split(' ', line.Trim().StartsWith("type ") ? 3 : 2, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0) continue;
            switch (parts[0])
            {
                case "click":
                    if (parts.Length < 2 || !Scene.click(parts[1])) Console.WriteLine("> nothing to click: " + line);
                    Engine.Step(0);
                    break;
                case "type":
                    if (parts.Length < 2 || !Scene.type(parts[1], parts.Length > 2 ? parts[2] : "")) Console.WriteLine("> no input field: " + line);
                    Engine.Step(0);
                    break;
                case "wait":
                    wait(float.Parse(parts[1], System.Globalization.CultureInfo.InvariantCulture));
                    break;
                case "show":
                    foreach (var text in Scene.show()) Console.WriteLine("> " + text);
                    break;
                default:
                    Console.WriteLine("> commands: click NAME, type NAME TEXT, wait SECONDS, show, quit");
                    break;
            }
        }
        PlayerPrefs.Save();
    }

    /// <summary>Runs the game for that many seconds, in frames of the fixed step.</summary>
    public static void wait(float seconds)
    {
        for (float t = 0; t < seconds - step / 2; t += step) Engine.Step(step);
    }
}
