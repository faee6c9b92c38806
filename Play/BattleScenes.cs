/*
 * Builds the battle scene's object tree from code for three variants that share one routine. Game
 * wires both the UIGameManager and a player, Tutorial replaces UIGameManager with tutorial
 * prompts, and SyncSet replaces the player with a single SyncEnemy and offset buttons. Battle
 * first creates the scene-wide managers, the canvas and the four move buttons, then branches on
 * the flags, so the buttons exist before UIGameManager or the player's controller attaches to
 * them. Each helper builds one subtree and returns the component that Battle or GameUI needs to
 * wire next.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static Build;

/// <summary>
/// GameScene, TutorialScene and SyncSetScene as their Unity scenes hold them: each builds the
/// battle parts its scripts use.
/// </summary>
public static class BattleScenes
{
    public static void Game() => Battle(ui: true, player: true);

    public static void Tutorial() => Battle(ui: false, player: true);

    public static void SyncSet() => Battle(ui: true, player: false);

    static void Battle(bool ui, bool player)
    {
        // The freeze object is made before GameManager so it can be passed in as freezeObj; its
        // FreezeImage child shows the "freeze" sprite.
        var freeze = Go("Freeze", (Transform)null, false);
        Picture(freeze, "FreezeImage", "freeze");
        Go("GameManager").Add<GameManager>("cameraTrans", Go("Camera").transform, "backgroundMapTrans", Picture(null, "BackgroundMap", "map").transform,
            "ncs", Go("NegativeCameraSphere").AddComponent<NegativeCameraSphere>(), "freezeObj", freeze,
            "fireParticle", Go("FireParticle").AddComponent<ParticleSystem>());

        // The canvas size is fixed at 1080 by 1920, a portrait layout that every canvas child here
        // sits in.
        var canvas = Go("GameCanvas");
        canvas.AddComponent<Canvas>();
        ((RectTransform)canvas.transform).sizeDelta = new Vector2(1080, 1920);

        // In Tutorial uiManager stays null, so the Wire call below is guarded by the same flag and
        // never receives a null target.
        var uiManager = ui ? GameUI(canvas, player) : null;
        // The slot order Attack, Left, Right, Down must match the names array here, the fields
        // wired on UIGameManager, the moves array below and the prompt names in TutorialUI, so
        // index 2 means the right move in all four.
        var presses = new MyCustomButton[4];
        string[] buttons = { "BtnAttack", "BtnLeft", "BtnRight", "BtnDown" };
        for (int i = 0; i < 4; i++) presses[i] = GameButton(canvas, buttons[i]);
        if (ui) Wire(uiManager, "btnAttack", presses[0], "btnLeft", presses[1], "btnRight", presses[2], "btnDown", presses[3]);

        // The beat bar template holds BeatBar plus an Image with the "beat_bar" sprite, and
        // becomes the asset that BeatBarManager receives as beatBarSrc.
        var bar = Go("BeatBarPrefab");
        bar.AddComponent<BeatBar>().gameObject.AddComponent<Image>().sprite = Sprite("beat_bar");
        // beats is kept because the SyncSet branch wires its four offset methods to buttons.
        var beats = Go("BeatBarManager", canvas).Add<BeatBarManager>("heartTransform", Picture(canvas, "BeatHeart", "beat_heart").transform,
            "barListTransform", Go("Bars", canvas).transform, "beatBarSrc", Engine.MakeAsset(bar), "heartBG", Picture(canvas, "BeatHeartBG", "beat_heart_bg"));
        Go("Redzone", canvas).Add<UI_TraningRedzone>("leftImage", Picture(canvas, "RedzoneLeft", "redzone"),
            "rightImage", Picture(canvas, "RedzoneRight", "redzone"), "bottomImage", Picture(canvas, "RedzoneBottom", "redzone"));

        // There are seven enemy prefabs. Mushroom and MushroomChef both use MushroomController and
        // differ only by name, so MushroomChef draws the "enemy_MushroomChef" sprite.
        Go("EnemySpawnManager").Add<EnemySpawnManager>("golemSrc", Enemy<GolemController>("Golem"),
            "mushroomSrc", Enemy<MushroomController>("Mushroom"), "mushroomChefSrc", Enemy<MushroomController>("MushroomChef"),
            "ball_blueSrc", Enemy<BallBlueController>("BallBlue"), "eyeSrc", Enemy<EyeController>("Eye"),
            "slimeSrc", Enemy<SlimeController>("Slime"), "ball_RedSrc", Enemy<BallRedController>("BallRed"));

        // This is the SyncSet path, with no player and no tutorial; returning here leaves the four
        // move buttons without move listeners.
        if (!player)
        {
            // Unity names an instantiated copy with a "(Clone)" suffix, so the rename gives the
            // live enemy the exact name "SyncEnemy".
            Object.Instantiate(Enemy<SlimeController>("SyncEnemy")).name = "SyncEnemy";
            OnClick(Button(canvas, "SyncPlayButton", "Play"), beats.SyncOffsetPlay);
            OnClick(Button(canvas, "SyncPlusButton", "+"), beats.SyncOffsetPlus);
            OnClick(Button(canvas, "SyncMinusButton", "-"), beats.SyncOffsetMinus);
            OnClick(Button(canvas, "SyncOkButton", "OK"), beats.SyncOffsetOk);
            return;
        }
        // The player path, used by Game and Tutorial.
        var controller = Player(canvas);
        UnityAction[] moves = { controller.OnAttack, controller.OnLeft, controller.OnRight, controller.OnDown };
        // Each press drives one controller move; for example presses[1] (BtnLeft) calls OnLeft.
        for (int i = 0; i < 4; i++) presses[i].onPress.AddListener(moves[i]);
        // The tutorial gets the same moves array, so its prompt buttons make the same moves as the
        // main buttons.
        if (!ui) TutorialUI(canvas, controller, moves);
    }

    static MyCustomButton GameButton(GameObject canvas, string name)
    {
        // The sprite is "button_" plus the object name, for example "button_BtnAttack". The same
        // Image is handed to MyCustomButton as myButtonImage, so the picture and the press live on
        // one object.
        var image = Picture(canvas, name, "button_" + name);
        return image.gameObject.Add<MyCustomButton>("myButtonImage", image);
    }

    static UIGameManager GameUI(GameObject canvas, bool player)
    {
        // Builds the whole in-game HUD (top bar, pause popup, skill gauge, score panel and message
        // template) and returns the UIGameManager, so Battle can wire the four move buttons to it.
        var go = Go("UIGameManager", canvas);
        var top = Go("TopUI", canvas);
        var combo = Go("Combo", top);
        var comboText = Label(combo, "ComboText", "0");
        var arrows = Go("ArrowGrid", top).Add<PartternArrowGrid>("arrowPrefabs", Engine.MakeAsset(Picture(null, "Arrow", "arrow").gameObject),
            "arrowMidPrefabs", Engine.MakeAsset(Picture(null, "ArrowMid", "arrow_mid").gameObject));
        var hp = Go("EnemyHP", top);
        var pause = Button(top, "PauseButton", "Pause");
        // The pause popup is a label object, and the resume and menu buttons are built as its
        // children.
        var pausePopup = Label(canvas, "PausePopup", "PAUSED", false).gameObject;
        var resume = Button(pausePopup, "ResumeButton", "Resume");
        var pauseHome = Button(pausePopup, "PauseHomeButton", "Menu");
        var gauge = Go("SkillGauge", canvas);

        var score = Go("Score", canvas, false);
        var failed = Label(score, "Failed", "FAILED");
        var success = Label(score, "Success", "CLEAR");
        var rank = Picture(score, "Rank", null);
        var next = Button(score, "NextButton", "Next level", false);
        var replay = Button(score, "ReplayButton", "Replay");
        var home = Button(score, "HomeButton", "Menu");
        // The message object has no parent and becomes the messageSrc asset that UIGameManager
        // copies into the Messages container.
        var message = Go("Message");
        message.AddComponent<UI_Message>();
        Label(message, "MessageText", "");
        // offsetSecText gets a label only when there is no player, which from Battle means
        // SyncSet; in Game it is null.
        var manager = go.Add<UIGameManager>("arrowGrid", arrows, "comboNumText", comboText, "gameStartCountText", Label(canvas, "Countdown", ""),
            "rewardGoldText", Label(score, "RewardGold", ""), "comboNumTrans", comboText.transform,
            "messageParentTrans", Go("Messages", canvas).transform, "topUITransform", top.transform,
            "messageSrc", Engine.MakeAsset(message), "bloodScreen", Picture(canvas, "BloodScreen", "blood"),
            "comboNumGroup", combo.AddComponent<CanvasGroup>(),
            "counterBtn", Button(canvas, "CounterButton", "Counter!", false), "offsetSecText", player ? null : Label(canvas, "OffsetText", ""),
            "pausePopupObj", pausePopup,
            "skillGauge", gauge.Add<SkillGauge>("skillIcon", Picture(gauge, "SkillIcon", null), "skillGaugeTopImage", Picture(gauge, "SkillGaugeTop", "gauge")),
            "faceImage", Picture(score, "EnemyFace", null), "enemyNameText", Label(score, "EnemyName", ""),
            "enemyHpCanvas", hp.Add<HPCanvas>("topImage", Picture(hp, "EnemyHPBar", "hp_bar"), "hpText", Label(hp, "EnemyHPText", "")),
            "nextButtonObj", next, "nextButtonOffObj", Button(score, "NextButtonOff", "Next level (locked)", false),
            "scoreObj", score, "failedObjs", Array(failed.gameObject), "successObjs", Array(success.gameObject),
            "timeText", Label(score, "Time", ""), "missCountText", Label(score, "MissCount", ""), "hitCountText", Label(score, "HitCount", ""),
            "counterCountText", Label(score, "CounterCount", ""), "rankImage", rank, "levelImage", Picture(score, "Level", null),
            "minusObj", Label(rank.gameObject, "Minus", "-", false).gameObject, "plusObj", Label(rank.gameObject, "Plus", "+", false).gameObject,
            "rankA", Sprite("rank_A"), "rankB", Sprite("rank_B"), "rankC", Sprite("rank_C"), "rankS", Sprite("rank_S"),
            "levelEasy", Sprite("level_easy"), "levelNormal", Sprite("level_normal"), "levelHard", Sprite("level_hard"),
            "rankImageTrans", rank.transform, "onemorePopupObj", Go("OneMorePopup", canvas, false));
        // Both Menu buttons, in the pause popup and on the score panel, call GoMainScene, and both
        // the pause and resume buttons call GamePause.
        OnClick(pause, manager.GamePause);
        OnClick(resume, manager.GamePause);
        OnClick(pauseHome, manager.GoMainScene);
        OnClick(next, manager.GoNextLevel);
        OnClick(replay, manager.GoReplay);
        OnClick(home, manager.GoMainScene);
        return manager;
    }

    /// <summary>An enemy prefab: its controller, LifeObject, Health, Animator, the Model child and a Rigidbody2D child.</summary>
    static GameObject Enemy<T>(string name) where T : EnemyController
    {
        // Components go on the root in this order. The Sprite child sits under a Model child and
        // carries both the renderer and the Rigidbody2D; for example
        // Enemy<SlimeController>("Slime") yields Slime/Model/Sprite with the "enemy_Slime" sprite.
        var go = Go(name);
        go.AddComponent<Animator>();
        go.AddComponent<LifeObject>();
        go.AddComponent<Health>();
        go.AddComponent<T>();
        var sprite = Go("Sprite", Go("Model", go));
        sprite.AddComponent<SpriteRenderer>().sprite = Sprite("enemy_" + name);
        sprite.AddComponent<Rigidbody2D>();
        // The result is an asset used as a spawn source, not a live enemy; only the SyncSet path
        // instantiates one directly.
        return Engine.MakeAsset(go);
    }

    static PlayerController Player(GameObject canvas)
    {
        // Six hearts and six blanks are built in pairs, so heartObjs[i] and heartBlankObjs[i]
        // always refer to the same slot, named Heart1 to Heart6 and HeartBlank1 to HeartBlank6.
        var hearts = Go("Hearts", canvas);
        var heartObjs = new GameObject[6];
        var blankObjs = new GameObject[6];
        for (int i = 0; i < 6; i++)
        {
            heartObjs[i] = Picture(hearts, "Heart" + (i + 1), "heart", false).gameObject;
            blankObjs[i] = Picture(hearts, "HeartBlank" + (i + 1), "heart_blank", false).gameObject;
        }
        var grid = hearts.Add<HeartGrid>("heartObjs", heartObjs, "heartBlankObjs", blankObjs);

        // The player root gets the same Animator, LifeObject and Health trio as each enemy,
        // followed by PlayerController.
        var go = Go("Player");
        go.AddComponent<Animator>();
        go.AddComponent<LifeObject>();
        go.AddComponent<Health>();
        // FeverBack is placed on the canvas, while Inverse and FeverEffect are children of the
        // player.
        var controller = go.Add<PlayerController>("heartGrid", grid, "feverBackObj", Picture(canvas, "FeverBack", "fever_back", false),
            "inverseObj", Go("Inverse", go, false), "feverEffectBGImage", Go("FeverEffect", go).AddComponent<SpriteRenderer>());
        Go("Character", go).AddComponent<SpriteRenderer>().sprite = Sprite("character");
        Go("WeaponSlot", go).AddComponent<CharacterWeaponSlot>();
        return controller;
    }

    /// <summary>Each prompt holds a button that makes the prompted move and closes the prompt.</summary>
    static void TutorialUI(GameObject canvas, PlayerController player, UnityAction[] moves)
    {
        // Four prompts are built in move order, each with its text and its own button.
        var go = Go("UITutorialManager", canvas);
        var names = new[] { "Attack", "Left", "Right", "Down" };
        var prompts = new GameObject[4];
        var buttons = new MyCustomButton[4];
        for (int i = 0; i < 4; i++)
        {
            prompts[i] = Go(names[i] + "Tutorial", canvas);
            // The text is "Attack now!" for the attack prompt, and otherwise "Dodge " plus the
            // lowercased name; for example "Left" gives "Dodge left!".
            Label(prompts[i], names[i] + "TutorialText", names[i] == "Attack" ? "Attack now!" : "Dodge " + names[i].ToLower() + "!");
            buttons[i] = GameButton(prompts[i], names[i] + "TutoButton");
            buttons[i].onPress.AddListener(moves[i]);
        }
        var score = Go("TutorialScore", canvas);
        Label(score, "TutorialScoreText", "Tutorial complete!");
        var goMain = Button(score, "GoMainButton", "Go to the menu");
        // The opening message is itself a button: clicking it starts the game, while its Skip
        // child leaves for the menu instead.
        var message = Button(canvas, "TutorialMessage", "Follow the prompts on the beat. Tap to start!", false);
        var skip = Button(message, "SkipButton", "Skip");
        var tutorial = go.Add<UITutorialManager>("attackTutoObj", prompts[0], "leftTutoObj", prompts[1], "rightTutoObj", prompts[2],
            "downTutoObj", prompts[3], "tutoMessageObj", message, "scoreObj", score);
        OnClick(message, tutorial.GameStart);
        OnClick(skip, tutorial.GoMainScene);
        OnClick(goMain, tutorial.GoMainScene);
        // These listeners are added after the move listeners from the loop, and a UnityEvent calls
        // listeners in the order they were added, so a prompt button first makes its move and then
        // closes its prompt.
        buttons[0].onPress.AddListener(tutorial.AttackTutorialOff);
        buttons[1].onPress.AddListener(tutorial.LeftTutorialOff);
        buttons[2].onPress.AddListener(tutorial.RightTutorialOff);
        buttons[3].onPress.AddListener(tutorial.DownTutorialOff);
    }
}
