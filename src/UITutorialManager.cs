/*
 * Runs the tutorial scene. Awake loads the tutorial stage into the enemy spawner, hides every
 * prompt and the score, and logs analytics. Start clears loading, shows the start message and
 * hooks DieAction to the enemy's death. Each prompt's On method first checks whether the enemy has
 * died; while it lives, it pauses the game, lifts the touch block and shows the prompt, and the
 * matching Off method reverses all three. After the enemy dies, the score appears four real
 * seconds later, and GoMainScene returns to the main scene through the loading screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
 
public class UITutorialManager : MonoBehaviour {
    #region Variable
    public static UITutorialManager                 Instance;

    [SerializeField]
    private GameObject                              leftTutoObj;
    [SerializeField]
    private GameObject                              rightTutoObj;
    [SerializeField]
    private GameObject                              downTutoObj;
    [SerializeField]
    private GameObject                              attackTutoObj;
    [SerializeField]
    private GameObject                              tutoMessageObj;
    public bool                                     isTutorialOff;

    [SerializeField]
    private GameObject                              scoreObj;

    #endregion


    #region Unity Lifecycle

    private void Awake()
    {
        Instance = this;
        StageData stageData = StageDataManager.Instance.LoadStageEnemy(EEnemy.Tutorial);
        EnemySpawnManager.Instance.SetStageInfo(stageData);

        // Each Off call also unpauses and turns the touch block on, so Awake ends unpaused with
        // touches blocked until Start lifts the block for the start message.
        AttackTutorialOff();
        DownTutorialOff();
        LeftTutorialOff();
        RightTutorialOff();

        scoreObj.SetActive(false);

        //Google Analytics
        GoogleAnalyticsV3.instance.LogScreen("TutorialScene");
        GoogleAnalyticsV3.instance.LogEvent("Tutorial", "TutorialShow", "Start", 1);

    }
    private void OnDestroy()
    {
        Instance = null;
    }

    private void Start()
    {
        FrontUI.Instance.LoadingOff();
        FrontUI.Instance.TouchBlockOff();

        tutoMessageObj.SetActive(true);
        // Needs EnemyController.Instance and its health to exist by Start; the enemy's death then
        // drives the end of the tutorial.
        EnemyController.Instance.health.dieAction += DieAction;
    }

    public void GameStart()
    {
        tutoMessageObj.SetActive(false);
        BeatBarManager.Instance.BeatStart();

        GameManager.Instance.GameStart();
        GameManager.Instance.GamePause(false);
        FrontUI.Instance.TouchBlockOn();
    }

    #endregion

    public void LeftTutorialOn()
    {
        // Once the enemy is dead, EnemyDieCheck sets isTutorialOff and nothing in this class
        // clears it, so no later prompt pauses the game or appears.
        EnemyDieCheck();
        if (isTutorialOff)
            return;
        GameManager.Instance.GamePause(true);
        // Touches are unblocked while paused so the player can answer the prompt.
        FrontUI.Instance.TouchBlockOff();
        leftTutoObj.SetActive(true);
        
    }
    public void LeftTutorialOff()
    {
        GameManager.Instance.GamePause(false);
        FrontUI.Instance.TouchBlockOn();
        leftTutoObj.SetActive(false);
    }
    public void RightTutorialOn()
    {
        EnemyDieCheck();
        if (isTutorialOff)
            return;
        GameManager.Instance.GamePause(true);
        FrontUI.Instance.TouchBlockOff();
        rightTutoObj.SetActive(true);
    }
    public void RightTutorialOff()
    {
        GameManager.Instance.GamePause(false);
        FrontUI.Instance.TouchBlockOn();
        rightTutoObj.SetActive(false);
    }
    public void DownTutorialOn()
    {
        EnemyDieCheck();
        if (isTutorialOff)
            return;
        GameManager.Instance.GamePause(true);
        FrontUI.Instance.TouchBlockOff();
        downTutoObj.SetActive(true);
    }
    public void DownTutorialOff()
    {
        GameManager.Instance.GamePause(false);
        FrontUI.Instance.TouchBlockOn();
        downTutoObj.SetActive(false);
    }
    public void AttackTutorialOn()
    {
        EnemyDieCheck();
        if (isTutorialOff)
            return;
        GameManager.Instance.GamePause(true);
        FrontUI.Instance.TouchBlockOff();
        attackTutoObj.SetActive(true);
    }
    public void AttackTutorialOff()
    {
        GameManager.Instance.GamePause(false);
        FrontUI.Instance.TouchBlockOn();
        attackTutoObj.SetActive(false);
    }

    private void EnemyDieCheck()
    {
        if(EnemyController.Instance != null)
        {
            if(EnemyController.Instance.health.isDie)
                isTutorialOff = true;
        }
    }

    private void DieAction()
    {
        //Google Analytics
        GoogleAnalyticsV3.instance.LogEvent("Tutorial", "TutorialShow", "Complete", 1);

        StartCoroutine(DieActionCorou());
    }
    private IEnumerator DieActionCorou()
    {
        // WaitForSecondsRealtime counts unscaled time, so a zero time scale does not stretch this
        // four-second delay.
        yield return new WaitForSecondsRealtime(4f);
        FrontUI.Instance.TouchBlockOff();
        scoreObj.SetActive(true);
    }

    public void GoMainScene()
    {
        // Clearing the clip as well as stopping playback leaves the BGM source with nothing to
        // resume.
        BGMManager.Instance.AUDIOSOURCE.clip=null;
        BGMManager.Instance.StopBGM();

        //Google Analytics
        GoogleAnalyticsV3.instance.LogEvent("Tutorial", "TutorialShow", "GoMain", 1);
        // The scene load is passed as a callback, so it runs only when the loading screen invokes
        // it.
        FrontUI.Instance.LoadingOn(GoMainSceneDirection);
    }
    private void GoMainSceneDirection()
    {
        SceneManager.LoadScene("MainScene");
    }
}
