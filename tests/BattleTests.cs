/*
 * Drives battles through the Harness and checks combat rules: which key on each queued enemy
 * action hurts whom, the countdown and song, grading taps by the front bar's position, and how the
 * enemy's action queue, freeze and fire damage interact. Each test starts from InBattle or InMenu
 * and moves time with Beat, OnBeat, Do or Engine.Step.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Harness;

public class BattleTests
{
    [Fact]
    public void AttacksOnTheIdleBeatHurtTheEnemyAndLowAttacksMustBeDucked()
    {
        var h = InBattle();
        var enemy = EnemyController.Instance;
        int hp = enemy.health.nowHealthPoint;
        Assert.Equal(EAttackRange.NONE, enemy.actionQueue.Peek().attackRange);
        h.Beat("Space");
        Assert.True(enemy.health.nowHealthPoint < hp);

        while (enemy.actionQueue.Peek().attackRange != EAttackRange.ATTACK_MIDDLE) h.Beat(Answer());
        h.Beat("Space");
        // Pressing Space against an ATTACK_MIDDLE action costs the player one hit point (3 to 2).
        // Heal(1) brings back the third heart, and DownArrow on the next ATTACK_MIDDLE leaves
        // health at 3.
        Assert.Equal(2, PlayerHealth.nowHealthPoint);
        PlayerController.Instance.Heal(1);
        h.Do("wait 0.5");
        Assert.True(Shown("Heart3"));
        while (enemy.actionQueue.Peek().attackRange != EAttackRange.ATTACK_MIDDLE) h.Beat(Answer());
        h.Beat("DownArrow");
        Assert.Equal(3, PlayerHealth.nowHealthPoint);
        NoExceptions();
    }

    [Fact]
    public void ABattleCountsDownPlaysTheSongOnItsTempoAndGradesTheBeats()
    {
        var h = InMenu().Do("call UIMainManager.SelectGo", "call UIMainManager.NormalGo", "wait 1", "call UI_StageSlot#0.SelectEasy", "wait 0.2");
        var countdown = Object("Countdown").GetComponent<Text>();
        var seen = new List<string>();
        // Records the countdown text only when it is non-empty and differs from the last value
        // kept, so the list must be exactly 3, 2, 1 with no repeats.
        for (int i = 0; i < 200; i++, Engine.Step()) if (countdown.text != "" && seen.LastOrDefault() != countdown.text) seen.Add(countdown.text);
        Assert.Equal(new[] { "3", "2", "1" }, seen);
        h.Do("wait 0.5");
        Assert.Equal("Battle of the Void Loop", BGMManager.Instance.AUDIOSOURCE.clip.name);

        var bars = new HashSet<BeatBar>();
        // Integer division makes the step count 3600/97 = 37, times 10 = 370 steps. The distinct
        // bars seen must number from 2*9 = 18 to 2*11+4 = 26.
        for (int i = 0; i < 60 * 60 / 97 * 10; i++, Engine.Step()) bars.UnionWith(Engine.LiveComponents<BeatBar>());
        Assert.InRange(bars.Count, 2 * 9, 2 * 11 + 4);

        while (EnemyController.Instance.actionQueue.Peek().attackRange != EAttackRange.NONE) h.Beat(Answer());
        int misses = GameManager.Instance.missCount;
        h.OnBeat().Do("key Space");
        Assert.Equal(BeatResult.Perfect, BeatBarManager.Instance.lastBeatResult);
        Assert.Equal(1, (int)GameManager.Instance.comboIndex);
        h.Beat();
        Assert.Contains(Engine.LiveObjects, o => o.name.Contains("DamageText") && o.activeInHierarchy);
        h.Beat();
        Assert.Equal(misses + 1, (int)GameManager.Instance.missCount);
        Assert.Equal("0", Object("ComboText").GetComponent<Text>().text);

        h.Do("call UIGameManager.GamePause");
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Shown("PausePopup"));
        // The second GamePause and key H bring timeScale back to 1 with pitch 5. Eight seconds
        // then pass without a new miss, and key J clears isAutoMode.
        h.Do("call UIGameManager.GamePause", "key H");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(5f, BGMManager.Instance.AUDIOSOURCE.pitch);
        h.Do("wait 8");
        Assert.Equal(misses + 1, (int)GameManager.Instance.missCount);
        h.Do("key J");
        Assert.False(PlayerController.Instance.isAutoMode);
        NoExceptions();
    }

    [Fact]
    public void BeatsAreGradedByTheFrontBarsDistanceFromTheCentre()
    {
        var h = InBattle();
        var beats = BeatBarManager.Instance;
        BeatResult Tap(float x)
        {
            // Places the front bar x units from the centre and grades at once: 300 gives None, 150
            // Failed, 100 Good and 60 Nice. Only the beat left untapped at the end adds the second
            // miss.
            FrontBar().rectTransform.anchoredPosition3D = new Vector3(x, 0, 0);
            return beats.TryBeatButtonClick();
        }
        h.OnBeat();
        Assert.Equal(BeatResult.None, Tap(300));
        Assert.Equal(BeatResult.Failed, Tap(150));
        h.Beat();
        Assert.Equal(1, (int)GameManager.Instance.missCount);
        h.OnBeat();
        Assert.Equal(BeatResult.Nice, Tap(60));
        h.Beat().OnBeat();
        Assert.Equal(BeatResult.Good, Tap(100));
        h.Beat();
        Assert.Equal(1, (int)GameManager.Instance.missCount);
        h.Beat();
        Assert.Equal(2, (int)GameManager.Instance.missCount);
    }

    [Fact]
    public void AnEnemysPatternRefillsForItsLevelWhileFreezeAndFireStack()
    {
        var h = InBattle();
        var enemy = EnemyController.Instance;
        var freeze = GameManager.Instance.freezeObj;
        enemy.actionQueue.Clear();
        enemy.Action();
        // Action on a cleared queue refills it to 33. The two Freeze(1) calls stack, so the next
        // two Actions take nothing and the second hides the freeze object. The third Action takes
        // one entry, leaving 32.
        Assert.Equal(33, enemy.actionQueue.Count);
        enemy.Freeze(1);
        enemy.Freeze(1);
        Assert.True(freeze.activeSelf);
        Assert.Equal(EAttackRange.NONE, enemy.nowAttackRange);
        enemy.Action();
        Assert.True(freeze.activeSelf);
        enemy.Action();
        Assert.False(freeze.activeSelf);
        Assert.Equal(33, enemy.actionQueue.Count);
        enemy.Action();
        Assert.Equal(32, enemy.actionQueue.Count);

        enemy.FireDotDamage(2);
        enemy.FireDotDamage(2);
        // Two FireDotDamage(2) calls leave 18 hit points at once and 16 after 3.5 seconds, with
        // the fire particle stopped by then.
        Assert.Equal(18, enemy.health.nowHealthPoint);
        h.Do("wait 3.5");
        Assert.Equal(16, enemy.health.nowHealthPoint);
        Assert.False(GameManager.Instance.fireParticle.isPlaying);
    }
}
