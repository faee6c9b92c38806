/*
 * Drives the in-game screen: a 3-2-1 countdown in scaled time starts the beat bar and the
 * GameManager timer, after which keyboard keys are forwarded to the on-screen buttons and
 * GameManager reports combos through SetComboText. Hit effects such as the blood flash and the
 * pooled damage and gold canvases are spawned on request. GameOver reads the counters kept by
 * GameManager, derives an overall score, rank and gold reward, records the clear in PlayerInfo,
 * then reveals the score panel on an unscaled-time coroutine. Pause, scene changes and the sound
 * and music toggles pass through GameManager, BGMManager, AudioManager and PlayerInfo.
 */
using DG.Tweening;
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

/// <summary>
/// 게임 플레이 중 UI 관련 처리하는 매니저
/// </summary>
public class UIGameManager : MonoBehaviour
{
    /// <summary>
    /// 싱글톤
    /// </summary>
    public static UIGameManager Instance;
    /// <summary>
    /// 노트판
    /// </summary>
    public PartternArrowGrid arrowGrid;

    [SerializeField]
    [Header("Text")]
    /// <summary>
    /// 콤보수
    /// </summary>
    private Text comboNumText;
    /// <summary>
    /// 게임 카운트
    /// </summary>
    [SerializeField]
    private Text gameStartCountText;
    /// <summary>
    /// 획득 골드
    /// </summary>
    [SerializeField]
    private Text rewardGoldText;

    [Header("Transform")]
    /// <summary>
    /// 콤보 트랜스폼
    /// </summary>
    [SerializeField]
    private Transform comboNumTrans;
    /// <summary>
    /// 아이템 사용시 메세지 출력할 트랜스폼
    /// </summary>
    [SerializeField]
    private Transform messageParentTrans;
    [SerializeField]
    private RectTransform topUITransform;

    [Header("prefabs")]
    /// <summary>
    /// 아이템 사용시 생성할 메세지 프리팹
    /// </summary>
    [SerializeField]
    private GameObject messageSrc;
    [SerializeField]
    private GameObject goldCanvasSrc;
    [Header("front")]
    [SerializeField]
    private Image bloodScreen;
    [SerializeField]
    private CanvasGroup comboNumGroup;

    /// <summary>
    /// 공격키
    /// </summary>
    public MyCustomButton btnAttack;
    /// <summary>
    /// 좌이동키
    /// </summary>
    public MyCustomButton btnLeft;
    /// <summary>
    /// 우이동키
    /// </summary>
    public MyCustomButton btnRight;
    /// <summary>
    /// 아래쪽키
    /// </summary>
    public MyCustomButton btnDown;
    /// <summary>
    /// 카운터 버튼
    /// </summary>
    public GameObject counterBtn;

    public Text offsetSecText;

    /// <summary>
    /// 정지 팝업 오브젝트
    /// </summary>
    [SerializeField]
    private GameObject pausePopupObj;

    /// <summary>
    /// skill 게이지 스크립트
    /// </summary>
    public SkillGauge skillGauge;

    [SerializeField]
    private Image faceImage;
    [SerializeField]
    private Text enemyNameText;
    [SerializeField]
    private HPCanvas enemyHpCanvas;

    [Header("Score")]
    [SerializeField]
    private GameObject nextButtonObj;
    [SerializeField]
    private GameObject nextButtonOffObj;

    [SerializeField]
    private GameObject scoreObj;

    [SerializeField]
    private GameObject[] failedObjs;
    [SerializeField]
    private GameObject[] successObjs;

    [SerializeField]
    private Text timeText;
    [SerializeField]
    private Text missCountText;
    [SerializeField]
    private Text hitCountText;
    [SerializeField]
    private Text counterCountText;
    [SerializeField]
    private Image rankImage;
    [SerializeField]
    private Image levelImage;
    [SerializeField]
    private GameObject minusObj;
    [SerializeField]
    private GameObject plusObj;

    [SerializeField]
    private Sprite rankA;
    [SerializeField]
    private Sprite rankB;
    [SerializeField]
    private Sprite rankC;
    [SerializeField]
    private Sprite rankS;

    [SerializeField]
    private Sprite levelEasy;
    [SerializeField]
    private Sprite levelNormal;
    [SerializeField]
    private Sprite levelHard;

    [SerializeField]
    private Transform rankImageTrans;
    [SerializeField]
    private Transform rankImagePlusTrans;
    [SerializeField]
    private Transform rankImageMinusTrans;
    /// <summary>
    /// Points at whichever of the minus or plus marks GameOver turned on; it stays null until one
    /// of them is shown, and GameOverCoroutine skips the mark's pop animation while it is null.
    /// </summary>
    private Transform plusMinusTrans;

    private bool isWatchedOneMore;
    private bool isUsedOneMore;
    [SerializeField]
    private GameObject onemorePopupObj;

    [SerializeField]
    private GameObject soundOn;
    [SerializeField]
    private GameObject soundOff;

    [SerializeField]
    private GameObject musicOn;
    [SerializeField]
    private GameObject musicOff;

    /// <summary>
    /// True until the first SoundOn call completes; Awake seeds it from the saved sound setting.
    /// </summary>
    private bool soundFirst = true;

    #region UI_Control
    private void Awake()
    {
        Instance = this;
        // The flash overlay starts hidden; BloodScreenOn turns it on only for the length of its
        // fade.
        bloodScreen.gameObject.SetActive(false);

        GoogleAnalyticsV3.instance.LogScreen("GameScene");
        // Time scale is reset here because GameManager.GamePause sets it to 0 and Time.timeScale
        // is global, so that value would outlive a scene load.
        Time.timeScale = 1.0f;

        // Without ad removal the top UI sits 200 units lower than with it; the banner itself is
        // shown at the end of Awake.
        if (PlayerInfo.Instance.myData.isRemoveADS)
        {
            topUITransform.anchoredPosition3D = Vector3.zero;
        }
        else
        {
            topUITransform.anchoredPosition3D = new Vector3(0, -200f, 0f);
        }

        // SoundOn is called the first time with soundFirst set, so the click sound is not played
        // on load. With sound off at load, the first press of the sound button clicks.
        soundFirst = PlayerInfo.Instance.myData.isSoundOn;
        if (PlayerInfo.Instance.myData.isSoundOn)
        {
            SoundOn();
        }
        else
        {
            SoundOff();
        }

        if (PlayerInfo.Instance.myData.isMusicOn)
        {
            MusicOn();
        }
        else
        {
            MusicOff();
        }

        ADManager.Instance.ShowBanner();
    }

    /// <summary>
    /// 메세지 보여주는 메서드
    /// </summary>
    /// <param name="message"></param>
    public void AddMessage(string message)
    {
        // Each message is a fresh instance under messageParentTrans at a random spot; the int
        // overload of Random.Range gives x in 400–799 and y in 800–1399.
        GameObject gObj = Instantiate(messageSrc, messageParentTrans);
        RectTransform messageTrans = gObj.transform as RectTransform;
        messageTrans.anchoredPosition3D = new Vector3(UnityEngine.Random.Range(400, 800),
            UnityEngine.Random.Range(800, 1400), 0f);

        UI_Message uiMessage = gObj.GetComponent<UI_Message>();
        uiMessage.SetText(message);
    }
    public void AddGold()
    {
        GameObject gObj = null;

        // Takes a gold canvas from the pool at a random spot near the origin; the returned object
        // is not used further, so nothing is set on it.
        ObjectPoolManager.TryGetNextObject("GoldCanvas",
            new Vector3(UnityEngine.Random.Range(0.5f, -0.5f), UnityEngine.Random.Range(0.2f, -1f), 0f), Quaternion.identity, out gObj);
    }

    /// <summary>
    /// 플레이어에게 타격을 받으면 피가 튀는 연출을 위한 메서드
    /// </summary>
    public void BloodScreenOn()
    {
        // Killing running tweens first lets a new hit restart the flash from transparent instead
        // of stacking fades.
        if (!bloodScreen.gameObject.activeSelf) bloodScreen.gameObject.SetActive(true);

        bloodScreen.DOKill();
        bloodScreen.color = new Color(1, 0, 0, 0);
        // Fades to 30% red over 0.1 s, then back to clear over 0.1 s, and hides the overlay only
        // after the second fade ends.
        bloodScreen.DOColor(new Color(1, 0f, 0, 0.3f), 0.1f)
            .OnComplete(()=> 
            {
                bloodScreen.DOColor(new Color(1, 0f, 0, 0f), 0.1f)
                .OnComplete(()=>bloodScreen.gameObject.SetActive(false));
            });
    }

    /// <summary>
    /// 현재 오디오 스피드 바꿔주는 메서드
    /// </summary>
    public void Speed(float pitch)
    {
        // Changes only the music pitch; Time.timeScale and animation speed are untouched.
        BGMManager.Instance.AUDIOSOURCE.pitch = pitch;
    }

    /// <summary>
    /// 게임 매니저에서 카운트를 받아서 콤보 텍스트 셋팅
    /// </summary>
    /// <param name="combo"></param>
    public void SetComboText(int combo)
    {
        // Skips the update when the shown number already matches, so repeated calls with the same
        // combo, such as resetting a combo that is already zero, do not replay the pop.
        if (int.Parse(comboNumText.text) == combo)
            return;

        comboNumText.text = combo.ToString();
        comboNumTrans.DOKill();
        // The number pops to 1.5x and, after 0.3 s, shrinks back over 0.2 s; DOKill first so rapid
        // combos restart the pop instead of overlapping.
        comboNumTrans.localScale = new Vector3(1.5f, 1.5f, 1.5f);
        comboNumTrans.DOScale(1f, 0.2f).SetDelay(0.3f);

        // A reset to zero fades the whole combo group out after half a second; any nonzero combo
        // shows it again at full opacity at once.
        if (combo == 0)
        {
            comboNumGroup.DOFade(0f, 1f).SetDelay(0.5f);
        }
        else
        {
            if (comboNumGroup.alpha != 1f)
                comboNumGroup.alpha = 1f;
        }
    }
    /// <summary>
    /// 게임 시작시 호출하는 메서드
    /// </summary>
    private void Start()
    {
        // Starts the countdown and hides the loading screen in the same frame.
        StartCoroutine(StartCorou());
        FrontUI.Instance.LoadingOff();
    }

    /// <summary>
    /// 게임 시작시 카운트를 코루틴 연출 = Ready,Go
    /// </summary>
    /// <returns></returns>
    private IEnumerator StartCorou()
    {
        Debug.Log("GameStart Coroutine");
        Debug.Log("3");
        // Each digit appears at double size and shrinks to normal over the second it stays up; the
        // three steps take about 3 s of scaled time, so pausing stretches the countdown.
        gameStartCountText.text = "3";
        gameStartCountText.transform.DOKill();
        gameStartCountText.transform.localScale = Vector3.one * 2;
        gameStartCountText.transform.DOScale(1f, 1f);
        yield return new WaitForSeconds(1f);
        Debug.Log("2");
        gameStartCountText.text = "2";
        gameStartCountText.transform.DOKill();
        gameStartCountText.transform.localScale = Vector3.one * 2;
        gameStartCountText.transform.DOScale(1f, 1f);
        yield return new WaitForSeconds(1f);
        Debug.Log("1");
        gameStartCountText.text = "1";
        gameStartCountText.transform.DOKill();
        gameStartCountText.transform.localScale = Vector3.one * 2;
        gameStartCountText.transform.DOScale(1f, 1f);

        yield return new WaitForSeconds(1f);
        Debug.Log("start");
        // The counter text is hidden and play starts only after the last digit's second has
        // passed.
        gameStartCountText.gameObject.SetActive(false);
        GameStart();
    }

    /// <summary>
    /// 게임 시작시 비트 스타트
    /// </summary>
    public void GameStart()
    {
        // The beat bar starts before GameManager.GameStart, which sets isGameStart and zeroes
        // playTime, so the clear time counts from this moment.
        BeatBarManager.Instance.BeatStart();
        GameManager.Instance.GameStart();
    }
    #endregion
    #region Keyboard Control
    /// <summary>
    /// 키보드 컨트롤 메서드 -> Input 으로 조작
    /// </summary>
    private void Update()
    {
        // Keyboard keys call the same OnPress as the touch buttons, so both inputs follow one
        // path.
        if (Input.GetKeyDown(KeyCode.Space))
        {
            btnAttack.OnPress();
        }
        if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            btnRight.OnPress();
        }
        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            btnLeft.OnPress();
        }
        if (Input.GetKeyDown(KeyCode.DownArrow))
        {
            btnDown.OnPress();
        }
        // H runs animations and music at five times speed and turns on PlayerController's auto
        // mode; J puts both back to normal speed and turns auto mode off.
        if (Input.GetKeyDown(KeyCode.H))
        {
            PlayerController.Instance.SetAnimSpeed(5f);
            BGMManager.Instance.AUDIOSOURCE.pitch = 5f;
            PlayerController.Instance.isAutoMode = true;
        }
        if (Input.GetKeyDown(KeyCode.J))
        {
            PlayerController.Instance.SetAnimSpeed(1f);
            BGMManager.Instance.AUDIOSOURCE.pitch = 1;
            PlayerController.Instance.isAutoMode = false;
        }
    }
    #endregion

    public void HitDamageCanvas(int damage)
    {
        GameObject gObj = null;

        // Damage text is set only when the pool hands out an object; the x offset is drawn between
        // -2 and 0.5 and y between -1 and 0.2.
        if (ObjectPoolManager.TryGetNextObject("DamageCanvas",
            new Vector3(UnityEngine.Random.Range(-2f, 0.5f), UnityEngine.Random.Range(0.2f, -1f),0f), Quaternion.identity, out gObj))
        {
            DamageCanvas damageCanvas = gObj.GetComponent<DamageCanvas>();
            damageCanvas.SetText(damage);
        }
    }
    public void HitCriticalDamageCanvas(int damage)
    {
        GameObject gObj = null;
        // Same as HitDamageCanvas but draws from the critical damage pool.
        if (ObjectPoolManager.TryGetNextObject("CriticalDamageCanvas",
            new Vector3(UnityEngine.Random.Range(-2f, 0.5f), UnityEngine.Random.Range(0.2f, -1f), 0f), Quaternion.identity, out gObj))
        {
            DamageCanvas damageCanvas = gObj.GetComponent<DamageCanvas>();
            damageCanvas.SetText(damage);
        }
    }


    /// <summary>
    /// 게임 정지 버튼 메서드
    /// 게임 정지 버튼시 정지 팝업을 연출
    /// </summary>
    public void GamePause()
    {
        // GameManager.GamePause toggles the pause and returns the new state, which decides whether
        // the popup is shown.
        if (GameManager.Instance.GamePause())
        {
            pausePopupObj.SetActive(true);
        }
        else
        {
            pausePopupObj.SetActive(false);
        }
    }

    /// <summary>
    /// 전투씬에서 정지버튼을 통해서 메인 씬으로 넘어갈때 호출
    /// </summary>
    public void GoMainScene()
    {
        // Time scale goes back to 1 before loading, since a pause leaves it at 0 and it carries
        // into the next scene; the clip is cleared and BGM stopped so the battle track is not left
        // assigned.
        FrontUI.Instance.isGoAdventure = true;
        Time.timeScale = 1;
        BGMManager.Instance.AUDIOSOURCE.clip = null;
        BGMManager.Instance.StopBGM();
        ADManager.Instance.HideBanner();

        SceneManager.LoadScene("MainScene");
    }

    public void SetEnemyHp(int nowHp, int maxHp)
    {
        enemyHpCanvas.SetHp(nowHp, maxHp);
    }

    public void GoReplay()
    {
        // Reloads the game scene with time running and no clip assigned; the banner is left as it
        // is.
        Time.timeScale = 1;
        BGMManager.Instance.AUDIOSOURCE.clip = null;
        BGMManager.Instance.StopBGM();
        SceneManager.LoadScene("GameScene");
    }

    public void GoNextLevel()
    {
        Time.timeScale = 1;
        // Easy moves to Normal and Normal to Hard; Hard stays on Hard, so this replays the same
        // level there.
        switch (PlayerInfo.Instance.STAGELEVEL)
        {
            case EStageLevel.EASY:
                PlayerInfo.Instance.STAGELEVEL = EStageLevel.NORMAL;
                break;
            case EStageLevel.NORMAL:
                PlayerInfo.Instance.STAGELEVEL = EStageLevel.HARD;
                break;
            case EStageLevel.HARD:
                break;
            default:
                break;
        }
        GoReplay();
    }

    /// <summary>
    /// 게임 오버시 점수 판단
    /// </summary>
    public void GameOver()
    {
        // One builder is reused for the counter and time texts and cleared in between.
        StringBuilder stringBuilder = new StringBuilder();

        // A dead player only toggles the failure objects; no score, rank, gold or clear is
        // recorded, while the shared tail below still sets the level, enemy and next-button UI.
        if (PlayerController.Instance.IsDie())
        {
            Debug.Log("Failed");

            // 실패시 나타나는 오브젝트 활성화
            foreach (var obj in failedObjs)
            {
                obj.SetActive(true);
            }
            foreach (var obj in successObjs)
            {
                obj.SetActive(false);
            }
            // NextButtonCheck at the end turns both next buttons off again and decides them
            // afresh.
            nextButtonOffObj.SetActive(true);
        }
        else
        {
            // 성공시 나타나는 오브젝트 활성화
            foreach (var obj in failedObjs)
            {
                obj.SetActive(false);
            }
            foreach (var obj in successObjs)
            {
                obj.SetActive(true);
            }

            // The ObscuredInt counters are read into plain ints once; counters above 5 count as 5,
            // so 7 counters show as "5 / 5".
            int tHit = GameManager.Instance.hitCount;
            int tMiss = GameManager.Instance.missCount;
            int tCounter = Mathf.Clamp((int)GameManager.Instance.counterCount, 0, 5);
            // Hits and misses each subtract one point and every counter adds one, before the base
            // of 10 is added below. Example: 3 hits, 2 misses and 4 counters give -1, then 9 after
            // the base.
            int tOverall = -tHit + -tMiss + tCounter;
            float tTime = GameManager.Instance.playTime;

            // 카운터
            stringBuilder.Append(tCounter);
            stringBuilder.Append(" / 5");
            counterCountText.text = stringBuilder.ToString();



            stringBuilder.Length = 0;
            // 시간
            int tMin = (int)(tTime / 60f);
            tTime %= 60f;
            int tSec = (int)tTime;
            tTime -= ((int)tTime % 60);
            int tMSec = (int)(tTime * 100f);
            // 분, 초, 밀리초
            stringBuilder.Append(tMin.ToString("D2"));
            stringBuilder.Append(":");
            stringBuilder.Append(tSec.ToString("D2"));
            stringBuilder.Append(".");
            stringBuilder.Append(tMSec.ToString("D2"));
            timeText.text = stringBuilder.ToString();

            // 미스,
            missCountText.text = tMiss.ToString();
            // 히트
            hitCountText.text = tHit.ToString();

            

            // 오버롤 = 히트+미스+카운터
            tOverall = 10 + tOverall;
            // Clamping keeps the score within 0–10 before it is cast to ERank, so the switches
            // below see at most eleven values.
            tOverall = Mathf.Clamp(tOverall, 0, 10);

            // Both marks are hidden first so at most one is shown, picked by the second switch
            // from the minus or plus variant of the rank.
            minusObj.SetActive(false);
            plusObj.SetActive(false);

            switch ((ERank)tOverall)
            {
                case ERank.A_M:
                case ERank.A:
                case ERank.A_P:
                    rankImage.sprite = rankA;
                    break;
                case ERank.B_M:
                case ERank.B:
                case ERank.B_P:
                    rankImage.sprite = rankB;
                    break;
                case ERank.C_M:
                case ERank.C:
                case ERank.C_P:
                    rankImage.sprite = rankC;
                    break;
                case ERank.S:
                    rankImage.sprite = rankS;
                    break;
                default:
                    break;
            }

            switch ((ERank)tOverall)
            {
                case ERank.C_M:
                case ERank.B_M:
                case ERank.A_M:
                    minusObj.SetActive(true);
                    break;
                case ERank.C_P:
                case ERank.B_P:
                case ERank.A_P:
                    plusObj.SetActive(true);
                    break;
            }
            // plusMinusTrans is assigned only when a mark is on, for the reveal animation in
            // GameOverCoroutine.
            if (minusObj.activeSelf)
            {
                plusMinusTrans = minusObj.transform;
            }
            else if (plusObj.activeSelf)
            {
                plusMinusTrans = plusObj.transform;
            }

            // Resizes the image to the native size of whichever rank sprite was just assigned.
            rankImage.SetNativeSize();

            // The stage's own rewardGold is replaced by a fixed 100, 200 or 300 for Easy, Normal
            // and Hard; it stays only for a level outside those three.
            int rewardGold = StageDataManager.Instance.stageData.rewardGold;
            var isClear = false;

            switch (PlayerInfo.Instance.STAGELEVEL)
            {
                case EStageLevel.HARD:
                    rewardGold = 300;
                    // Each clear flag is read here, before the StageEasyClear, StageNormalClear or
                    // StageHardClear call further down.
                    isClear = PlayerInfo.Instance.SelectStageData.isHardClear;
                    break;
                case EStageLevel.NORMAL:
                    rewardGold = 200;
                    isClear = PlayerInfo.Instance.SelectStageData.isNormalClear;
                    break;
                case EStageLevel.EASY:
                    rewardGold = 100;
                    isClear = PlayerInfo.Instance.SelectStageData.isEasyClear;
                    break;
            }

            // InverseLerp maps -10..10 onto 0..1, and with the score held in 0–10 the factor runs
            // from 0.5 to 1. Example: a score of 0 on Normal gives 0.5 × 200 = 100 gold.
            rewardGold = (int)(Mathf.InverseLerp(-10, 10, tOverall) * rewardGold);

            if (isClear)
            {
                // A level whose clear flag was already set pays a fifth, so that 100 becomes 20.
                rewardGold = rewardGold/5;
            }
            Debug.Log(rewardGold);
            PlayerInfo.Instance.AddCoin(rewardGold);
            rewardGoldText.text = rewardGold.ToString("N0") + " Get";

            // Records the result and its rank for the selected enemy under the current level.
            switch (PlayerInfo.Instance.STAGELEVEL)
            {
                case EStageLevel.EASY:
                    PlayerInfo.Instance.StageEasyClear(PlayerInfo.Instance.SelectStageData.enemyType, (ERank)tOverall);
                    break;
                case EStageLevel.NORMAL:
                    PlayerInfo.Instance.StageNormalClear(PlayerInfo.Instance.SelectStageData.enemyType, (ERank)tOverall);
                    break;
                case EStageLevel.HARD:
                    PlayerInfo.Instance.StageHardClear(PlayerInfo.Instance.SelectStageData.enemyType, (ERank)tOverall);
                    break;
                default:
                    break;
            }
        }

        
        switch (PlayerInfo.Instance.STAGELEVEL)
        {
            case EStageLevel.EASY:
                levelImage.sprite = levelEasy;
                break;
            case EStageLevel.NORMAL:
                levelImage.sprite = levelNormal;
                break;
            case EStageLevel.HARD:
                levelImage.sprite = levelHard;
                break;
            default:
                break;
        }

        // Runs for both outcomes: the level badge, enemy face and name are filled in from the
        // selected stage.
        faceImage.sprite = PlayerInfo.Instance.GetEnemyProfileImage(PlayerInfo.Instance.SelectStageData.enemyType);
        enemyNameText.text = PlayerInfo.Instance.GetEnemyNameText(PlayerInfo.Instance.SelectStageData.enemyType);

        // Stops the beat, then GameManager.GameOver sets isGameOver and tells the player
        // controller; the next-button state is worked out after the clear was recorded above, and
        // the reveal coroutine starts last.
        BeatBarManager.Instance.BeatStop();
        GameManager.Instance.GameOver();
        NextButtonCheck();
        StartCoroutine("GameOverCoroutine");
    }

    private IEnumerator GameOverCoroutine()
    {
        // Real-time waits and SetUpdate(true) tweens keep the reveal running even while
        // Time.timeScale is 0. The panel appears after 3.4 s with the rank and mark shrunk to
        // nothing, and an interstitial ad is requested.
        yield return new WaitForSecondsRealtime(3.4f);
        scoreObj.SetActive(true);
        rankImageTrans.localScale = Vector3.zero;
        if (plusMinusTrans != null)
            plusMinusTrans.localScale = Vector3.zero;
        ADManager.Instance.ShowInterstitialAd();
        yield return new WaitForSecondsRealtime(.5f);
        
        // Half a second later the rank pops from double size to normal over 0.3 s after a 0.1 s
        // delay.
        rankImageTrans.localScale = Vector3.one * 2;
        rankImageTrans.DOScale(1f, 0.3f).SetUpdate(true).SetDelay(0.1f);

        // Without a plus or minus mark the reveal ends here; otherwise the mark pops the same way
        // 0.6 s later.
        if (plusMinusTrans == null)
        {            
            yield break;
        }

        yield return new WaitForSecondsRealtime(.6f);
        plusMinusTrans.localScale = Vector3.one * 2;
        plusMinusTrans.DOScale(1f, 0.3f).SetUpdate(true).SetDelay(0.1f);
    }

    private void NextButtonCheck()
    {
        // Check hands the selected stage record to PlayerInfo.StageClearCheck before its flags are
        // read below.
        PlayerInfo.Instance.SelectStageData.Check();
        // Both buttons are turned off first; Hard always shows the disabled button, while Easy or
        // Normal show the active button only once that level's clear flag is set, and otherwise
        // neither.
        nextButtonObj.SetActive(false);
        nextButtonOffObj.SetActive(false);

        if(PlayerInfo.Instance.STAGELEVEL == EStageLevel.HARD)
        {
            nextButtonOffObj.SetActive(true);
        }
        else if (PlayerInfo.Instance.STAGELEVEL == EStageLevel.EASY)
        {
            if (PlayerInfo.Instance.SelectStageData.isEasyClear)
            {
                nextButtonObj.SetActive(true);
            }
        }
        else if (PlayerInfo.Instance.STAGELEVEL == EStageLevel.NORMAL)
        {
            if (PlayerInfo.Instance.SelectStageData.isNormalClear)
            {
                nextButtonObj.SetActive(true);
            }
        }
    }

    public void OpenOneMorePopup()
    {
        onemorePopupObj.SetActive(true);
    }
    public void OneMoreOn()
    {
        onemorePopupObj.SetActive(false);
    }

    public void SoundOn()
    {
        // Marks sound on in PlayerInfo, shows the soundOff object in place of soundOn and restarts
        // sound effects; each object is null-checked, so a missing one is skipped.
        PlayerInfo.Instance.SoundOn();
        if (soundOn)
        {
            soundOn.SetActive(false);
        }
        if (soundOff)
        {
            soundOff.SetActive(true);
        }
        AudioManager.Instance.SFXStart();
        // The call made from Awake skips the click sound. Button presses play it.
        if (!soundFirst)
        {
            AudioManager.PlayButtonClick();
        }
        else
        {
            soundFirst = false;
        }
    }
    public void SoundOff()
    {
        // Mirror of SoundOn without any click sound, with sound effects stopped instead of
        // started.
        PlayerInfo.Instance.SoundOff();
        if (soundOn)
        {
            soundOn.SetActive(true);
        }
        if (soundOff)
        {
            soundOff.SetActive(false);
        }
        AudioManager.Instance.SFXStop();
    }

    public void MusicOn()
    {
        PlayerInfo.Instance.MusicOn();
        if (musicOn)
        {
            musicOn.SetActive(false);
        }
        if (musicOff)
        {
            musicOff.SetActive(true);
        }
        // If UnPauseBGM reports nothing to resume, bgm2 is started instead; either way the master
        // volume is set to 0.6.
        if (BGMManager.Instance.UnPauseBGM())
        {
            
        }
        else
        {
            BGMManager.Instance.PlayBGM("bgm2");
        }
        BGMManager.Instance.masterVolume = 0.6f;
    }
    public void MusicOff()
    {
        PlayerInfo.Instance.MusicOff();
        if (musicOn)
        {
            musicOn.SetActive(true);
        }
        if (musicOff)
        {
            musicOff.SetActive(false);
        }
        // Pauses rather than stops the music, so MusicOn's UnPauseBGM call can resume it.
        BGMManager.Instance.PauseBGM();
    }
}
