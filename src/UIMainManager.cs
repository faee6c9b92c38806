/*
 * Runs the main menu, switching between title, stage select, normal, shop and gacha panels with
 * their top and coin bars. It also loads the game, sync and tutorial scenes. Navigations routed
 * through FrontUI.LoadingOn swap panels only after the loading overlay has faded in, and
 * SelectOpen fades it back out. The chosen game mode is written to PlayerInfo before GameScene
 * loads, where FrontUI copies it into the game manager.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class UIMainManager : MonoBehaviour
{
    public static UIMainManager Instance;

    [SerializeField]
    private GameObject topUIObj;

    [SerializeField]
    private GameObject adventureModeOnObj;

    [SerializeField]
    private GameObject adventureModeOffObj;

    [SerializeField]
    private GameObject traningModeOnObj;

    [SerializeField]
    private GameObject traningModeOffObj;

    [Header ("SceneObj")]

    [SerializeField]
    private GameObject titleObj;

    [SerializeField]
    private GameObject selectObj;

    [SerializeField]
    private GameObject normalObj;

    [SerializeField]
    private GameObject shopObj;

    [SerializeField]
    private GameObject gachaObj;


    [Header("Objects")]
    [SerializeField]
    private GameObject characterModelObj;

    public UI_TitleSceneDirection titleScene;

    public UI_ShopGrid weaponGrid;

    [SerializeField]
    private GameObject coinTopUIObj;

    [Header ("Text")]

    [Header ("Adventure")]
    public bool IsAdventureMode = true;
  
   
    private void Awake()
    {
        // Restores normal time scale on entering the menu, then starts in normal mode with
        // matching toggle objects.
        Time.timeScale = 1;

        Instance = this;

        traningModeOnObj
            .SetActive(true);

        traningModeOffObj
            .SetActive(false);

        adventureModeOnObj
            .SetActive(false);

        adventureModeOffObj
            .SetActive(true);

        PlayerInfo.Instance
            .SELECTEDGAMEMODE = EGameMode.NORMAL;

        characterModelObj
            .SetActive(false);

        GoogleAnalyticsV3.instance
            .LogScreen("MainScene");

        CoinUIOff();
    }

    private void Start()
    {
        // On first launch the flag is saved before the tutorial loads, so it opens only once;
        // later launches show cross-promotion ads unless ads were removed.
        if (ObscuredPrefs.GetBool("WatchTutorialPopup", false) == false)
        {
            //튜토리얼 안해봤으면 바로 튜토 실행
            ObscuredPrefs.SetBool("WatchTutorialPopup", true);
            GoTutorial();
        }
        else
        {
            if (!PlayerInfo.Instance.myData.isRemoveADS)
            {
                Percent.CrossPromotion.showAds();
            }
        }
    }

    public void GoSceneSyncCheck()
    {
        SceneManager.LoadScene("SyncSetScene");
    }

    public void GoGameScene()
    {
        SceneManager.LoadScene("GameScene");
    }

    /// <summary>
    /// Each mode entry stores its mode before loading GameScene; GoGameScene keeps whatever mode is
    /// already selected.
    /// </summary>
    public void GoSceneNormalMode()
    {
        PlayerInfo.Instance.SELECTEDGAMEMODE = EGameMode.NORMAL;
        SceneManager.LoadScene("GameScene");
    }

    public void GoSceneInfinityMode()
    {
        PlayerInfo.Instance.SELECTEDGAMEMODE = EGameMode.INFINTY;
        SceneManager.LoadScene("GameScene");
    }

    public void GoScenePracticeMode()
    {
        PlayerInfo.Instance.SELECTEDGAMEMODE = EGameMode.PRACTICE;
        SceneManager.LoadScene("GameScene");
    }

    private void ShopOpen()
    {
        shopObj.SetActive(true);
        characterModelObj.SetActive(true);   
        
        // Every panel but the title shows the top bar; the title hides it.
        if(topUIObj.activeSelf == false)
        {
            topUIObj.SetActive(true);
        }

        CoinUIOn();
    }

    private void ShopClose()
    {
        shopObj.SetActive(false);
        characterModelObj.SetActive(false);
    }

    private void NormalOpen()
    {
        normalObj.SetActive(true);

        if (topUIObj.activeSelf == false)
        {
            topUIObj.SetActive(true);
        }

    }

    private void NormalClose()
    {
        normalObj.SetActive(false);
    }

    private void SelectOpen()
    {
        selectObj.SetActive(true);

        if (topUIObj.activeSelf == false)
        {
            topUIObj.SetActive(true);
        }

        // Hides the coin bar and fades the loading overlay out, completing navigations that
        // swapped panels behind it.
        CoinUIOff();
        FrontUI.Instance.LoadingOff();
    }

    private void SelectClose()
    {
        selectObj.SetActive(false);
    }

    private void TitleOpen()
    {
        titleObj.SetActive(true);

        if (topUIObj.activeSelf == true)
        {
            topUIObj.SetActive(false);
        }
    }

    private void TitleClose()
    {
        titleObj.SetActive(false);
    }

    private void GachaOpen()
    {
        gachaObj.SetActive(true);

        if (topUIObj.activeSelf == false)
        {
            topUIObj.SetActive(true);
        }
    }

    private void GachaClose()
    {
        gachaObj.SetActive(false);
    }

    /// <summary>
    /// Opens gacha without the loading overlay, replacing the shop panel.
    /// </summary>
    public void GachaGo()
    {
        GachaOpen();
        ShopClose();
        CoinUIOn();
    }

    public void GachaBack()
    {
        AudioManager.PlayButtonClick();
        GachaClose();
        SelectClose();
        ShopOpen();
    }

    public void SelectBack()
    {
        AudioManager.PlayButtonClick();
        TitleOpen();
        SelectClose();
    }

    public void ShopGo()
    {
        AudioManager.PlayButtonClick();
        FrontUI.Instance.LoadingOn(ShopGoDirection);
    }

    private void ShopGoDirection()
    {
        SelectClose();
        NormalClose();
        ShopOpen();
    }


    public void ShopBack()
    {
        AudioManager.PlayButtonClick();
        FrontUI.Instance.LoadingOn(ShopBackDirection);
    }

    private void ShopBackDirection()
    {
        ShopClose();
        SelectOpen();
    }

    public void SelectGo()
    {
        AudioManager.PlayButtonClick();

        TitleClose();
        SelectOpen();

    }


    /// <summary>
    /// The coin bar appears immediately, while the panel swap waits for the overlay's fade-in.
    /// </summary>
    public void NormalGo()
    {
        AudioManager.PlayButtonClick();
        FrontUI.Instance.LoadingOn(NormalGoDirection);
        CoinUIOn();
    }

    private void NormalGoDirection()
    {
        // Clears the flag FrontUI checks when the menu scene loads, so a later return does not
        // reopen this panel on its own.
        FrontUI.Instance.isGoAdventure = false;
        TitleClose();
        SelectClose();
        NormalOpen();
    }

    public void NormalBack()
    {
        AudioManager.PlayButtonClick();
        FrontUI.Instance.LoadingOn(NormalBackDirection);
        CoinUIOff();
    }

    private void NormalBackDirection()
    {
        NormalClose();
        SelectOpen();
    }

    public void GoTutorial()
    {
        StartCoroutine(GoTutoCoroutine());
    }

    private IEnumerator GoTutoCoroutine()
    {
        // Waits one frame, so a tutorial started from Start begins its fade after the scene's
        // first frame.
        yield return null;
        AudioManager.PlayButtonClick();
        FrontUI.Instance.LoadingOn(TutoDirection);
    }

    public void TutorialPopupClose()
    {

    }

    public void TutorialPopupOpen()
    {

    }

    private void TutoDirection()
    {
        SceneManager.LoadScene("TutorialScene");
    }


    /// <summary>
    /// Adventure mode selects NORMAL and training selects PRACTICE; the on and off objects swap to
    /// match.
    /// </summary>
    public void ChangeMode()
    {
        IsAdventureMode = !IsAdventureMode;

        if (IsAdventureMode)
        {
            traningModeOnObj.SetActive(true);

            traningModeOffObj.SetActive(false);

            adventureModeOnObj.SetActive(false);

            adventureModeOffObj.SetActive(true);
            PlayerInfo.Instance.SELECTEDGAMEMODE = EGameMode.NORMAL;
        }
        else
        {
            traningModeOnObj.SetActive(false);

            traningModeOffObj.SetActive(true);

            adventureModeOnObj.SetActive(true);

            adventureModeOffObj.SetActive(false);
            PlayerInfo.Instance.SELECTEDGAMEMODE = EGameMode.PRACTICE;
        }
    }

    public void CoinUIOn()
    {
        coinTopUIObj.SetActive(true);
    }

    public void CoinUIOff()
    {
        coinTopUIObj.SetActive(false);
    }

    /// <summary>
    /// Purchase and restore requests are handed to the in-app purchase manager.
    /// </summary>
    public void NoADs()
    {
        IapManager.Instance
            .BuyNoADS();
    }
    public void Restore()
    {
        IapManager.Instance
            .MakeAndroidRestore();
    }
    

}
