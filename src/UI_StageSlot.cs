/*
 * One enemy's stage entry with easy, normal and hard levels. SetStageSlotData stores the data,
 * runs Check and fills in name and portrait. Check first locks all three levels, then opens them
 * in order: clearing easy unlocks normal and clearing normal unlocks hard, with a level's chain
 * animation played in place of its button while its watch-chain flag is set. Each Select method
 * stores the difficulty in PlayerInfo and shows loading with Go as the callback, which records
 * this slot's data as the chosen stage and moves to the game scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_StageSlot : MonoBehaviour
{
    [SerializeField] private Text nameText;
    [SerializeField] private Image profileImage;

    [SerializeField] private GameObject easyButton;
    [SerializeField] private GameObject normalButton;
    [SerializeField] private GameObject hardButton;

    [SerializeField] private GameObject easyLockObj;
    [SerializeField] private GameObject normalLockObj;
    [SerializeField] private GameObject hardLockObj;

    [SerializeField] private Text easyRankText;
    [SerializeField] private Text normalRankText;
    [SerializeField] private Text hardRankText;

    [SerializeField] private GameObject easyRankObj;
    [SerializeField] private GameObject normalRankObj;
    [SerializeField] private GameObject hardRankObj;

    [SerializeField] private GameObject rewardBtnObj;

    public ChainAnimDir easyChain;
    public ChainAnimDir normalChain;
    public ChainAnimDir hardChain;

    [SerializeField] private GameObject faceChainObj;
    public ProfileChainDir profileChain;

    [SerializeField] private Image rewardImage;
    [SerializeField] private Text rewardText;

    public StageSlotData data;

    public void SetStageSlotData(StageSlotData data)
    {
        this.data = data;
        Check();

        nameText.text = PlayerInfo.Instance.GetEnemyNameText(data.enemyType);
        profileImage.sprite = PlayerInfo.Instance.GetEnemyProfileImage(data.enemyType);
    }

    public void SelectEasy()
    {
        PlayerInfo.Instance.STAGELEVEL = EStageLevel.EASY;

        FrontUI.Instance.LoadingOn(Go);
    }

    public void SelectNormal()
    {
        PlayerInfo.Instance.STAGELEVEL = EStageLevel.NORMAL;
        FrontUI.Instance.LoadingOn(Go);
    }

    public void SelectHard()
    {
        PlayerInfo.Instance.STAGELEVEL = EStageLevel.HARD;
        FrontUI.Instance.LoadingOn(Go);
    }

    private void Go()
    {
        PlayerInfo.Instance.SelectStageData = data;
        UIMainManager.Instance.GoGameScene();
    }

    public void RefreshThisSlot()
    {
        // The data is checked again first so Check reads current progress.
        data.Check();

        Check();
    }

    public void Check()
    {
        // Starts from all locked, buttons and ranks hidden; the branches below open only what
        // progress allows.
        easyLockObj.SetActive(true);
        normalLockObj.SetActive(true);
        hardLockObj.SetActive(true);

        easyButton.SetActive(false);
        normalButton.SetActive(false);
        hardButton.SetActive(false);

        easyRankObj.SetActive(false);
        normalRankObj.SetActive(false);
        hardRankObj.SetActive(false);


        // Clearing easy removes the face chain, shows the easy rank and unlocks normal.
        if (data.isEasyClear)
        {
            faceChainObj.SetActive(false);
            profileImage.color = Color.white;
            easyRankObj.SetActive(true);
            easyRankText.text = PlayerInfo.Instance.GetRankText(data.easyClearRank);
            easyLockObj.SetActive(false);

            if (data.isNormalWatchChain)
            {
                Debug.Log("normalChain 들어오냐");
                normalChain.OpenChain();
            }
            else
            {
                normalButton.SetActive(true);
                normalLockObj.SetActive(false);
            }

            // A cleared level shows its rank instead of its button, and its clearing unlocks hard
            // in the same way.
            if (data.isNormalClear)
            {
                normalRankObj.SetActive(true);
                normalRankText.text = PlayerInfo.Instance.GetRankText(data.normalClearRank);

                normalLockObj.SetActive(false);
                normalButton.SetActive(false);

                if (data.isHardWatchChain)
                {
                    hardChain.OpenChain();
                }
                else
                {
                    hardButton.SetActive(true);
                    hardLockObj.SetActive(false);
                }

                // Hard cleared: rank shown, lock and button hidden.
                if (data.isHardClear)
                {
                    hardRankObj.SetActive(true);
                    hardRankText.text = PlayerInfo.Instance.GetRankText(data.hardClearRank);
                    hardLockObj.SetActive(false);
                    hardButton.SetActive(false);
                }
            }
        }
        else
        {
            // Easy is open but not cleared: play the easy chain with a dimmed portrait while its
            // watch flag is set, otherwise show the easy button with a full-colour portrait.
            if (PlayerInfo.Instance.IsEasyOpen(data.enemyType))
            {
                if (data.isEasyWatchChain)
                {
                    easyChain.OpenChain();
                    profileImage.color = new Color(0.33f,0.33f,0.33f);
                    profileChain.ShowChain();
                    Debug.Log("Easy~~~ call~~~~");
                }
                else
                {
                    profileImage.color = Color.white;
                    easyButton.SetActive(true);
                    easyRankObj.SetActive(false);
                    easyLockObj.SetActive(false);
                    faceChainObj.SetActive(false);
                }
                
            }
            else
            {
                // Easy not yet open: the face chain covers the portrait, dimmed to 0.33 grey.
                faceChainObj.SetActive(true);
                profileImage.color = new Color(0.33f, 0.33f, 0.33f);
                easyButton.SetActive(false);
            }
        }
    }

    public void ReceiveReward()
    {
        // Passes this slot's data to PlayerInfo to receive the stage reward.
        PlayerInfo.Instance.StageRewardReceive(data);
    }
}
