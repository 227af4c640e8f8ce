using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Plays the game from typed commands: wait S, press KEY, release KEY, touch X Y, lift, click NAME.
/// The screen is printed after each one.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Host.Register();
        Host.Load("MainMenu");
        Show(null);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                continue;
            Console.WriteLine("> " + line.Trim());
            Show(Command(words));
        }
    }

    /// <summary>Prints the screen, or why a command was refused.</summary>
    static void Show(string refused)
    {
        // A scene loaded at the end of the last frame is shown once it has run a frame.
        if (Time.timeSinceLevelLoad == 0)
            Engine.Step(1 / 60f);
        Console.Write(refused ?? Host.Screen());
    }

    /// <summary>Carries out one command and runs it for a frame; gives why not, when it can't.</summary>
    static string Command(string[] words)
    {
        string argument = words.Length > 1 ? words[1] : "";
        KeyCode code = default;
        bool key = argument.EndsWith("Arrow") && Enum.TryParse(argument, out code);
        switch (words[0])
        {
            case "wait" when words.Length == 2 && Number(argument, out float seconds):
                Engine.Run(seconds);
                return null;
            case "press" when key:
                Engine.HeldKeys.Add(code);
                break;
            case "release" when key:
                Engine.HeldKeys.Remove(code);
                break;
            case "touch" when words.Length == 3 && Number(words[1], out float x) && Number(words[2], out float y):
                Engine.Touches.Clear();
                Engine.Touches.Add(new Touch { position = new Vector2(x, y) });
                break;
            case "lift":
                Engine.Touches.Clear();
                break;
            case "click" when words.Length == 2:
                if (!Host.Click(argument))
                    return $"There is no button {argument} on the screen.\n";
                break;
            default:
                return "Unknown command. Commands: wait S, press KEY, release KEY, touch X Y, lift, click NAME (KEY: LeftArrow, RightArrow).\n";
        }
        Engine.Step(1 / 60f);
        return null;
    }

    static bool Number(string word, out float value) => float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
}
