/*
 * Keeps one persistent overlay controller across scene loads. It fades a general loading screen
 * and an in-app-purchase loading screen in and out, and can run a callback once the general one is
 * fully shown. It also reacts to scene loads: it reopens the main menu's adventure panel or sets
 * the game scene's mode and enemies.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class FrontUI : MonoBehaviour
{
    public static FrontUI Instance;

    [SerializeField]
    CanvasGroup loadingGroup;

    [SerializeField]
    CanvasGroup inappLoadingGroup;

    [SerializeField]
    private GameObject touchBlockObj;

    public bool isGoAdventure = false;

    private void Awake()
    {

        // Keeps the first instance; copies created when a scene reloads destroy themselves.
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private void Start()
    {
        loadingGroup.gameObject.SetActive(false);

        TouchBlockOff();
    }

    public void LoadingOn(System.Action action)
    {
        loadingGroup.gameObject.SetActive(true);

        // Killing running tweens first stops an unfinished fade-out from deactivating the group
        // after this fade-in starts.
        loadingGroup.DOKill();

        loadingGroup.alpha = 0f;

        // Unscaled time lets the fade and callback run while timeScale is 0; callers use the
        // callback to swap panels or load scenes behind the fully shown overlay.
        loadingGroup.DOFade(1f, 0.2f).SetUpdate(true).OnComplete(() =>
        {
            action.Invoke();
        });
    }

    public void LoadingOn()
    {
        loadingGroup.gameObject.SetActive(true);

        loadingGroup.DOKill();

        loadingGroup.alpha = 0f;

        loadingGroup.DOFade(1f, 0.2f).SetUpdate(true);
    }

    public void LoadingOff()
    {
        loadingGroup.DOKill();

        // Unscaled time, like the fade-in, so the overlay also hides while timeScale is 0.
        loadingGroup.DOFade(0f, 0.2f).SetUpdate(true).OnComplete(() =>
        {
            loadingGroup.gameObject.SetActive(false);
        });
    }

    public void InappLoadingOn()
    {
        inappLoadingGroup.gameObject.SetActive(true);

        inappLoadingGroup.DOKill();

        inappLoadingGroup.alpha = 0f;

        inappLoadingGroup.DOFade(1f, 0.2f).SetUpdate(true);
    }

    public void InappLoadingOff()
    {
        inappLoadingGroup.DOKill();

        inappLoadingGroup.DOFade(0f, 0.2f).SetUpdate(true).OnComplete(() =>
        {
            inappLoadingGroup.gameObject.SetActive(false);
        });
    }

    /// <summary>
    /// Build index 1 is checked for a pending return to the adventure panel, and index 3 for the
    /// game scene setup.
    /// </summary>
    private void OnLevelWasLoaded(int level)
    {
        Debug.Log(string.Format("{0}번 Scene Loaded", level));
        if (level == 1)
        {
            if (isGoAdventure == true)
            {
                UIMainManager.Instance.NormalGo();
            }
        }
        else if (level == 3)
        {
            Debug.Log("game scene loaded");
            if (GameManager.Instance)
            {
                // Copies the mode chosen in the menu into the new scene's game manager.
                GameManager.Instance.gameMode = PlayerInfo.Instance.SELECTEDGAMEMODE;
                Debug.Log("게임모드 설정: " + PlayerInfo.Instance.SELECTEDGAMEMODE);

                // Finite modes load the selected stage; infinity mode starts its own queue of stages.
                if (GameManager.Instance.gameMode != EGameMode.INFINTY)
                {
                    if (EnemySpawnManager.Instance)
                    {
                        EnemySpawnManager.Instance.SetStageInfo(StageDataManager.Instance.LoadStageEnemy(PlayerInfo.Instance.SelectStageData.enemyType));
                    }
                }
                else if (EnemySpawnManager.Instance)
                {
                    EnemySpawnManager.Instance.InfinityModeStart();
                }
            }
        }
    }

    private IEnumerator NormalGo()
    {
        yield return null;

        UIMainManager.Instance.NormalGo();
    }

    /// <summary>
    /// Shows or hides the object assigned as a touch blocker.
    /// </summary>
    public void TouchBlockOn()
    {
        touchBlockObj.SetActive(true);
    }

    public void TouchBlockOff()
    {
        touchBlockObj.SetActive(false);
    }
}
