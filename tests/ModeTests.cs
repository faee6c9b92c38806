/*
 * Runs whole scenes through Harness script steps ("wait", "call", "press") to check the game's
 * special modes: the tutorial, sync calibration, how the sync offset shifts beat timing, and
 * infinity mode. Each test builds its own Harness and alternates script steps with asserts on
 * singletons, visible objects and the active scene. Most tests end with NoExceptions, so any error
 * logged during the run fails the test.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Harness;

public class ModeTests
{
    [Fact]
    public void TheTutorialPausesForEachPromptUntilTheEnemyFalls()
    {
        var h = new Harness().Do("wait 1", "call UITutorialManager.GameStart", "wait 3");
        // A timeScale of 0 shows that play freezes while a prompt is up. The extra second of
        // waiting below checks that the prompt never dismisses itself.
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Shown("AttackTutorial"));
        var enemy = EnemyController.Instance;
        h.Do("wait 1");
        Assert.True(Shown("AttackTutorial"));
        h.Do("press AttackTutoButton", "wait 1");
        Assert.Equal(4, enemy.health.nowHealthPoint);
        string[] prompts = { "Attack", "Left", "Right", "Down" };
        // Presses whichever prompts are visible every 0.2 s until the score panel shows. The loop
        // stops after 200 rounds, about 40 s of game time, so a stuck tutorial fails the test
        // instead of hanging it.
        for (int i = 0; i < 200 && !Shown("TutorialScore"); i++)
        {
            foreach (var p in prompts)
                if (Shown(p + "Tutorial")) h.Do($"press {p}TutoButton");
            h.Do("wait 0.2");
        }
        Assert.True(enemy.health.isDie);
        Assert.Equal(3, PlayerHealth.nowHealthPoint);
        h.Do("call UITutorialManager.GoMainScene", "wait 1");
        Assert.Equal("MainScene", Engine.ActiveScene.name);
        NoExceptions();
    }

    [Fact]
    public void SyncCalibrationPlaysTheSyncBeatAndSavesTheOffset()
    {
        var h = InMenu().Do("call UIMainManager.SelectGo", "call UIMainManager.GoSceneSyncCheck", "wait 4", "call BeatBarManager.SyncOffsetPlay", "wait 2");
        Assert.Equal("SyncBeat", BGMManager.Instance.AUDIOSOURCE.clip.name);
        Assert.True(Engine.LiveComponents<BeatBar>().GetEnumerator().MoveNext());
        h.Do("call BeatBarManager.SyncOffsetPlus", "call BeatBarManager.SyncOffsetMinus", "call BeatBarManager.SyncOffsetMinus");
        // The profile starts at 0.2, so one plus and two minus steps give 0.2 + 0.05 − 0.05 − 0.05
        // = 0.15, which pins the step at 0.05.
        Assert.Equal("Offset\n0.15", Object("OffsetText").GetComponent<Text>().text);
        h.Do("wait 2", "call BeatBarManager.SyncOffsetOk", "wait 1");
        Assert.Equal("MainScene", Engine.ActiveScene.name);
        h.Restart();
        // Reading the value after Restart checks that the offset was saved, not only held in
        // memory.
        Assert.Equal(0.15f, PlayerInfo.Instance.SYNCOFFSET, 3);
        NoExceptions();
    }

    [Theory]
    [InlineData(0.2f)]
    [InlineData(-0.1f)]
    public void TheSyncOffsetMovesEachBeatByItsSeconds(float offset)
    {
        var h = InMenu();
        PlayerInfo.Instance.myData.syncOffset = offset;
        h.Do("call UIMainManager.SelectGo", "call UIMainManager.NormalGo", "wait 1", "call UI_StageSlot#0.SelectEasy", "wait 3.5");
        while (FrontBar() == null) Engine.Step();
        // With the offset removed, the first bar must arrive at 60/97 ≈ 0.619 s and the next at
        // 120/97 ≈ 1.237 s of clip time, within ±0.05 s. With an offset of 0.2, the clip must read
        // about 0.819 s here.
        Assert.InRange(BGMManager.Instance.AUDIOSOURCE.time - offset, 60f / 97f - 0.05f, 60f / 97f + 0.05f);
        while (FrontBar().rectTransform.anchoredPosition3D.x > 0) Engine.Step();
        Assert.InRange(BGMManager.Instance.AUDIOSOURCE.time - offset, 120f / 97f - 0.05f, 120f / 97f + 0.05f);
    }

    [Fact]
    public void InfinityModeSpawnsTheNextStageWhenAnEnemyDies()
    {
        var h = InMenu().Do("call UIMainManager.SelectGo", "call UIMainManager.GoSceneInfinityMode", "wait 4");
        var first = EnemyController.Instance;
        Assert.NotNull(first);
        Assert.True(BGMManager.Instance.AUDIOSOURCE.isPlaying);
        string song = BGMManager.Instance.AUDIOSOURCE.clip.name;
        h.Beat();
        first.Hit(1000);
        Engine.Step();
        var second = EnemyController.Instance;
        Assert.NotSame(first, second);
        Assert.False(second.health.isDie);
        Assert.Equal($"{second.health.maxHealthPoint}/{second.health.maxHealthPoint}", Text("EnemyHPText"));
        h.Do("wait 3");
        // Three seconds after the kill, the dead enemy is hidden, time runs at full speed and no
        // score panel appears, so the run carries on instead of ending.
        Assert.False(first.gameObject.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Shown("Score"));
        var bar = FrontBar();
        h.Beat();
        Assert.NotSame(bar, FrontBar());
        Assert.Equal(song, BGMManager.Instance.AUDIOSOURCE.clip.name);

        PlayerHealth.HitMe(3);
        h.Do("wait 4");
        Assert.True(Shown("Failed"));
        NoExceptions();
    }
}
