/*
 * Gives the tests a way to start the game and drive it. Begin points the persistent data path at a
 * new temporary folder, turns purchase approval off and resets the save. It then lets the caller
 * edit and save that data, and restarts. Restart clears the engine and the cached SaveData so the
 * next start builds it again. Run, Shown and Text then act on whatever Game.Start left live. All
 * of this is static shared state, so test parallelization is turned off for the assembly.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game through the example's scene set-up, on a new save in a temporary folder, and plays commands.
static class Play
{
    public static SaveData Save => SavableSingleton<SaveData>.Instance;

    public static string Begin(RuntimePlatform platform = RuntimePlatform.Android, Action<SaveData> saved = null)
    {
        // A new folder per Begin keeps files such as the shared screenshot from one test out of
        // the next.
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        UnityEngine.Purchasing.UnityPurchasing.approve = false;
        // Reset comes before the callback so edits start from defaults, and Save() writes them
        // before Restart drops the in-memory instance.
        SavableSingleton<SaveData>.Instance.Reset();
        if (saved != null)
        {
            saved(Save);
            Save.Save();
        }
        return Restart(platform);
    }

    // Ends the program and starts it again on the same save.
    public static string Restart(RuntimePlatform platform = RuntimePlatform.Android)
    {
        Engine.Reset();
        // Nulling the private static field forces the next Instance access to build a new object,
        // which is what lets a restart check persistence.
        typeof(SavableSingleton<SaveData>).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        return Output(() => Game.Start(platform));
    }

    public static string Run(params string[] lines) => Output(() => lines.ToList().ForEach(Game.Do));

    public static bool Shown(string name) => Engine.Live().Any(g => g.name == name);

    /// <summary>
    /// First throws when no live object has the name, whereas Shown just returns false.
    /// </summary>
    public static string Text(string name) => Engine.Live().First(g => g.name == name).GetComponent<UnityEngine.UI.Text>().text;

    public static string Output(Action act)
    {
        var was = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            act();
        }
        finally
        {
            // Restoring in finally keeps the console usable if act throws; the exception still
            // propagates and no text is returned.
            Console.SetOut(was);
        }
        return output.ToString();
    }
}
