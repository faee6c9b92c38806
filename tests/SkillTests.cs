/*
 * Checks weapon skills in battle. BattleWith stores the chosen weapon in the profile, optionally
 * switches to practice mode, and starts a battle. The tests then call the Weapon's actions
 * directly and read the skill gauge from the SkillGaugeTop image.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Harness;

public class SkillTests
{
    static Harness BattleWith(EWeapon weapon, bool practice = false)
    {
        var h = InMenu();
        PlayerInfo.Instance.myData.selectedWeapon = weapon;
        if (practice) h.Do("call UIMainManager.SelectGo", "call UIMainManager.ChangeMode");
        return h.ToBattle();
    }

    /// <summary>
    /// Fill amount of the gauge's top image. It reads 0 once six fills have charged the skill and 1
    /// right after the skill fires.
    /// </summary>
    static float Gauge => Object("SkillGaugeTop").GetComponent<Image>().fillAmount;

    [Fact]
    public void TheDarkSwordsFeverBurstHitsFifteenTimes()
    {
        var h = BattleWith(EWeapon.DARK, practice: true);
        // Answers each beat correctly until fifteen counters land, capped at 30 beats. Afterwards
        // the music pitch must be back at 1.
        for (int i = 0; i < 30 && GameManager.Instance.counterCount < 15; i++) h.Beat(Answer());
        Assert.Equal(15, (int)GameManager.Instance.counterCount);
        Assert.Equal(1f, BGMManager.Instance.AUDIOSOURCE.pitch);
        Assert.Equal(20, EnemyController.Instance.health.nowHealthPoint);
        NoExceptions();
    }

    [Theory]
    [InlineData(EWeapon.GOLD_FIRE)]
    [InlineData(EWeapon.GOLD_GOLD)]
    [InlineData(EWeapon.GOLD_HEART)]
    [InlineData(EWeapon.GOLD_ICE)]
    [InlineData(EWeapon.LIGHT)]
    public void ASkillFillsItsGaugeThenFiresOnceAndEmptiesIt(EWeapon type)
    {
        var h = BattleWith(type);
        var weapon = Live<Weapon>();
        var enemy = EnemyController.Instance;
        void Fill()
        {
            // The ice weapon charges on an attack followed by a dodge, and the others on a dodge
            // followed by an attack.
            if (type == EWeapon.GOLD_ICE) { weapon.AttackAction(); weapon.DodgeAction(); }
            else { weapon.DodgeAction(); weapon.AttackAction(); }
        }
        for (int i = 0; i < 4; i++) Fill();
        Assert.Equal(0.2f, Gauge, 3);
        // Firing with the gauge at 0.2 must have no effect, so the reading stays the same.
        weapon.SkillAction();
        Assert.Equal(0.2f, Gauge, 3);
        Fill();
        Fill();
        Assert.Equal(0f, Gauge);

        // Losing a heart first lets the heart skill show its effect as health back at 3. The coin
        // snapshot lets the gold skill's gain be measured as 3 or 4.
        PlayerHealth.HitMe(1);
        int coins = PlayerInfo.Instance.myData.coin;
        weapon.SkillAction();
        Assert.Equal(1f, Gauge);
        h.Do("wait 1.5");
        switch (type)
        {
            case EWeapon.GOLD_FIRE:
                Assert.Equal(18, enemy.health.nowHealthPoint);
                Assert.True(GameManager.Instance.fireParticle.isPlaying);
                break;
            case EWeapon.GOLD_GOLD:
                Assert.InRange(PlayerInfo.Instance.myData.coin - coins, 3, 4);
                break;
            case EWeapon.GOLD_HEART:
                Assert.Equal(3, PlayerHealth.nowHealthPoint);
                break;
            case EWeapon.GOLD_ICE:
                Assert.True(GameManager.Instance.freezeObj.activeSelf);
                break;
            case EWeapon.LIGHT:
                Assert.Equal(5, (int)Field(PlayerController.Instance, "criticalBuffCount"));
                break;
        }
        NoExceptions();
    }
}
