/*
 * Starts from a fresh Harness and checks first-run behaviour: the default saved profile, the
 * one-time trip to the tutorial, settings that outlast a restart, and stage clears read back from
 * storage.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static Harness;

public class StartTests
{
    [Fact]
    public void FirstStartSavesTheProfileAndSendsThePlayerToTheTutorialOnce()
    {
        var h = new Harness();
        // A new profile owns and selects Wood_Short, has a 0.2 sync offset and holds no coins.
        var data = PlayerInfo.Instance.myData;
        Assert.True(PlayerInfo.Instance.IsHaveWeapon(EWeapon.Wood_Short));
        Assert.Equal(EWeapon.Wood_Short, data.selectedWeapon);
        Assert.Equal(0.2f, data.syncOffset);
        Assert.Equal(0, (int)data.coin);
        h.Do("wait 1");
        Assert.Equal("TutorialScene", Engine.ActiveScene.name);
        Assert.IsType<MushroomController>(EnemyController.Instance);
        Assert.Equal(6, EnemyController.Instance.health.maxHealthPoint);

        // Leaving the tutorial and turning music off before Restart checks the next start. It must
        // skip the tutorial, land on the title, keep the music off and show one more
        // cross-promotion ad.
        h.Do("call UITutorialManager.GoMainScene", "wait 1", "call UI_TitleSceneDirection.MusicOff");
        int ads = Percent.CrossPromotion.AdsShown;
        h.Restart().Do("wait 1");
        Assert.Equal("MainScene", Engine.ActiveScene.name);
        Assert.True(Shown("Title"));
        Assert.False(PlayerInfo.Instance.myData.isMusicOn);
        Assert.False(AudioManager.Instance.bgmSource.isPlaying);
        Assert.Equal(ads + 1, Percent.CrossPromotion.AdsShown);
        NoExceptions();
    }

    [Fact]
    public void StageClearsAndRanksAreReadBackFromStorage()
    {
        new Harness();
        PlayerInfo.Instance.StageEasyClear(EEnemy.MUSHROOM, ERank.B);
        // The later C clear must not replace the earlier B. One easy clear also sets
        // isNormalWatchChain, while isNormalClear stays false.
        PlayerInfo.Instance.StageEasyClear(EEnemy.MUSHROOM, ERank.C);
        var slot = new StageSlotData { enemyType = EEnemy.MUSHROOM };
        slot.Check();
        Assert.True(slot.isEasyClear);
        Assert.False(slot.isNormalClear);
        Assert.Equal(ERank.B, slot.easyClearRank);
        Assert.True(slot.isNormalWatchChain);
    }
}
