using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the example on an empty PlayerPrefs file of its own and drives it by the
// typed commands a player would give.
public abstract class GameTest
{
    protected readonly string folder = Directory.CreateTempSubdirectory().FullName;

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.Combine(folder, "playerprefs.txt"));
        Program.Build();
    }

    protected static void Run(params string[] commands)
    {
        foreach (string command in commands)
            Program.Run(command);
    }

    protected static string Output(params string[] commands)
    {
        StringWriter writer = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(writer);
        try { Run(commands); }
        finally { Console.SetOut(console); }
        return writer.ToString();
    }

    protected static T Find<T>() where T : Object { return Object.FindObjectOfType(typeof(T)) as T; }
    protected static Menu Menu { get { return Find<Menu>(); } }
    protected static CarSpawnerMenu Spawner { get { return Find<CarSpawnerMenu>(); } }
    protected static ScoreListener Score { get { return Find<ScoreListener>(); } }
    protected static RCC_CarControllerV3 Car { get { return Find<RCC_CarControllerV3>(); } }
    protected static string Scene { get { return SceneManager.GetActiveScene().name; } }

    // Saved progress, as an earlier game left it, then the program started again.
    protected static void Restart(params (string key, int value)[] saved)
    {
        foreach ((string key, int value) in saved)
            PlayerPrefs.SetInt(key, value);
        PlayerPrefs.Save();
        Program.Build();
    }

    // From the menu to the selected track, stopping before the track's first frame.
    protected static void StartRace()
    {
        Run("call Menu.StartGame");
        while (Scene == "LoadScreen")
            Run("wait 0.02");
    }
}
