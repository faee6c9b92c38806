/*
 * Builds the main menu scene from code in two passes: Managers creates the long-lived managers and
 * the shared prefabs they hand out, then Menu builds the canvas of menu screens. The weapons table
 * is the single source of weapon data, and each row becomes a WeaponData entry on PlayerInfo with
 * its sprite and a model prefab. UIMainManager is created before the screens so their buttons can
 * target its methods, but it receives the screen objects only at the end of Menu, once they all
 * exist. Each screen builder returns the object or component that Menu needs for that last wiring.
 */
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using EZObjectPools;
using Percent.Event;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static Build;

/// <summary>
/// MainScene as the Unity scene holds it: the persistent managers with their data, then the menu
/// screens that UIMainManager switches.
/// </summary>
public static class MainScene
{
    /// <summary>
    /// Each row is one weapon. Damage rises with class, from 1 for practice weapons to 7 for the
    /// legendary one; critical is stored as criticalPercent; and a price above zero marks an in-app
    /// item, so GOLD_FIRE at 1.99 is one while LEGENDARY at 0 is not.
    /// </summary>
    static readonly (EWeapon type, string name, EWeaponClass weaponClass, int damage, float critical, float price, string content)[] weapons =
    {
        (EWeapon.Wood_Short, "Wooden Sword", EWeaponClass.NORMAL, 1, 20, 0, "A short practice sword."),
        (EWeapon.Wood_Long, "Long Wooden Sword", EWeaponClass.NORMAL, 1, 25, 0, "A longer practice sword."),
        (EWeapon.Iron_Short, "Iron Sword", EWeaponClass.NORMAL, 2, 20, 0, "A plain iron blade."),
        (EWeapon.Iron_Long, "Long Iron Sword", EWeaponClass.NORMAL, 2, 25, 0, "A long iron blade."),
        (EWeapon.Broom, "Broom", EWeaponClass.NORMAL, 1, 30, 0, "Sweeps enemies away."),
        (EWeapon.Candy, "Candy Cane", EWeaponClass.NORMAL, 2, 20, 0, "Sweet but hard."),
        (EWeapon.Sign, "Signpost", EWeaponClass.NORMAL, 2, 20, 0, "Points the way, then hits."),
        (EWeapon.Umbrella, "Umbrella", EWeaponClass.NORMAL, 2, 25, 0, "Rain or shine."),
        (EWeapon.SILVER_01, "Silver Sword", EWeaponClass.SILVER, 3, 20, 0, "A silver blade."),
        (EWeapon.SILVER_02, "Silver Saber", EWeaponClass.SILVER, 3, 25, 0, "A curved silver blade."),
        (EWeapon.SILVER_03, "Silver Rapier", EWeaponClass.SILVER, 3, 30, 0, "A thin silver blade."),
        (EWeapon.SILVER_AXE, "Silver Axe", EWeaponClass.SILVER, 4, 20, 0, "A heavy silver axe."),
        (EWeapon.GOLD_FIRE, "Fire Sword", EWeaponClass.GOLD, 4, 20, 1.99f, "Sets the enemy on fire."),
        (EWeapon.GOLD_GOLD, "Gold Sword", EWeaponClass.GOLD, 4, 20, 1.99f, "Strikes coins out of enemies."),
        (EWeapon.GOLD_HEART, "Heart Sword", EWeaponClass.GOLD, 4, 20, 1.99f, "Heals a heart."),
        (EWeapon.GOLD_ICE, "Ice Sword", EWeaponClass.GOLD, 4, 20, 1.99f, "Dodges charge a freeze."),
        (EWeapon.LIGHT, "Light Sword", EWeaponClass.LIGHT, 5, 25, 4.99f, "Critical hits come in a row."),
        (EWeapon.DARK, "Dark Sword", EWeaponClass.DARK, 5, 25, 4.99f, "Unleashes a fever burst."),
        (EWeapon.LEGENDARY, "Legendary Sword", EWeaponClass.LEGENDARY, 7, 30, 0, "Light and dark as one."),
    };

    public static void Build()
    {
        // Managers runs first so the persistent objects exist before the menu screens are built.
        Managers();
        Menu();
    }

    static void Managers()
    {
        // PlayerInfo gets one profile sprite per enemy type, and the eye enemy's sprite is passed
        // as tentaclopsProfileSprite.
        var info = Go("PlayerInfo").Add<PlayerInfo>(
            "golemProfileSprite", Sprite("profile_golem"), "ballProfileSprite", Sprite("profile_ball_blue"),
            "mushroomProfileSprite", Sprite("profile_mushroom"), "tentaclopsProfileSprite", Sprite("profile_eye"),
            "slimeProfileSprite", Sprite("profile_slime"), "mushroomChefProfileSprite", Sprite("profile_mushroom_chef"),
            "ballRedProfileSprite", Sprite("profile_ball_red"));
        // Entries are added in table order, so an entry's position in weaponDatalist matches its
        // row here. Its sprite name is "weapon_" plus the enum name, for example
        // "weapon_Wood_Short".
        foreach (var w in weapons)
            info.weaponDatalist.Add(new WeaponData
            {
                weaponType = w.type, weaponName = w.name, weaponClass = w.weaponClass, damage = w.damage,
                criticalPercent = w.critical, isInappItem = w.price > 0, inappPrice = w.price, content = w.content,
                weaponSprite = Sprite("weapon_" + w.type), weaponPrefabsSrc = WeaponPrefab(w.type),
            });

        // FrontUI gets two CanvasGroups, the loading screen and the overlay labelled as connecting
        // to the store, plus a TouchBlock object.
        var front = Go("FrontUI");
        var loading = Go("Loading", front).AddComponent<CanvasGroup>();
        Picture(loading.gameObject, "LoadingScreen", "loading");
        var inappLoading = Go("InappLoading", front, false).AddComponent<CanvasGroup>();
        Label(inappLoading.gameObject, "InappLoadingText", "Connecting to the store...");
        front.Add<FrontUI>("loadingGroup", loading, "inappLoadingGroup", inappLoading, "touchBlockObj", Go("TouchBlock", front));

        // The starting stage data: a golem with 20 HP, the Battle song and a reward of 100 gold.
        Go("StageDataManager").Add<StageDataManager>("stageData",
            new StageData { enemyType = EEnemy.GOLEM, enemyHp = 20, songType = ESong.Battle, rewardGold = 100 });
        Go("SongDataManager").Add<SongDataManager>();
        // The analytics component is kept so ADManager can receive it as googleAnalytics.
        var analytics = Go("GAv3").Add<GoogleAnalyticsV3>();
        Go("ADManager").Add<ADManager>("googleAnalytics", analytics);
        var iap = Go("IapManager");
        iap.AddComponent<PercentTracker>();
        // Each pair names an IapManager field and the string set on it; for example inapp_sword_01
        // gets "sword_fire".
        iap.Add<IapManager>("inapp_no_ads", "no_ads", "inapp_sword_01", "sword_fire", "inapp_sword_02", "sword_gold",
            "inapp_sword_03", "sword_heart", "inapp_sword_04", "sword_ice",
            "inapp_legend_sword_01", "legend_sword_dark", "inapp_legend_sword_02", "legend_sword_light");
        Go("FaceBookManager").Add<FaceBookManager>();

        // Three pools are built as children, each named after its pool and holding a size of 10
        // for its template; ObjectPoolManager is added to the parent only after they exist.
        var pools = Go("ObjectPoolManager");
        Pool(pools, "GoldCanvas", GoldCanvasPrefab());
        Pool(pools, "DamageCanvas", DamageCanvasPrefab("DamageText"));
        Pool(pools, "CriticalDamageCanvas", DamageCanvasPrefab("CriticalDamageText"));
        pools.Add<ObjectPoolManager>();

        // The curve starts at 0 with slope 2 and ends at 1 with slope 0, which gives exactly the
        // quadratic ease-out 1-(1-t)^2; for example it reaches 0.75 at t = 0.5.
        Go("MyAnimationCurve").Add<MyAnimationCurve>("outQuad", new AnimationCurve(new Keyframe(0, 0, 0, 2), new Keyframe(1, 1, 0, 0)));
    }

    /// <summary>The equipped weapon's model, with the skill its name suggests.</summary>
    static GameObject WeaponPrefab(EWeapon type)
    {
        // The model holds a Sprite child with the weapon sprite and a Weapon component that
        // records its type.
        var go = Go("Weapon_" + type);
        Go("Sprite", go).AddComponent<SpriteRenderer>().sprite = Sprite("weapon_" + type);
        go.Add<Weapon>("myWeaponType", type);
        // Only gold, light, dark and legendary weapons get a skill. DARK and LEGENDARY share
        // Skill_Fever, and normal and silver weapons fall to null.
        WeaponSkill skill = type switch
        {
            EWeapon.GOLD_FIRE => go.AddComponent<Skill_Fire>(),
            EWeapon.GOLD_GOLD => go.AddComponent<Skill_Gold>(),
            EWeapon.GOLD_HEART => go.AddComponent<Skill_Heal>(),
            EWeapon.GOLD_ICE => go.AddComponent<Skill_Ice>(),
            EWeapon.LIGHT => go.AddComponent<Skill_Critical>(),
            EWeapon.DARK or EWeapon.LEGENDARY => go.AddComponent<Skill_Fever>(),
            _ => null,
        };
        // A Unity object converts to false when null, so only a weapon with a skill gets an icon,
        // named "skill_" plus the type, for example "skill_GOLD_ICE".
        if (skill) Wire(skill, "skillIcon", Sprite("skill_" + type));
        return Engine.MakeAsset(go);
    }

    /// <summary>
    /// Each pool is a child of the manager object and carries the same name as its pool.
    /// </summary>
    static void Pool(GameObject manager, string name, GameObject template) =>
        Go(name, manager).Add<EZObjectPool>("PoolName", name, "Template", template, "PoolSize", 10);

    /// <summary>
    /// Serves both the normal and the critical damage number, which differ only by root name; the
    /// root gets a Rigidbody2D and the text an Outline.
    /// </summary>
    static GameObject DamageCanvasPrefab(string name)
    {
        var go = Go(name, (Transform)null, false);
        var text = Label(go, "Text", "0");
        go.Add<DamageCanvas>("textRigid", go.AddComponent<Rigidbody2D>(), "damageText", text,
            "damageTextOutline", text.gameObject.AddComponent<Outline>(), "textTrans", text.transform);
        return Engine.MakeAsset(go);
    }

    static GameObject GoldCanvasPrefab()
    {
        // The gold template is a coin Image plus a Rigidbody2D on the root, and both are handed to
        // GoldCanvas.
        var go = Go("Gold", (Transform)null, false);
        var coin = Picture(go, "Coin", "coin");
        go.Add<GoldCanvas>("myRigid", go.AddComponent<Rigidbody2D>(), "goldTrans", coin.transform, "goldImage", coin);
        return Engine.MakeAsset(go);
    }

    static void Menu()
    {
        // Uses the same 1080 by 1920 canvas size as the battle canvas.
        var canvas = Go("MainCanvas");
        canvas.AddComponent<Canvas>();
        ((RectTransform)canvas.transform).sizeDelta = new Vector2(1080, 1920);

        // Created first with no fields set, so every screen below can wire its buttons to its
        // methods; the Wire call at the end of Menu fills its fields.
        var main = Go("UIMainManager").AddComponent<UIMainManager>();
        var top = Go("TopUI", canvas, false);
        // The coin counter sits on the canvas, and UI_Coin is added after its icon and text exist.
        var coins = Go("CoinUI", canvas);
        Picture(coins, "CoinIcon", "coin");
        Label(coins, "CoinText", "0");
        coins.AddComponent<UI_Coin>();

        var title = Title(canvas, main);
        // The select screen offers the four modes plus a back button.
        var select = Go("Select", canvas, false);
        Label(select, "SelectTitle", "Select");
        OnClick(Button(select, "AdventureButton", "Adventure"), main.NormalGo);
        OnClick(Button(select, "InfinityButton", "Infinity"), main.GoSceneInfinityMode);
        OnClick(Button(select, "ShopButton", "Shop"), main.ShopGo);
        OnClick(Button(select, "SyncButton", "Sync"), main.GoSceneSyncCheck);
        OnClick(Button(select, "SelectBackButton", "Back"), main.SelectBack);
        // The mode toggles come in On and Off pairs that all call ChangeMode, and each label shows
        // the state opposite to its name; for example AdventureModeOff reads "Adventure: ON".
        var adventureOn = OnClick(Button(select, "AdventureModeOn", "Adventure: OFF", false), main.ChangeMode);
        var adventureOff = OnClick(Button(select, "AdventureModeOff", "Adventure: ON"), main.ChangeMode);
        var trainingOn = OnClick(Button(select, "TrainingModeOn", "Training: OFF"), main.ChangeMode);
        var trainingOff = OnClick(Button(select, "TrainingModeOff", "Training: ON", false), main.ChangeMode);
        var normal = Normal(canvas, main);
        // Shop returns both its screen and its UI_ShopGrid, which UIMainManager receives as
        // weaponGrid.
        var (shop, grid) = Shop(canvas, main);
        var gacha = Gacha(canvas, main);
        // The character preview repeats the battle player's Character sprite and WeaponSlot.
        var model = Go("CharacterModel", canvas);
        Go("Character", model).AddComponent<SpriteRenderer>().sprite = Sprite("character");
        Go("WeaponSlot", model).AddComponent<CharacterWeaponSlot>();

        // title is passed twice, as titleObj and as titleScene.
        Wire(main, "topUIObj", top, "adventureModeOnObj", adventureOn,
            "adventureModeOffObj", adventureOff, "traningModeOnObj", trainingOn, "traningModeOffObj", trainingOff,
            "titleObj", title, "selectObj", select, "normalObj", normal, "shopObj", shop, "gachaObj", gacha,
            "characterModelObj", model, "titleScene", title, "weaponGrid", grid, "coinTopUIObj", coins);
    }

    static GameObject Title(GameObject canvas, UIMainManager main)
    {
        // The title screen holds the start, ads and restore buttons, its decorations and the
        // options grid, and UI_TitleSceneDirection is wired last to all of them.
        var title = Go("Title", canvas);
        Label(title, "Logo", "RHYTHM BATTLE");
        OnClick(Button(title, "StartButton", "Start"), main.SelectGo);
        var noAds = OnClick(Button(title, "NoAdsButton", "Remove Ads"), main.NoADs);
        OnClick(Button(title, "RestoreButton", "Restore purchases"), main.Restore);
        var shop = Button(title, "TitleShopButton", "Shop");
        var wheelBig = Picture(title, "WheelBig", "wheel_big");
        var wheelSmall = Picture(title, "WheelSmall", "wheel_small");
        var left = Picture(title, "LeftWeapon", "title_weapon");
        var right = Picture(title, "RightWeapon", "title_weapon");
        var box = Picture(title, "GachaBox", "box_close");
        var black = Picture(title, "OptionDim", "dim");
        // The dim picture starts as fully transparent black.
        black.color = new Color(0f, 0f, 0f, 0f);
        // The four option tiles go under a GridLayoutGroup passed as optionGrid, and their order
        // here is the order of optionImages.
        var grid = Go("OptionGrid", title).AddComponent<GridLayoutGroup>();
        var sound = Picture(grid.gameObject, "OptionSound", "option");
        var music = Picture(grid.gameObject, "OptionMusic", "option");
        var video = Picture(grid.gameObject, "OptionVideo", "option");
        var more = Picture(grid.gameObject, "OptionMoreGames", "option");
        // Sound and music each get an On and an Off button whose labels read the opposite state,
        // the same pattern as the mode toggles.
        var soundOn = Button(sound.gameObject, "SoundOnButton", "Sound: OFF");
        var soundOff = Button(sound.gameObject, "SoundOffButton", "Sound: ON");
        var musicOn = Button(music.gameObject, "MusicOnButton", "Music: OFF");
        var musicOff = Button(music.gameObject, "MusicOffButton", "Music: ON");
        Label(video.gameObject, "VideoText", "Video");
        Label(more.gameObject, "MoreGamesText", "More games");
        // A UI Button component is added to the object that Button returns, and that component is
        // passed as optionButton.
        var optionButton = Button(title, "OptionButton", "Options").AddComponent<UnityEngine.UI.Button>();
        var direction = title.Add<UI_TitleSceneDirection>("noadsButtonObj", noAds, "blackImage", black, "optionGrid", grid,
            "optionImages", Array(sound, music, video, more), "optionButton", optionButton,
            "wheelBigTrans", wheelBig.transform, "wheelSmallTrans", wheelSmall.transform,
            "leftWeaponTrans", left.transform, "rightWeaponTrans", right.transform, "boxImage", box,
            "boxOpen", Sprite("box_open"), "boxClose", Sprite("box_close"),
            "soundOn", soundOn, "soundOff", soundOff, "musicOn", musicOn, "musicOff", musicOff);
        // Clicks are wired after UI_TitleSceneDirection exists because its methods are the
        // targets; the gacha box picture itself is clickable and calls GoGacha.
        OnClick(shop, direction.GoShop);
        OnClick(box.gameObject, direction.GoGacha);
        OnClick(soundOn, direction.SoundOn);
        OnClick(soundOff, direction.SoundOff);
        OnClick(musicOn, direction.MusicOn);
        OnClick(musicOff, direction.MusicOff);
        OnClick(video.gameObject, direction.OpenYT);
        OnClick(more.gameObject, direction.OpenMoreGame);
        return title;
    }

    static GameObject Normal(GameObject canvas, UIMainManager main)
    {
        // The adventure screen holds the back button, stage logo, bonus heart counter with its ad
        // button, the equipped weapon with its skill text, and then the stage grid.
        var normal = Go("Normal", canvas, false);
        OnClick(Button(normal, "NormalBackButton", "Back"), main.NormalBack);
        var back = Picture(normal, "NormalBack", "normal_back");
        var logo = Label(normal, "StageLogo", "Adventure");
        var heart = Picture(normal, "BonusHeart", "heart");
        var bonusText = Label(heart.gameObject, "BonusHeartText", "x0");
        var adButton = Button(normal, "BonusAdButton", "Watch an ad: +3 hearts");
        // A UI Button is added to the ad button object, with its Image as the target graphic, and
        // handed over as bonusADBtn.
        var button = adButton.AddComponent<UnityEngine.UI.Button>();
        button.targetGraphic = adButton.GetComponent<Image>();
        var weapon = Picture(normal, "EquippedWeapon", null);
        var damage = Label(normal, "WeaponDamage", "0");
        var skill = Go("SkillContent", normal);
        var skillText = Label(skill, "SkillContentText", "");
        var direction = normal.Add<UI_NormalSceneDirection>("normalBackTrans", back.transform, "stageLogoTrans", logo.transform,
            "rectMaskTrans", Go("RectMask", normal).transform, "rectMaskDeckTrans", Go("RectMaskDeck", normal).transform,
            "bonusHeartTrans", heart.transform, "damageText", damage, "bonusHeartText", bonusText, "bonusADBtn", button,
            "skillcontentObj", skill, "skillcontentText", skillText, "weaponImage", weapon);
        OnClick(adButton, direction.ShowADBonusHeart);

        var grid = Go("StageGrid", normal);
        var soon = Label(grid, "ComingSoon", "Coming soon");
        // The grid holds the stage slot template and the transform of the "Coming soon" label.
        grid.Add<UI_StageGrid>("stageSlotSrc", StageSlotPrefab(), "commingsoon", soon.transform);
        return normal;
    }

    static GameObject StageSlotPrefab()
    {
        // fields collects name and value pairs as each part is built, and a single Wire at the end
        // sets them all on UI_StageSlot.
        var slot = Go("StageSlot");
        // The component is added first because the level buttons and the reward button target its
        // methods.
        var component = slot.AddComponent<UI_StageSlot>();
        var name = Label(slot, "Name", "");
        var profile = Picture(slot, "Profile", null);
        var fields = new List<object> { "nameText", name, "profileImage", profile };
        var levels = new (string, EStageLevel, UnityAction)[]
            { ("easy", EStageLevel.EASY, component.SelectEasy), ("normal", EStageLevel.NORMAL, component.SelectNormal), ("hard", EStageLevel.HARD, component.SelectHard) };
        foreach (var (level, stageLevel, select) in levels)
        {
            // The capitalised level name names the objects, so "easy" gives EasyButton, EasyLock,
            // EasyRank and EasyChain, while the lowercase form names the fields, such as
            // easyButton and easyLockObj.
            string upper = char.ToUpper(level[0]) + level.Substring(1);
            var button = OnClick(Button(slot, upper + "Button", upper), select);
            var lockObj = Picture(slot, upper + "Lock", "lock").gameObject;
            var rank = Go(upper + "Rank", slot);
            var rankText = Label(rank, upper + "RankText", "");
            var chain = Go(upper + "Chain", lockObj);
            // The chain's "Do" clip lasts 1 second and carries five time and name pairs, from
            // ChainAudio01 at 0.05 to ChainUnLock02 at 0.9.
            chain.AddComponent<Animator>().clips.Add(Clip("Do", 1f, (0.05f, "ChainAudio01"), (0.25f, "ChainAudio02"),
                (0.45f, "ChainUnLock"), (0.5f, "DoIt"), (0.9f, "ChainUnLock02")));
            // The chain sits under the lock, starts with the closed chain picture, and is given
            // both the lock object and the level's button.
            var chainDir = chain.Add<ChainAnimDir>("offImage", Picture(chain, upper + "ChainOff", "chain"),
                "onImage", Picture(chain, upper + "ChainOn", "chain_open", false), "myLockObj", lockObj, "myUnLockObj", button);
            // myLevel is set directly rather than through Wire.
            chainDir.myLevel = stageLevel;
            fields.AddRange(new object[] { level + "Button", button, level + "LockObj", lockObj, level + "RankText", rankText,
                level + "RankObj", rank, level + "Chain", chainDir });
        }
        var faceChain = Picture(slot, "FaceChain", "chain_face").gameObject;
        // The face chain's clip has a single DoIt entry at 0.5 seconds.
        faceChain.AddComponent<Animator>().clips.Add(Clip("Do", 1f, (0.5f, "DoIt")));
        // OnClick returns the object it wired, so reward is both the click target and the parent
        // of the reward image and text.
        var reward = OnClick(Go("RewardButton", slot, false), component.ReceiveReward);
        fields.AddRange(new object[] { "faceChainObj", faceChain, "profileChain", faceChain.Add<ProfileChainDir>("myProfileImage", profile),
            "rewardBtnObj", reward, "rewardImage", Picture(reward, "RewardImage", "coin"), "rewardText", Label(reward, "RewardText", "") });
        Wire(component, fields.ToArray());
        return Engine.MakeAsset(slot);
    }

    static (GameObject, UI_ShopGrid) Shop(GameObject canvas, UIMainManager main)
    {
        // The shop screen holds a back button, logo, backdrop and cover under
        // UI_ShopSceneDirection, and then the weapon grid.
        var shop = Go("Shop", canvas, false);
        OnClick(Button(shop, "ShopBackButton", "Back"), main.ShopBack);
        var logo = Label(shop, "StoreLogo", "Shop");
        var back = Picture(shop, "StoreBack", "store_back");
        var black = Picture(shop, "StoreCover", "dim");
        shop.Add<UI_ShopSceneDirection>("storeLogoTrans", logo.transform, "storeBackTrans", back.transform,
            "rectMaskTrans", Go("RectMask", shop).transform, "rectMaskDeckTrans", Go("RectMaskDeck", shop).transform, "blackImg", black);

        var grid = Go("ShopGrid", shop);
        var blank = Go("Blank", grid);
        // Blank and the two BlankLast objects are grid children whose transforms go to UI_ShopGrid
        // as blankTrans and blankLasts.
        var blankLasts = Array(Go("BlankLast1", grid).transform, Go("BlankLast2", grid).transform);
        var drag = Picture(shop, "DragImage", null, false);
        var use = Button(shop, "UseButton", "Use");
        var inapp = Button(shop, "InappButton", "Buy");
        var component = grid.Add<UI_ShopGrid>("slotSrcObj", ShopSlotPrefab(), "dragImageTrans", drag.transform, "dragImage", drag,
            "useButtonObj", use, "inappButtonObj", inapp, "inappPriceText", Label(inapp, "Price", ""),
            "selectedWeaponNameText", Label(shop, "SelectedWeaponName", ""), "selectedWeaponDamageText", Label(shop, "SelectedWeaponDamage", ""),
            "selectedWeaponContentText", Label(shop, "SelectedWeaponContent", ""), "blankTrans", blank.transform, "blankLasts", blankLasts);
        // Use and Buy are wired after UI_ShopGrid exists because they call its methods.
        OnClick(use, component.Use);
        OnClick(inapp, component.InappBuy);
        return (shop, component);
    }

    static GameObject ShopSlotPrefab()
    {
        // The slot template has a layout image, a case image, and the weapon image inside a Mask
        // object with UI_WeaponDragDrop. Its six case sprites cover the six weapon classes from
        // NORMAL to LEGENDARY.
        var slot = Go("ShopSlot");
        var layout = Picture(slot, "Layout", "slot_layout");
        var box = Picture(slot, "Case", null);
        var mask = Go("Mask", slot);
        var weapon = Picture(mask, "Weapon", null);
        weapon.gameObject.AddComponent<UI_WeaponDragDrop>();
        slot.Add<UI_ShopWeaponSlot>("myLayoutImage", layout, "myWeaponImage", weapon, "myWeaponCaseImage", box,
            "myNameText", Label(slot, "Name", ""), "weaponMaskTrans", mask.transform, "weaponImageTrans", weapon.transform,
            "useButtonObj", Go("Use", slot, false), "usedButtonObj", Go("Used", slot, false),
            "caseNormal", Sprite("case_normal"), "caseSilver", Sprite("case_silver"), "caseGold", Sprite("case_gold"),
            "caseLight", Sprite("case_light"), "caseDark", Sprite("case_dark"), "caseLEGENDARY", Sprite("case_legendary"),
            "legendaryParticleObj", Go("LegendaryParticle", slot, false));
        return Engine.MakeAsset(slot);
    }

    static GameObject Gacha(GameObject canvas, UIMainManager main)
    {
        // The gacha screen holds a chest, the revealed weapon group, the rates preview and three
        // buttons.
        var gacha = Go("Gacha", canvas, false);
        var chest = Picture(gacha, "Chest", "chest_close");
        var weapon = Go("GachaWeapon", gacha, false);
        // The coins message has no parent and becomes the needMoreSrc asset.
        var needMore = Go("NeedMoreCoins", (Transform)null);
        Label(needMore, "NeedMoreText", "You need 500 coins!");
        // UI_Gacha is added before the Wire call so its GetWeapon and OKAY methods can be click
        // targets inside that same call.
        var component = gacha.AddComponent<UI_Gacha>();
        Wire(component, "gachaButtonObj", OnClick(Button(gacha, "GachaButton", "Open a chest (500)"), component.GetWeapon),
            "okayButtonObj", OnClick(Button(gacha, "OkayButton", "OKAY"), component.OKAY),
            "backButtonObj", OnClick(Button(gacha, "GachaBackButton", "Back"), main.GachaBack),
            "getPreviewObj", Label(gacha, "GachaPreview", "Normal 60% / Silver 25% / Gold 10% / Legendary 5%").gameObject,
            "weaponSlotImage", Picture(weapon, "GachaWeaponImage", null), "weaponNameText", Label(weapon, "GachaWeaponName", ""),
            "weaponTrans", weapon.transform, "chestTrans", chest.transform, "chestImage", chest,
            "chestCloseSprite", Sprite("chest_close"), "chestOpenSprite", Sprite("chest_open"),
            "effectObj", Picture(gacha, "GachaBeam", "beam", false).gameObject, "needMoreSrc", Engine.MakeAsset(needMore));
        return gacha;
    }
}
