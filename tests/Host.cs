using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the example host in this process, as a player types at it.
/// </summary>
static class Host
{
    /// <summary>
    /// Starts the program on PlayerPrefs holding only the given "key=value" lines, runs the
    /// commands and returns what it printed. The game's objects stay for the test to read.
    /// </summary>
    public static string Run(string commands, params string[] prefs)
    {
        File.WriteAllLines(PlayerPrefs.File, prefs);
        return Restart(commands);
    }

    /// <summary>
    /// Starts the program again, keeping the saved PlayerPrefs.
    /// </summary>
    public static string Restart(string commands, params string[] args) =>
        Capture(() => Program.Run(new StringReader(commands.Replace(';', '\n')), args));

    /// <summary>
    /// Goes on with more commands in the program started last.
    /// </summary>
    public static string Do(string commands) => Capture(() =>
    {
        foreach (string line in commands.Split(';'))
            Program.Execute(line);
    });

    public static string Capture(Action run)
    {
        TextWriter stdout = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            run();
        }
        finally
        {
            Console.SetOut(stdout);
        }
        return output.ToString();
    }

    public static GameController Game => Find<GameController>();

    public static void Place(Component c, float x, float z) => c.transform.position = new Vector3(x, 0, z);

    public static T Find<T>(string name = null) where T : Component =>
        UnityEngine.Object.FindObjectsOfType<T>().First(c => name == null || c.gameObject.name == name);
}
