/*
 * Plays the entrance of the normal scene and fills it with the selected weapon. On enable the back
 * panel drops from y 250 to 0 after 0.2 s and the logo from 170 to 1 after 0.4 s, both with a
 * bounce; the weapon's damage and sprite come from PlayerInfo, and the skill panel is shown only
 * for certain weapon types. ShowADBonusHeart asks ADManager for a rewarded video with ADReward as
 * its callback, which sets the bonus heart flag, shows "x3", greys and disables the button, stops
 * its pulse and wiggles the heart icon.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UI_NormalSceneDirection : MonoBehaviour
{
    [SerializeField] private RectTransform normalBackTrans;
    [SerializeField] private RectTransform stageLogoTrans;
    [SerializeField] private RectTransform rectMaskTrans;
    [SerializeField] private RectTransform rectMaskDeckTrans;

    [SerializeField] private RectTransform bonusHeartTrans;
    [SerializeField] private Text damageText;
    [SerializeField] private Text bonusHeartText;
    [SerializeField] private Button bonusADBtn;
    [SerializeField] private GameObject skillcontentObj;
    [SerializeField] private Text skillcontentText;
    [SerializeField] private Image weaponImage;

    private void OnEnable()
    {
        stageLogoTrans.anchoredPosition = new Vector2(0, 170);
        stageLogoTrans.DOAnchorPosY(1, 0.7f).SetEase(Ease.OutBounce).SetDelay(0.4f);

        normalBackTrans.anchoredPosition = new Vector2(0, 250);
        normalBackTrans.DOAnchorPosY(0, 0.7f).SetEase(Ease.OutBounce).SetDelay(0.2f);

        WeaponData weaponData = PlayerInfo.Instance.GetWeaponData(PlayerInfo.Instance.myData.selectedWeapon);
        damageText.text = weaponData.damage.ToString();
        weaponImage.sprite = weaponData.weaponSprite;

        // The pulse runs only while the button is still enabled, so it does not restart once the
        // reward has been taken. The pulse of an earlier visit is stopped first.
        if (bonusADBtn.enabled)
        {
            bonusADBtn.transform.DOKill();
            // Scale is reset to 1 so the pulse always runs between 1 and 1.03, not from a scale
            // left mid-pulse.
            bonusADBtn.transform.localScale = Vector3.one;
            // Loops forever (-1), growing and shrinking over 0.3 s each way.
            bonusADBtn.transform.DOScale(new Vector3(1.03f, 1.03f, 1.03f), 0.3f).SetLoops(-1, LoopType.Yoyo);
        }
        WeaponSkillCheck(weaponData);
        FrontUI.Instance.LoadingOff();
    }

    public void ShowADBonusHeart()
    {
        ADManager.Instance.ShowRewardedVideo(ADReward);
    }

    private void ADReward()
    {
        PlayerInfo.Instance.isBonusHeart = true;
        bonusHeartText.text = "x3";

        bonusADBtn.enabled = false;
        bonusADBtn.targetGraphic.color = new Color(0.3f, 0.3f, 0.3f);

        // Stops the pulse and puts the button back at scale 1 so it is not left enlarged.
        bonusADBtn.transform.DOKill();
        bonusADBtn.transform.localScale = Vector3.one;

        // Rotates 13, -13, 13, -13 and back to 0 degrees, each step starting when the last ends,
        // about 0.61 s in all.
        bonusHeartTrans.DOLocalRotate(new Vector3(0, 0, 13), 0.08f).OnComplete(() =>
        {
            bonusHeartTrans.DOLocalRotate(new Vector3(0, 0, -13), 0.15f).OnComplete(() =>
            {
                bonusHeartTrans.DOLocalRotate(new Vector3(0, 0, 13), 0.15f).OnComplete(() =>
                {
                    bonusHeartTrans.DOLocalRotate(new Vector3(0, 0, -13), 0.15f).OnComplete(() =>
                    {
                        bonusHeartTrans.DOLocalRotate(new Vector3(0, 0, 0), 0.08f);
                    });
                });
            });
        });
    }

    private void WeaponSkillCheck(WeaponData wData)
    {
        // Eight weapon types show the skill text; every other type hides the panel, so it matches
        // the current weapon on each enable.
        switch (wData.weaponType)
        {
            case EWeapon.Wood_Short:
            case EWeapon.Wood_Long:
            case EWeapon.Iron_Short:
            case EWeapon.Iron_Long:
            case EWeapon.Broom:
            case EWeapon.Candy:
            case EWeapon.Sign:
            case EWeapon.Umbrella:

                skillcontentObj.SetActive(true);
                skillcontentText.text = wData.content;
                break;
            default:
                skillcontentObj.SetActive(false);

                break;
        }
    }
}
