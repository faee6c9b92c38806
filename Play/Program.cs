using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The start: does Unity's part. It registers the scenes, loads MainScene and runs frames,
/// reading commands from a script file or standard input.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Boot(Environment.GetEnvironmentVariable("PLAY_DATA"));
        using var input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
        var commands = new Commands(Console.Out);
        string line;
        while ((line = input.ReadLine()) != null && commands.Execute(line)) { }
        Engine.Quit();
    }

    /// <summary>Starts the player as Unity would: scenes registered, MainScene loaded.</summary>
    public static void Boot(string dataPath)
    {
        Engine.Reset();
        Application.persistentDataPath = string.IsNullOrEmpty(dataPath) ? Application.persistentDataPath : dataPath;
        Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, "StageJson"));
        Engine.RegisterScene("TutorialScene", 0, BattleScenes.Tutorial);
        Engine.RegisterScene("MainScene", 1, MainScene.Build);
        Engine.RegisterScene("SyncSetScene", 2, BattleScenes.SyncSet);
        Engine.RegisterScene("GameScene", 3, BattleScenes.Game);
        Engine.LoadNow("MainScene");
    }
}
