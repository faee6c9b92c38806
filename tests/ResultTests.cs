/*
 * Plays battles to their end and checks the result screen: the win and loss panels, the score
 * breakdown and rank, coin rewards, saved stage clears, the one-battle bonus heart and ad display.
 * Tests reach a battle through InMenu or InBattle. They end it by script input or by dealing 1000
 * damage to the enemy, wait for the result, then assert on shown objects, texts and saved
 * PlayerInfo data.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Harness;

public class ResultTests
{
    [Fact]
    public void WinningShowsTheScoreSavesTheClearAndUnlocksTheNextLevel()
    {
        var h = InBattle().Do("key H", "wait 60");
        Assert.True(Shown("Score") && Shown("Success") && !Shown("Failed"));
        // The reward label is compared with the whole coin balance, so the profile must hold no
        // coins before this battle.
        Assert.Equal(PlayerInfo.Instance.myData.coin + " Get", Text("RewardGold"));
        var slot = new StageSlotData { enemyType = EEnemy.GOLEM };
        // A new StageSlotData for the golem fills itself through Check, so the asserts see the
        // saved clear rather than the state of the battle.
        slot.Check();
        Assert.True(slot.isEasyClear && slot.isNormalWatchChain);
        Assert.True(Shown("NextButton"));

        h.Do("call UIGameManager.GoNextLevel", "wait 1");
        Assert.Equal(EStageLevel.NORMAL, PlayerInfo.Instance.STAGELEVEL);
        Assert.Equal("30/30", Text("EnemyHPText"));
        h.Do("call UIGameManager.GamePause", "call UIGameManager.GoMainScene", "wait 2");
        Assert.True(Shown("Normal") && Shown("StageGrid"));
        NoExceptions();
    }

    [Fact]
    public void LosingShowsTheFailedPanel()
    {
        var h = InBattle();
        while (!PlayerController.Instance.IsDie()) h.Beat(Answer() == "Space" ? "Space" : null);
        h.Do("wait 4");
        Assert.True(Shown("Failed") && !Shown("Success") && !Shown("NextButton"));
        h.Do("call UIGameManager.GoReplay", "wait 1");
        Assert.Equal(3, PlayerHealth.nowHealthPoint);
        NoExceptions();
    }

    /// <summary>
    /// Sets the counters and the play time that the result screen reports, then kills the enemy.
    /// playTime has no public setter here, so its auto-property backing field is written by
    /// reflection. Renaming the property or giving it a body would make GetField return null.
    /// </summary>
    static void Finish(int hits, int misses, int counters, float time)
    {
        GameManager.Instance.hitCount = hits;
        GameManager.Instance.missCount = misses;
        GameManager.Instance.counterCount = counters;
        typeof(GameManager).GetField("<playTime>k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(GameManager.Instance, time);
        EnemyController.Instance.Hit(1000);
    }

    [Fact]
    public void TheScoreSetsRankTimeAndRewardAndAClearedLevelPaysAFifth()
    {
        var h = InBattle();
        Finish(hits: 1, misses: 2, counters: 0, time: 65.25f);
        h.Do("wait 5");
        // 65.25 s formats as 01:05.25, and counters show as a count out of 5. The second run's 9
        // counters show as 5 / 5, so the display caps at 5.
        Assert.Equal(("01:05.25", "1", "2", "0 / 5"), (Text("Time"), Text("HitCount"), Text("MissCount"), Text("CounterCount")));
        Assert.Equal("rank_A", Object("Rank").GetComponent<Image>().sprite.name);
        Assert.True(Shown("Minus") && !Shown("Plus"));
        Assert.Equal(85, (int)PlayerInfo.Instance.myData.coin);

        h.Do("call UIGameManager.GoReplay", "wait 4");
        Finish(hits: 0, misses: 0, counters: 9, time: 1f);
        h.Do("wait 5");
        Assert.Equal("5 / 5", Text("CounterCount"));
        Assert.Equal("rank_S", Object("Rank").GetComponent<Image>().sprite.name);
        // Replaying the level after it is cleared adds only 20 coins on top of the first reward of
        // 85, and the saved easy rank rises to S.
        Assert.Equal(85 + 20, (int)PlayerInfo.Instance.myData.coin);
        var slot = new StageSlotData { enemyType = EEnemy.GOLEM };
        slot.Check();
        Assert.Equal(ERank.S, slot.easyClearRank);
    }

    [Fact]
    public void TheBonusHeartFromARewardedVideoLastsOneBattle()
    {
        var h = InMenu().Do("call UIMainManager.SelectGo", "call UIMainManager.NormalGo", "wait 1", "call UI_NormalSceneDirection.ShowADBonusHeart", "wait 1");
        Assert.Equal("x3", Text("BonusHeartText"));
        h.Do("call UI_StageSlot#0.SelectEasy", "wait 1");
        Assert.Equal(6, PlayerHealth.nowHealthPoint);
        Assert.True(Shown("Heart6"));
        EnemyController.Instance.Hit(1000);
        h.Do("wait 4", "call UIGameManager.GoReplay", "wait 1");
        Assert.Equal(3, PlayerHealth.nowHealthPoint);
        NoExceptions();
    }

    [Fact]
    public void AdsShowInBattleAndWithResultsUntilTheyAreRemoved()
    {
        var h = InBattle();
        Assert.True(IronSource.Agent.BannerShown);
        EnemyController.Instance.Hit(1000);
        h.Do("wait 4");
        // Exactly one interstitial follows the result, on top of the banner shown during the
        // battle.
        Assert.Equal(1, IronSource.Agent.InterstitialsShown);

        PlayerInfo.Instance.myData.isRemoveADS = true;
        PlayerInfo.Instance.SaveData();
        h.Do("call UIGameManager.GoMainScene", "wait 1").Restart();
        h.Do("wait 1", "call UIMainManager.SelectGo", "call UIMainManager.NormalGo", "wait 3", "call UI_StageSlot#0.SelectNormal", "wait 4");
        Assert.False(IronSource.Agent.BannerShown);
        EnemyController.Instance.Hit(1000);
        h.Do("wait 4");
        // After the restart the interstitial count reads 0, and the saved isRemoveADS flag keeps
        // both the banner and the interstitial off.
        Assert.Equal(0, IronSource.Agent.InterstitialsShown);
        NoExceptions();
    }
}
