/*
 * Drives the title, stage select, shop, purchase and gacha screens with Harness commands ("call",
 * "wait", "key", "drag"). Each test checks what is shown and what PlayerInfo holds. Restart
 * followed by reading PlayerInfo proves a choice was saved, and purchases complete only once
 * StandInStore.PaysForTests is set.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;
using static Harness;

public class MenuTests
{
    [Fact]
    public void TitleOptionsOpenAndCloseAndTheirSettingsAreSaved()
    {
        var h = InMenu();
        var grid = Object("OptionGrid").GetComponent<GridLayoutGroup>();
        h.Do("call UI_TitleSceneDirection.OptionOpen", "wait 0.15");
        // Spacing should ease from −220 toward 10 as −220 + 230·(2t − t²). With t = (10/60)/0.3 ≈
        // 0.556, 2t − t² ≈ 0.802, giving about −35.4, checked to one decimal place.
        float t = 10f / 60f / 0.3f;
        Assert.Equal(-220f + 230f * (2 * t - t * t), grid.spacing.y, 1);
        h.Do("wait 0.3");
        // When open, the grid has spacing 10 and bottom padding 200. OptionButton returns both to
        // −220 and 0 within half a second.
        Assert.Equal((10f, 200), (grid.spacing.y, grid.padding.bottom));
        Assert.True(Shown("OptionDim"));
        Object("OptionButton").GetComponent<Button>().onClick.Invoke();
        h.Do("wait 0.5");
        Assert.Equal((-220f, 0), (grid.spacing.y, grid.padding.bottom));
        Assert.False(Shown("OptionDim"));

        h.Do("call UI_TitleSceneDirection.SoundOff", "call UI_TitleSceneDirection.MusicOff",
            "call UI_TitleSceneDirection.OpenYT", "call UI_TitleSceneDirection.OpenMoreGame");
        Assert.True(AudioManager.Instance.sfxOff);
        Assert.False(AudioManager.Instance.bgmSource.isPlaying);
        Assert.Contains(Application.OpenedUrls, u => u.Contains("youtube.com"));
        Assert.Contains(Application.OpenedUrls, u => u.Contains("play.google.com"));
        // After Restart both sound flags must still be off, and the title shows SoundOnButton
        // rather than SoundOffButton.
        h.Restart().Do("wait 1");
        Assert.False(PlayerInfo.Instance.myData.isSoundOn || PlayerInfo.Instance.myData.isMusicOn);
        Assert.True(Shown("SoundOnButton") && !Shown("SoundOffButton"));
        NoExceptions();
    }

    [Fact]
    public void TrainingModeCostsNeitherSideHitPoints()
    {
        var h = InMenu().Do("call UIMainManager.SelectGo", "call UIMainManager.ChangeMode");
        // ChangeMode toggles PRACTICE and NORMAL, so the third call leaves PRACTICE for the battle
        // below.
        Assert.Equal(EGameMode.PRACTICE, PlayerInfo.Instance.SELECTEDGAMEMODE);
        Assert.True(Object("TrainingModeOff").activeSelf && Object("AdventureModeOn").activeSelf);
        h.Do("call UIMainManager.ChangeMode");
        Assert.Equal(EGameMode.NORMAL, PlayerInfo.Instance.SELECTEDGAMEMODE);
        h.Do("call UIMainManager.ChangeMode");
        h.ToBattle();
        // Presses Space only where Answer gives Space. Hits must land while both sides keep 3 and
        // 20 hit points.
        for (int i = 0; i < 8; i++) h.Beat(Answer() == "Space" ? "Space" : null);
        Assert.True(GameManager.Instance.hitCount > 0);
        Assert.Equal(3, PlayerHealth.nowHealthPoint);
        Assert.Equal(20, EnemyController.Instance.health.nowHealthPoint);
        NoExceptions();
    }

    [Fact]
    public void StageCardsShowProgressAndPlayTheUnlockChainOnce()
    {
        var h = InMenu();
        PlayerInfo.Instance.StageEasyClear(EEnemy.GOLEM, ERank.A);
        PlayerInfo.Instance.StageNormalWatchChain(EEnemy.GOLEM);
        PlayerInfo.Instance.StageNormalClear(EEnemy.GOLEM, ERank.B_M);
        PlayerInfo.Instance.myData.selectedWeapon = EWeapon.GOLD_FIRE;
        h.Do("call UIMainManager.SelectGo", "call UIMainManager.NormalGo", "wait 0.5");
        Assert.False(Shown("SkillContent"));
        GameObject Part(int slot, string field) => (GameObject)Field(Live<UI_StageSlot>(slot), field);
        // ERank.B_M must display as B-. Part reads the slot's private fields by name through
        // Field.
        Assert.Equal(("A", "B-"), (((Text)Field(Live<UI_StageSlot>(0), "easyRankText")).text, ((Text)Field(Live<UI_StageSlot>(0), "normalRankText")).text));
        Assert.True(Part(0, "hardLockObj").activeSelf && !Part(0, "hardButton").activeSelf);
        Assert.True(Part(1, "easyLockObj").activeSelf && !Part(1, "easyButton").activeSelf);
        Assert.True(Part(2, "faceChainObj").activeSelf && !Part(2, "easyButton").activeSelf);
        // During the two-second wait the unlock chain opens hard on slot 0 and easy on slot 1.
        // Fresh StageSlotData checks then show no watch-chain flag set, so the chain plays only
        // once.
        h.Do("wait 2");
        Assert.True(!Part(0, "hardLockObj").activeSelf && Part(0, "hardButton").activeSelf);
        Assert.True(!Part(1, "easyLockObj").activeSelf && Part(1, "easyButton").activeSelf && !Part(1, "faceChainObj").activeSelf);
        var golem = new StageSlotData { enemyType = EEnemy.GOLEM };
        var mushroom = new StageSlotData { enemyType = EEnemy.MUSHROOM };
        golem.Check();
        mushroom.Check();
        Assert.False(golem.isHardWatchChain || mushroom.isEasyWatchChain);
        h.Do("key A", "wait 2");
        Assert.True(Part(2, "easyLockObj").activeSelf && !Part(2, "easyButton").activeSelf);
        h.Do("call UIMainManager.NormalBack", "wait 1");
        Assert.True(Shown("Select") && !Shown("Loading"));

        // With GOLD_FIRE equipped SkillContent stays hidden, but Wood_Short shows it. Easy on slot
        // 1 then loads the mushroom battle with its song.
        PlayerInfo.Instance.myData.selectedWeapon = EWeapon.Wood_Short;
        h.Do("call UIMainManager.NormalGo", "wait 0.5");
        Assert.True(Shown("SkillContent"));
        h.Do("call UI_StageSlot#1.SelectEasy", "wait 4");
        Assert.Equal("GameScene", Engine.ActiveScene.name);
        Assert.IsType<MushroomController>(EnemyController.Instance);
        Assert.Equal("Black Rock Loop", BGMManager.Instance.AUDIOSOURCE.clip.name);
        NoExceptions();
    }

    [Fact]
    public void TheShopPreviewsACardDraggedUpAndUseEquipsIt()
    {
        var h = InMenu().Do("call UI_TitleSceneDirection.GoShop", "wait 1.5");
        Assert.Equal(19, Engine.LiveComponents<UI_ShopWeaponSlot>().Count());
        Assert.Equal("case_gold", ((Image)Field(Live<UI_ShopWeaponSlot>(12), "myWeaponCaseImage")).sprite.name);
        Assert.Equal(EWeaponSlotState.DONTHAVE, Live<UI_ShopWeaponSlot>(12).state);
        h.Do("drag Weapon#12 540 800");
        // A drag ending at y 800 selects nothing (END). One ending at y 1500 selects the card,
        // fills name, damage and price, and shows a black preview.
        Assert.Equal(EWeapon.END, UI_ShopGrid.Instance.selectWeaponType);
        h.Do("drag Weapon#12 540 1500", "wait 0.1");
        Assert.Equal(("Fire Sword", "4", "$ 1.99"), (Text("SelectedWeaponName"), Text("SelectedWeaponDamage"), Text("Price")));
        Assert.True(Shown("InappButton") && !Shown("UseButton"));
        var preview = Live<CharacterWeaponSlot>().GetComponentInChildren<SpriteRenderer>();
        Assert.Equal(("weapon_GOLD_FIRE", Color.black), (preview.sprite.name, preview.color));

        PlayerInfo.Instance.BuyWeapon(EWeapon.DARK);
        PlayerInfo.Instance.BuyWeapon(EWeapon.LIGHT);
        // With DARK and LIGHT bought, dragging slot 18 makes LEGENDARY owned. After reopening, no
        // button shows until a card is dragged, and Use must survive Restart.
        h.Do("drag Weapon#18 540 1500");
        Assert.True(PlayerInfo.Instance.IsHaveWeapon(EWeapon.LEGENDARY));
        Assert.True(Shown("UseButton"));
        h.Do("call UIMainManager.ShopBack", "wait 1", "call UIMainManager.ShopGo", "wait 1.5");
        Assert.False(Shown("UseButton") || Shown("InappButton"));
        h.Do("drag Weapon#18 540 1500", "call UI_ShopGrid.Use", "wait 1").Restart();
        Assert.Equal(EWeapon.LEGENDARY, PlayerInfo.Instance.myData.selectedWeapon);
        NoExceptions();
    }

    [Fact]
    public void PurchasesAreUnpaidUnlessTheStorePays()
    {
        // Without PaysForTests the purchase ends unpaid. A separate Commands writing to a
        // StringWriter shows Use is refused with output starting "! ".
        var h = InMenu().Do("call UI_TitleSceneDirection.GoShop", "wait 1.5", "drag Weapon#12 540 1500", "call UI_ShopGrid.InappBuy", "wait 0.5");
        Assert.False(Shown("InappLoading"));
        Assert.False(PlayerInfo.Instance.IsHaveWeapon(EWeapon.GOLD_FIRE));
        var refused = new System.IO.StringWriter();
        new Commands(refused).Execute("call UI_ShopGrid.Use");
        Assert.StartsWith("! ", refused.ToString());
        Assert.Equal(EWeapon.Wood_Short, PlayerInfo.Instance.myData.selectedWeapon);
        h.Do("call UIMainManager.Restore");
        Assert.True(Shown("InappLoading"));
        h.Do("wait 1.5");
        Assert.False(Shown("InappLoading"));

        StandInStore.PaysForTests = true;
        // Steps up to 2000 frames until both the weapon and ad removal are granted. The override
        // is cleared in finally so it does not outlive this test.
        WWW.ServerOverride = "http://127.0.0.1:9";
        try
        {
            h.Do("call UI_ShopGrid.InappBuy", "call UIMainManager.NoADs");
            for (int i = 0; i < 2000 && !(PlayerInfo.Instance.IsHaveWeapon(EWeapon.GOLD_FIRE) && PlayerInfo.Instance.myData.isRemoveADS); i++)
                Engine.Step();
        }
        finally { WWW.ServerOverride = null; }
        Assert.True(PlayerInfo.Instance.IsHaveWeapon(EWeapon.GOLD_FIRE));
        Assert.True(PlayerInfo.Instance.myData.isRemoveADS);
        Assert.False(Shown("NoAdsButton"));
        Assert.Equal(EWeaponSlotState.NOTUSED, Live<UI_ShopWeaponSlot>(12).state);
        NoExceptions();
    }

    [Fact]
    public void AChestCostsFiveHundredCoinsAndGrantsAWeapon()
    {
        var h = InMenu().Do("call UI_TitleSceneDirection.GoGacha", "wait 1", "call UI_Gacha.GetWeapon");
        // With no coins the chest shows the NeedMoreCoins popup and takes nothing. After adding
        // 600, one chest costs 500, leaving 100.
        Assert.True(Shown("NeedMoreCoins (Clone)"));
        Assert.Equal(0, (int)PlayerInfo.Instance.myData.coin);
        PlayerInfo.Instance.AddCoin(600);
        h.Do("call UI_Gacha.GetWeapon", "wait 1");
        Assert.Equal(100, (int)PlayerInfo.Instance.myData.coin);
        Assert.False(Shown("GachaButton") || Shown("OkayButton"));
        // Single demands exactly one weapon whose name matches the displayed one. After two
        // seconds the OK button and weapon show, and OKAY restores the chest view.
        var data = PlayerInfo.Instance.weaponDatalist.Single(w => w.weaponName == Text("GachaWeaponName"));
        Assert.True(PlayerInfo.Instance.IsHaveWeapon(data.weaponType));
        h.Do("wait 2");
        Assert.True(Shown("OkayButton") && Shown("GachaWeapon") && !Shown("Chest"));
        h.Do("call UI_Gacha.OKAY");
        Assert.True(Shown("GachaButton") && Shown("Chest") && !Shown("OkayButton"));
        NoExceptions();
    }
}
