using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Boots the game as Play does, on its own profile, and drives it with Play's commands.</summary>
public sealed class Harness
{
    public readonly string DataPath;
    readonly StringWriter output = new StringWriter();

    public Harness(string dataPath = null, int seed = 7)
    {
        DataPath = dataPath ?? Directory.CreateTempSubdirectory("play-test").FullName;
        Debug.Sink = _ => { };
        UnityEngine.Random.InitState(seed);
        Program.Boot(DataPath);
    }

    /// <summary>A profile that has been through the tutorial once, back in the menu.</summary>
    public static Harness InMenu()
    {
        var h = new Harness();
        h.Do("wait 1", "call UITutorialManager.GoMainScene", "wait 1");
        Assert.Equal("MainScene", Engine.ActiveScene.name);
        return h;
    }

    public static Harness InBattle() => InMenu().ToBattle();

    /// <summary>From the menu into an easy battle against the first stage, after the countdown.</summary>
    public Harness ToBattle()
    {
        if (!Shown("Select")) Do("call UIMainManager.SelectGo");
        Do("call UIMainManager.NormalGo", "wait 1", "call UI_StageSlot#0.SelectEasy", "wait 4");
        Assert.Equal("GameScene", Engine.ActiveScene.name);
        return this;
    }

    public Harness Do(params string[] commands)
    {
        var play = new Commands(output);
        foreach (var c in commands) play.Execute(c);
        Assert.DoesNotContain("! ", output.ToString());
        return this;
    }

    /// <summary>Quits and starts the player again on the same profile.</summary>
    public Harness Restart()
    {
        Engine.Quit();
        Program.Boot(DataPath);
        return this;
    }

    public static T Live<T>(int index = 0) => Engine.LiveComponents<T>().ElementAt(index);

    public static GameObject Object(string name) => Engine.LiveObjects.First(o => o.name == name);

    public static string Text(string name) => Object(name).GetComponent<UnityEngine.UI.Text>().text;

    public static bool Shown(string name) => Engine.LiveObjects.Any(o => o.name == name && o.activeInHierarchy);

    public static object Field(object target, string name) => Build.Field(target.GetType(), name).GetValue(target);

    /// <summary>Runs frames until the front beat bar is in the perfect window.</summary>
    public Harness OnBeat()
    {
        for (int i = 0; i < 600 && !(FrontBar() is { } bar && bar.rectTransform.anchoredPosition3D.x < 40f); i++) Engine.Step();
        return this;
    }

    public static BeatBar FrontBar()
    {
        var bars = (System.Collections.Generic.List<BeatBar>)Field(BeatBarManager.Instance, "beatBarList");
        return bars.Count > 0 ? bars[0] : null;
    }

    /// <summary>Plays one beat: KEY pressed on the beat (none: no press), then frames until the beat is resolved.</summary>
    public Harness Beat(string key = null)
    {
        OnBeat();
        var bar = FrontBar();
        if (key != null) Do("key " + key);
        for (int i = 0; i < 600 && FrontBar() == bar; i++) Engine.Step();
        return this;
    }

    /// <summary>The key that answers the enemy's next move, as the tutorial prompts it.</summary>
    public static string Answer() => EnemyController.Instance.actionQueue.Count == 0 ? "Space"
        : EnemyController.Instance.actionQueue.Peek().attackRange switch
        {
            EAttackRange.ATTACK_LEFT => "RightArrow",
            EAttackRange.ATTACK_RIGHT => "LeftArrow",
            EAttackRange.ATTACK_MIDDLE => "DownArrow",
            _ => "Space",
        };

    public static Health PlayerHealth => Object("Player").GetComponent<Health>();

    public static void NoExceptions() => Assert.Empty(Engine.Exceptions);
}
