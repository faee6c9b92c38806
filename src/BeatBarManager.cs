/*
 * Drives the rhythm loop of a song. It starts the background track, spawns a pair of bars on each
 * beat counted from the audio source's sample position, and judges button presses by how near the
 * leading bar is to the centre. When a pair passes the centre, it resolves the beat into misses
 * and enemy and player actions. BeatStart, the sync-calibration methods and BeatStop start or stop
 * the two coroutines by name, and both coroutines share beatBarList, which holds bars in pairs
 * with the right-hand bar first. pressedButton and lastBeatResult carry one press per pair from
 * TryBeatButtonClick to CheckBar, which clears pressedButton when it removes the pair.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BeatBarManager : MonoBehaviour
{
    public static BeatBarManager Instance;

    [SerializeField]
    private string songName = string.Empty;

    [SerializeField]
    private float songBPM = 97.0f;

    /// <summary>
    /// Holds beats per second (BPM / 60): 97 BPM gives about 1.62.
    /// </summary>
    [SerializeField]
    public float songBeatInterval = 2f;

    [SerializeField]
    private float songNoteSpeed = 2f;

    private Canvas rootCanvas;

    private RectTransform rootRectTransform;

    [SerializeField]
    private Transform heartTransform;

    [SerializeField]
    private Transform barListTransform;

    [SerializeField]
    private GameObject beatBarSrc;

    private List<BeatBar> beatBarList = new List<BeatBar>();

    public System.Action heartAction;

    public SongInfo selectSongInfo;

    [SerializeField]
    private Image heartBG;

    /// <summary>
    /// Base widths of the Perfect, Nice and Good windows; BeatStart scales them into realPerfect,
    /// realNice and realGood, which are the values compared against bar positions.
    /// </summary>
    [SerializeField]
    private float perfect = 50f;

    [SerializeField]
    private float nice = 70f;

    [SerializeField]
    private float good = 120f;

    /// <summary>
    /// Canvas-scaled thresholds in anchored-position units, overwritten on every BeatStart.
    /// </summary>
    [SerializeField]
    private float realPerfect = 50f;

    [SerializeField]
    private float realNice = 70f;

    [SerializeField]
    private float realGood = 120f;

    /// <summary>
    /// Result of the latest press, read by CheckBar to decide whether a pressed beat still counts
    /// as a miss.
    /// </summary>
    public BeatResult lastBeatResult;

    /// <summary>
    /// Set by the first judged press on the current pair so later presses return None; cleared when
    /// CheckBar removes the pair.
    /// </summary>
    private bool pressedButton;

    private bool isTutorialPromptShown;

    /// <summary>
    /// While true, CheckBar removes passing bars without counting misses or running enemy and
    /// player actions, so calibration plays only the beat.
    /// </summary>
    private bool isSyncMode = false;

    private void Awake()
    {
        // The canvas transform is kept because every timing window, spawn point and removal point
        // is a fraction of its width.
        Instance = this;
        rootCanvas = GetComponentInParent<Canvas>();
        rootRectTransform = rootCanvas.transform as RectTransform;
    }

    private void Start()
    {
        // Shows the saved offset when a UI manager with an offset label is in the scene.
        if (UIGameManager.Instance != null)
        {
            if (UIGameManager.Instance.offsetSecText != null)
            {
                UIGameManager.Instance.offsetSecText.text = string.Format("Offset\n{0:F2}", PlayerInfo.Instance.SYNCOFFSET);
            }
        }
    }

    /// <summary>
    /// selectSongInfo must be set before this call; BPM, track name and note speed are copied from
    /// it.
    /// </summary>
    public void BeatStart()
    {
        isSyncMode = false;

        songBPM = selectSongInfo.songBPM;
        songName = selectSongInfo.songName;
        songNoteSpeed = selectSongInfo.songNoteSpeed;

        // Example with a 1280-wide canvas: 50 × 0.0008 × 1280 = 51.2 for Perfect, 71.68 for Nice,
        // 122.88 for Good.
        realPerfect = perfect * 0.0008f * rootRectTransform.sizeDelta.x;
        realNice = nice * 0.0008f * rootRectTransform.sizeDelta.x;
        realGood = good * 0.0008f * rootRectTransform.sizeDelta.x;

        songBeatInterval = songBPM / 60.0f;

        // Started by name so that BeatStop and the sync methods can stop them with
        // StopCoroutine(string); both wait for the track to begin playing, so starting them before
        // PlayBGM works.
        StartCoroutine("BeatStartCoroutine");
        StartCoroutine("CheckBar");

        // Restores normal time scale and pitch so beat detection and bar movement run at real
        // speed.
        Time.timeScale = 1f;

        BGMManager.Instance.AUDIOSOURCE.pitch = 1f;

        BGMManager.Instance.StopBGM();
        BGMManager.Instance.PlayBGM(songName);
    }

    public void BeatStop()
    {
        Debug.Log("Call BeatStop!");

        StopCoroutine("BeatStartCoroutine");
        StopCoroutine("CheckBar");
        foreach (BeatBar bar in beatBarList)
        {
            bar.Stop();
        }
        beatBarList.Clear();
    }

    private IEnumerator PlayBGMCorou(float delay, string name)
    {
        yield return new WaitForSeconds(delay);
        BGMManager.Instance.masterVolume = 0.6f;
        BGMManager.Instance.PlayBGM(name);
    }

    /// <summary>
    /// 플레이 시작 코루틴
    /// </summary>
    private IEnumerator BeatStartCoroutine()
    {
        // Beat positions are read from the source's timeSamples, so nothing is counted until the
        // track plays.
        yield return new WaitUntil(() =>
        {
            return BGMManager.Instance.AUDIOSOURCE.isPlaying == true;
        });
        
        // Seconds per beat and samples per beat: at 120 BPM and 44100 Hz, 0.5 s and 22050 samples;
        // a 180 s clip then gives beatCount 360.
        float noteBpmTimeInterval = 1f / selectSongInfo.songBPM * 60f;
        float noteInterval = (int)(noteBpmTimeInterval * BGMManager.Instance.AUDIOSOURCE.clip.frequency);

        int beatCount = (int)(BGMManager.Instance.AUDIOSOURCE.clip.length / noteBpmTimeInterval);
        int nowNotePos = 1;

        int noteIntervalOffset = 0;

        // Converts the offset in seconds into samples, equal to offset × frequency: -0.1 s at
        // 44100 Hz gives -4410.
        if (PlayerInfo.Instance.SYNCOFFSET != 0)
        {
            noteIntervalOffset = (int)((PlayerInfo.Instance.SYNCOFFSET / noteBpmTimeInterval) * noteInterval);
        }

        while (true)
        {
            // A negative offset moves each beat's sample threshold earlier; a zero or positive
            // offset waits for the nominal beat and then delays the spawn by the offset in
            // seconds, pausing this loop meanwhile.
            if (PlayerInfo.Instance.SYNCOFFSET < 0)
            {
                if (BGMManager.Instance.AUDIOSOURCE.timeSamples >= noteInterval * nowNotePos + noteIntervalOffset)
                {
                    // Each beat spawns a bar pair, pulses the heart, bounces the map when a game
                    // manager exists and tells the enemy to take its rhythm step.
                    GenerationNote(noteBpmTimeInterval);

                    HeartBeat();
                    if (GameManager.Instance)
                    {
                        GameManager.Instance.BounceMap();
                    }

                    EnemyController.Instance.Rhythm();
                    nowNotePos++;

                    // After the last whole beat the counter restarts and the loop waits until
                    // playback is back within the first beat, as after the clip wraps; without
                    // this wait every threshold would already be passed and a beat would fire each
                    // frame.
                    if (nowNotePos == beatCount)
                    {
                        nowNotePos = 0;
                        yield return new WaitUntil(() =>
                        {
                            return BGMManager.Instance.AUDIOSOURCE.timeSamples <= noteInterval;
                        });
                    }
                }
            }
            else
            {
                if (BGMManager.Instance.AUDIOSOURCE.timeSamples >= noteInterval * nowNotePos)
                {
                    yield return new WaitForSeconds(PlayerInfo.Instance.SYNCOFFSET);
                    GenerationNote(noteBpmTimeInterval);

                    HeartBeat();
                    
                    if (GameManager.Instance)
                    {
                        GameManager.Instance.BounceMap();
                    }

                    EnemyController.Instance.Rhythm();

                    nowNotePos++;

                    if (nowNotePos == beatCount)
                    {
                        nowNotePos = 0;
                        yield return new WaitUntil(() =>
                        {
                            return BGMManager.Instance.AUDIOSOURCE.timeSamples <= noteInterval;
                        });
                    }
                }
            }

            // Polls once per frame, so a beat is detected up to one frame after its sample
            // position.
            yield return null;
        }
    }

    private void GenerationNote(float noteBpmTimeInterval)
    {
        // Speed is half the canvas width per beat, times note speed: width 1280 with 0.5 s beats
        // gives 1280 units/s, doubled at speed 2.
        float movePerSec = rootRectTransform.sizeDelta.x / 2 * (1.0f / noteBpmTimeInterval);
        movePerSec *= songNoteSpeed;

        // The right bar is added before the left one, so index 0 of each pair is the bar starting
        // at +width/2 and moving left; judging and removal read only that bar's x.
        GameObject barObj = Instantiate(beatBarSrc, barListTransform);
        RectTransform rect = barObj.transform as RectTransform;
        rect.anchoredPosition3D = new Vector3(rootRectTransform.sizeDelta.x / 2, 0f, 0f);
        rect.localScale = Vector3.one;

        BeatBar bar = barObj.GetComponent<BeatBar>();
        bar.movePerSec = movePerSec;
        bar.isMoveRight = false;

        beatBarList.Add(bar);

        GameObject barObj2 = Instantiate(beatBarSrc, barListTransform);
        RectTransform rect2 = barObj2.transform as RectTransform;
        rect2.anchoredPosition3D = new Vector3(-rootRectTransform.sizeDelta.x / 2, 0f, 0f);
        rect2.localScale = Vector3.one;

        BeatBar bar2 = barObj2.GetComponent<BeatBar>();
        bar2.movePerSec = movePerSec;
        bar2.isMoveRight = true;

        beatBarList.Add(bar2);
    }

    public BeatResult TryBeatButtonClick()
    {
        // Fewer than two bars means no pair is on screen; a second press on the same pair also
        // yields None.
        if (beatBarList.Count < 2)
            return lastBeatResult = BeatResult.None;

        if (pressedButton)
            return lastBeatResult = BeatResult.None;

        BeatBar bar = beatBarList[0];

        // A press counts only once the leading bar is within a fifth of the canvas width of the
        // centre (256 units at width 1280); earlier presses return None without using up the pair.
        if (bar.rectTransform.anchoredPosition3D.x
            < rootRectTransform.sizeDelta.x / 5f)
        {
            pressedButton = true;

            // Windows are checked from narrowest outward while x falls toward and below zero, so
            // any position under realPerfect, including past the centre, rates Perfect; inside the
            // fifth but beyond realGood rates Failed.
            if (bar.rectTransform.anchoredPosition3D.x < realPerfect)
            {
                lastBeatResult = BeatResult.Perfect;
            }
            else if (bar.rectTransform.anchoredPosition3D.x < realNice)
            {
                lastBeatResult = BeatResult.Nice;
            }
            else if (bar.rectTransform.anchoredPosition3D.x < realGood)
            {
                lastBeatResult = BeatResult.Good;
            }
            else
            {
                lastBeatResult = BeatResult.Failed;
            }
        }
        else
        {
            lastBeatResult = BeatResult.None;
        }

        return lastBeatResult;
    }

    private IEnumerator WaitIdleMotionTiming()
    {
        WaitForEndOfFrame wait = new WaitForEndOfFrame();
        while (true)
        {
            BeatBar bar = beatBarList[0];
            if (bar.rectTransform.anchoredPosition3D.x < rootRectTransform.sizeDelta.x / 4f)
            {
                break;
            }
            yield return wait;
        }
    }

    private IEnumerator CheckBar()
    {
        yield return new WaitUntil(() =>
        {
            return BGMManager.Instance.AUDIOSOURCE.isPlaying == true;
        });

        // Pairs are removed a little past the centre, at -4.8% of the width (-61.44 at 1280).
        float removalPoint = -0.048f * rootRectTransform.sizeDelta.x;

        while (true)
        {
            // Waits for the first pair; GenerationNote adds two bars at once, so fewer than two
            // means none.
            if (beatBarList.Count < 2)
            {
                yield return null;
                continue;
            }

            BeatBar bar = beatBarList[0];

            // Tutorial prompts are shown once per beat when the bar enters the perfect window;
            // isTutorialPromptShown is reset when the pair is removed.
            if (UITutorialManager.Instance != null)
            {
                if (isTutorialPromptShown == false)
                {
                    if (bar.rectTransform.anchoredPosition3D.x < realPerfect)
                    {
                        isTutorialPromptShown = true;

                        if (EnemyController.Instance)
                        {
                            if (EnemyController.Instance.actionQueue.Count > 0)
                            {
                                // The prompt mirrors the queued attack: an attack from the left
                                // prompts the right move, from the middle the down move, from the
                                // right the left move, and no range or an empty queue prompts
                                // attacking.
                                switch (EnemyController.Instance.actionQueue.Peek().attackRange)
                                {
                                    case EAttackRange.ATTACK_LEFT:
                                        {
                                            UITutorialManager.Instance.RightTutorialOn();
                                            break;
                                        }
                                    case EAttackRange.ATTACK_MIDDLE:
                                        {
                                            UITutorialManager.Instance.DownTutorialOn();
                                            break;
                                        }
                                    case EAttackRange.ATTACK_RIGHT:
                                        {
                                            UITutorialManager.Instance.LeftTutorialOn();
                                            break;
                                        }
                                    case EAttackRange.NONE:
                                        {
                                            UITutorialManager.Instance.AttackTutorialOn();
                                            break;
                                        }
                                }
                            }
                            else
                            {
                                UITutorialManager.Instance.AttackTutorialOn();
                            }
                        }
                    }
                }
            }

            // From the centre until removal, the pair is told to disappear on every frame.
            if (bar.rectTransform.anchoredPosition3D.x <= 0f)
            {
                BarDisappearAtFirst();
            }

            if (bar.rectTransform.anchoredPosition3D.x <= removalPoint)
            {
                if (isSyncMode == false)
                {
                    // Auto mode presses the button matching the tutorial mapping above, chosen
                    // from the front of the enemy action queue.
                    if (PlayerController.Instance.isAutoMode)
                    {
                        if (EnemyController.Instance)
                        {
                            if (EnemyController.Instance.actionQueue.Count > 0)
                            {
                                switch (EnemyController.Instance.actionQueue.Peek().attackRange)
                                {
                                    case EAttackRange.ATTACK_LEFT:
                                        {
                                            UIGameManager.Instance.btnRight.OnPress();
                                            break;
                                        }
                                    case EAttackRange.ATTACK_MIDDLE:
                                        {
                                            UIGameManager.Instance.btnDown.OnPress();
                                            break;
                                        }
                                    case EAttackRange.ATTACK_RIGHT:
                                        {
                                            UIGameManager.Instance.btnLeft.OnPress();
                                            break;
                                        }
                                    case EAttackRange.NONE:
                                        {
                                            UIGameManager.Instance.btnAttack.OnPress();
                                            break;
                                        }
                                }
                            }
                            else
                            {
                                UIGameManager.Instance.btnAttack.OnPress();
                            }
                        }
                    }
                    else
                    {
                        // A miss is counted when the pair passed unpressed or the press was judged
                        // Failed; Perfect, Nice and Good presses add nothing here.
                        if (pressedButton && lastBeatResult == BeatResult.Failed)
                        {
                            GameManager.Instance.missCount++;
                            PlayerController.Instance.OnFailed();
                        }
                        else if (!pressedButton)
                        {
                            GameManager.Instance.missCount++;
                            PlayerController.Instance.OnFailed();
                        }
                    }

                    // Beat resolution order: clear arrows, let the enemy act, then run the
                    // player's combat step.
                    if (UIGameManager.Instance)
                    {
                        UIGameManager.Instance.arrowGrid.AllDestroyArrow();
                    }

                    if (EnemyController.Instance)
                    {
                        EnemyController.Instance.Action();
                    }

                    PlayerController.Instance.CombatSystem();
                }

                // Reset in sync mode too, so the next pair can be judged.
                pressedButton = false;

                BarRemoveAtFirst();

                isTutorialPromptShown = false;
            }

            yield return null;
        }
    }

    /// <summary>
    /// Removes the leading pair; index 0 is removed twice because the list shifts after the first
    /// removal.
    /// </summary>
    public void BarRemoveAtFirst()
    {
        if (beatBarList.Count <= 0)
            return;

        BeatBar bar = beatBarList[0];
        BeatBar bar2 = beatBarList[1];

        bar.Stop();
        bar2.Stop();

        beatBarList.RemoveAt(0);
        beatBarList.RemoveAt(0);
    }

    public void BarAllRemove()
    {
        if (beatBarList.Count <= 0)
            return;

        foreach (BeatBar bar in beatBarList)
        {
            bar.Stop();
        }
        beatBarList.Clear();
    }
      
    /// <summary>
    /// Both bars of the leading pair start their disappearing effect but stay in the list until
    /// removed.
    /// </summary>
    private void BarDisappearAtFirst()
    {
        BeatBar bar = beatBarList[0];
        BeatBar bar2 = beatBarList[1];
        bar.JustDisappear();
        bar2.JustDisappear();
    }

    private IEnumerator BeatCoroutine()
    {
        float totalTime = 0;
        float intervalTime = 1f / songBeatInterval;

        while (true)
        {
            totalTime += Time.deltaTime;

            if (totalTime >= intervalTime)
            {
                totalTime -= intervalTime;
            }

            yield return null;
        }
    }

    /// <summary>
    /// Scales the heart to 1.2 over 0.05 s, then back to 1 over 0.12 s.
    /// </summary>
    public void HeartBeat()
    {
        if (heartTransform == null)
            return;

        heartTransform.DOScale(1.2f, 0.05f).OnComplete(() =>
        {
            heartTransform.DOScale(1f, 0.12f);
        });
    }

    /// <summary>
    /// Starts calibration: destroys the current bars, switches to the 75 BPM sync track at note
    /// speed 1 and restarts both coroutines so beat counting begins again with the new track.
    /// </summary>
    public void SyncOffsetPlay()
    {
        foreach (BeatBar bar in beatBarList)
        {
            Destroy(bar.gameObject);
        }
        beatBarList.Clear();

        isSyncMode = true;

        selectSongInfo = new SongInfo();

        songBPM = selectSongInfo.songBPM = 75;
        songName = selectSongInfo.songName = "SyncBeat";
        songNoteSpeed = selectSongInfo.songNoteSpeed = 1f;
        songBeatInterval = songBPM / 60.0f;

        StopCoroutine("BeatStartCoroutine");
        StopCoroutine("CheckBar");

        StartCoroutine("BeatStartCoroutine");
        StartCoroutine("CheckBar");

        BGMManager.Instance.StopBGM();

        BGMManager.Instance.PlayBGM(songName);
    }

    /// <summary>
    /// Each step moves the stored offset by 0.05 s and restarts calibration so the change is heard
    /// at once.
    /// </summary>
    public void SyncOffsetPlus()
    {
        PlayerInfo.Instance.myData.syncOffset += 0.05f;
        SyncRestart();
    }

    public void SyncOffsetMinus()
    {
        PlayerInfo.Instance.myData.syncOffset -= 0.05f;
        SyncRestart();
    }

    private void SyncRestart()
    {
        isSyncMode = true;

        selectSongInfo = new SongInfo();

        songBPM = selectSongInfo.songBPM = 75;
        songName = selectSongInfo.songName = "SyncBeat";
        songBeatInterval = songBPM / 60.0f;
        songNoteSpeed = selectSongInfo.songNoteSpeed = 1f;

        // The label shows PlayerInfo.SYNCOFFSET with two decimals, e.g. "Offset\n0.05".
        if (UIGameManager.Instance.offsetSecText != null)
        {
            UIGameManager.Instance.offsetSecText.text = string.Format("Offset\n{0:F2}", PlayerInfo.Instance.SYNCOFFSET);
        }

        foreach (BeatBar bar in beatBarList)
        {
            Destroy(bar.gameObject);
        }
        beatBarList.Clear();

        // Restarting resets nowNotePos and recomputes the offset in samples, which
        // BeatStartCoroutine reads only when it starts.
        StopCoroutine("BeatStartCoroutine");
        StopCoroutine("CheckBar");
        StopCoroutine("BeatCoroutine");

        StartCoroutine("BeatStartCoroutine");
        StartCoroutine("CheckBar");
        StartCoroutine("BeatCoroutine");

        BGMManager.Instance.StopBGM();

        BGMManager.Instance.PlayBGM(songName);
    }

    /// <summary>
    /// Saves player data, including the calibrated offset, before returning to the main scene.
    /// </summary>
    public void SyncOffsetOk()
    {
        BGMManager.Instance.StopBGM();
        PlayerInfo.Instance.SaveData();
        UnityEngine.SceneManagement.SceneManager.LoadScene("MainScene");
    }
}
