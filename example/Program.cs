// The host's part: loads FirstScene and runs the game on commands read one a line.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// Run takes any TextReader, so the same command loop can read commands from a string or a file
    /// as well as from the console.
    /// </summary>
    public static void Main(string[] args) => Run(Console.In, args);

    public static void Run(TextReader input, params string[] args)
    {
        Engine.Boot();
        // Any argument equal to --tilt makes the player's bike steer by Input.acceleration.
        Scenes.Register(args.Contains("--tilt"));
        Engine.LoadScene("FirstScene");
        // Reading stops at the end of input, or as soon as a command makes Engine.quit true, and
        // later lines are left unread.
        for (string line; !Engine.quit && (line = input.ReadLine()) != null;)
            Execute(line);
        if (Engine.quit)
            Console.WriteLine("Quit");
    }

    public static void Execute(string line)
    {
        // A blank line gives no words, so FirstOrDefault is null and the null case ignores it;
        // extra spaces between words are dropped.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string arg = words.Length > 1 ? words[1] : "";
        switch (words.FirstOrDefault())
        {
            case "press":
                Input.Press(Enum.Parse<KeyCode>(arg));
                break;
            case "release":
                Input.Release(Enum.Parse<KeyCode>(arg));
                break;
            case "tilt":
                Input.acceleration = new Vector3(float.Parse(arg, CultureInfo.InvariantCulture), 0, 0);
                break;
            case "tap":
                Scenes.Tap(arg);
                break;
            case "wait":
                // Seconds become frames at 50 a second: wait 1.5 runs 75 frames, while wait 0.01
                // rounds 0.5 to even, giving 0, and runs none.
                for (int i = (int)Math.Round(50 * double.Parse(arg, CultureInfo.InvariantCulture)); i > 0 && !Engine.quit; i--)
                    Engine.Frame();
                break;
            case "show":
                Scenes.Show();
                break;
            case "scene":
                Engine.LoadScene(arg);
                break;
            case null:
                break;
            default:
                Console.WriteLine("Unknown command: " + line);
                break;
        }
    }
}
