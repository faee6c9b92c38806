/*
 * Plays the unlocking of a chain over one difficulty button of a stage slot. OpenChain sets the
 * Animator bool "Do"; DoIt fades the off image out while fading the on image in over 0.6 s, then
 * Remove swaps the lock object for the unlock object and tells PlayerInfo that the chain for this
 * slot's enemy and myLevel has been watched. mySlot is looked up in a parent during Awake, so
 * Remove needs a UI_StageSlot above it whose data is already set. The remaining methods each play
 * one named sound effect.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ChainAnimDir : MonoBehaviour
{
    [SerializeField] Image offImage;
    [SerializeField] Image onImage;
    [SerializeField] GameObject myLockObj;
    [SerializeField] GameObject myUnLockObj;

    private UI_StageSlot mySlot;
    public EStageLevel myLevel;
    private Animator anim;



    // Use this for initialization
    void Awake()
    {
        mySlot = GetComponentInParent<UI_StageSlot>();
        anim = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        // A test key for development builds: it opens every chain, whether its level is unlocked or not.
        if (Debug.isDebugBuild && Input.GetKeyDown(KeyCode.A))
        {
            OpenChain();
        }
    }

    public void OpenChain()
    {
        // Without an Animator the call does nothing.
        if (anim)
        {
            anim.SetBool("Do", true);
        }
    }

    public void DoIt()
    {
        offImage.DOColor(new Color(1, 1, 1, 0), 0.6f);
        onImage.gameObject.SetActive(true);
        // Starts the on image transparent so the fade-in is visible even if it was shown before.
        onImage.color = new Color(1, 1, 1, 0);
        onImage.DOColor(new Color(1, 1, 1, 1), 0.6f).OnComplete(() => {
            Remove();
        });
    }

    void Remove()
    {
        myUnLockObj.SetActive(true);
        myLockObj.SetActive(false);

        WatchedChainDirection(mySlot.data.enemyType, myLevel);
    }


    public void WatchedChainDirection(EEnemy enemyType,EStageLevel level)
    {
        // Any level other than EASY, NORMAL or HARD records nothing.
        switch (level)
        {
            case EStageLevel.EASY:
                PlayerInfo.Instance.StageEasyWatchChain(enemyType);
                break;
            case EStageLevel.NORMAL:
                PlayerInfo.Instance.StageNormalWatchChain(enemyType);
                break;
            case EStageLevel.HARD:
                PlayerInfo.Instance.StageHardWatchChain(enemyType);
                break;
        }
    }

    public void ChainAudio01()
    {
        AudioManager.Instance.PlaySFX("ui_chain_03");
    }


    public void ChainAudio02()
    {
        AudioManager.Instance.PlaySFX("ui_chain_04");
    }

    public void ChainUnLock()
    {
        AudioManager.Instance.PlaySFX("ui_chain_unlock");
    }

    public void ChainUnLock02()
    {
        AudioManager.Instance.PlaySFX("ui_chain_unlock02");

    }
}
