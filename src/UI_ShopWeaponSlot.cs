/*
 * One weapon cell of the shop grid. SetWeapon binds it to a weapon type, loads its WeaponData from
 * PlayerInfo, picks the case sprite by class and places legendary art with its particles. Check is
 * then run on each refresh: it sets owned or used state and tint and, when this cell is the grid's
 * selected weapon, sends its data to UI_ShopGrid, raises the weapon art, plays a select sound and
 * picks which of the grid's use and in-app buttons show; otherwise it lowers the art. SelectThis
 * stores the selection on the grid and asks it to refresh. SetWeapon has to run before Check,
 * which reads myData.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UI_ShopWeaponSlot : MonoBehaviour
{
    [SerializeField] private Image myLayoutImage;
    [SerializeField] private Image myWeaponImage;
    [SerializeField] private Image myWeaponCaseImage;
    [SerializeField] private Text myNameText;
    [SerializeField] private RectTransform weaponMaskTrans;
    [SerializeField] private RectTransform weaponImageTrans;
    [SerializeField] private GameObject useButtonObj;
    [SerializeField] private GameObject usedButtonObj;

    [SerializeField] private Sprite caseNormal;
    [SerializeField] private Sprite caseSilver;
    [SerializeField] private Sprite caseGold;
    [SerializeField] private Sprite caseLight;
    [SerializeField] private Sprite caseDark;
    [SerializeField] private Sprite caseLEGENDARY;

    public EWeapon myWeaponType { get; private set; }
    /// <summary>
    /// Set by Check: USED when owned and currently equipped, NOTUSED when owned but not equipped,
    /// DONTHAVE when not owned.
    /// </summary>
    public EWeaponSlotState state { get; private set; }

    [HideInInspector] public bool isHave;

    private WeaponData myData;

    [SerializeField] private GameObject legendaryParticleObj;

    public void SetWeapon(EWeapon weaponType)
    {
        myWeaponType = weaponType;
        Debug.Log(weaponType);
        myData = PlayerInfo.Instance.GetWeaponData(myWeaponType);

        myWeaponImage.sprite = myData.weaponSprite;

        switch (myData.weaponClass)
        {
            case EWeaponClass.NORMAL:
                myWeaponCaseImage.sprite = caseNormal;
                break;
            case EWeaponClass.SILVER:
                myWeaponCaseImage.sprite = caseSilver;
                break;
            case EWeaponClass.GOLD:
                myWeaponCaseImage.sprite = caseGold;
                break;
            case EWeaponClass.LIGHT:
                myWeaponCaseImage.sprite = caseLight;
                break;
            case EWeaponClass.DARK:
                myWeaponCaseImage.sprite = caseDark;
                break;
            case EWeaponClass.LEGENDARY:
                myWeaponCaseImage.sprite = caseLEGENDARY;
                break;
        }

        if (myData.weaponClass == EWeaponClass.LEGENDARY)
        {
            // Legendary art starts at y -350, its resting height in Check.
            weaponImageTrans.anchoredPosition3D = new Vector3(0, -350, 0);
            if(legendaryParticleObj) legendaryParticleObj.SetActive(true);
        }
        else
        {
            if(legendaryParticleObj) legendaryParticleObj.SetActive(false);
        }

        // Each case sprite has its own size, so the image is resized to match the sprite just
        // chosen.
        myWeaponCaseImage.SetNativeSize();
    }

    public void Check()
    {
        if (PlayerInfo.Instance.IsHaveWeapon(myWeaponType))
        {
            HaveAction();
        }
        else
        {
            HaveNotAction();
        }

        if (UI_ShopGrid.Instance.selectWeaponType == myWeaponType)
        {
            if (myData != null)
            {
                UI_ShopGrid.Instance.SetWeaponInfo(myData);
            }

            // Selected art rises to y 20 for legendary weapons and to -320 for others, over 0.3 s.
            if (myData.weaponClass == EWeaponClass.LEGENDARY)
            {
                weaponImageTrans.DOAnchorPosY(20, 0.3f).SetEase(Ease.OutQuart);
            }
            else
            {
                weaponImageTrans.DOAnchorPosY(-320, 0.3f).SetEase(Ease.OutQuart);
            }

            // NORMAL, SILVER and GOLD play the normal sound; LIGHT, DARK, LEGENDARY and any other
            // class play the unique one.
            switch (myData.weaponClass)
            {
                case EWeaponClass.NORMAL:
                case EWeaponClass.SILVER:
                case EWeaponClass.GOLD:
                    AudioManager.Instance.PlaySFX("ui_select_sword_normal");
                    break;
                default:
                    AudioManager.Instance.PlaySFX("ui_select_sword_unique");
                    break;
            }

            // Owned weapons get the use button; unowned in-app weapons get the in-app button with
            // their price; anything else shows neither.
            if (PlayerInfo.Instance.IsHaveWeapon(myWeaponType))
            {
                UI_ShopGrid.Instance.UseButtonOn();
                UI_ShopGrid.Instance.InappButtonOff();
            }
            else if (myData.isInappItem)
            {
                UI_ShopGrid.Instance.InappButtonOn(myData.inappPrice);
                UI_ShopGrid.Instance.UseButtonOff();
            }
            else
            {
                UI_ShopGrid.Instance.UseButtonOff();
                UI_ShopGrid.Instance.InappButtonOff();
            }

        }
        else
        {
            if (myData.weaponClass == EWeaponClass.LEGENDARY)
            {
                // Returns early when the art already sits at or below -351 (legendary) or -401
                // (others). Example: non-legendary art at -320 after deselection is above -401, so
                // it tweens down to -400.
                if (weaponImageTrans.anchoredPosition3D.y <= -351)
                    return;

                weaponImageTrans.DOAnchorPosY(-350, 0.3f).SetEase(Ease.OutQuart);
            }
            else
            {
                if (weaponImageTrans.anchoredPosition3D.y <= -401)
                    return;

                weaponImageTrans.DOAnchorPosY(-400, 0.3f).SetEase(Ease.OutQuart);
            }

        }
    }

    private void HaveAction()
    {

        myWeaponImage.color = Color.white;

        if (IsUsed())
        {
            state = EWeaponSlotState.USED;
        }
        else
        {
            state = EWeaponSlotState.NOTUSED;
        }
    }

    private void HaveNotAction()
    {
        state = EWeaponSlotState.DONTHAVE;

        // Unowned weapons show as a near-black silhouette; owned ones are white.
        myWeaponImage.color = new Color(0.1f, 0.1f, 0.1f);
    }

    public void SelectThis()
    {
        // The selection is stored before the refresh so each slot's Check compares against the new
        // weapon.
        UI_ShopGrid.Instance.selectWeaponType = myWeaponType;
        UI_ShopGrid.Instance.RefreshSlots();
        CharacterWeaponSlot.Instance.RefreshShopPreviewWeapon();
    }

    #region 상태체크
    private bool IsUsed()
    {
        return PlayerInfo.Instance.myData.selectedWeapon == myWeaponType;
    }

    #endregion

    public void SetCenter()
    {
        // Moves the mask and case to x 140, keeping their y.
        weaponMaskTrans.anchoredPosition = new Vector2(140, weaponMaskTrans.anchoredPosition.y);
        myWeaponCaseImage.rectTransform.anchoredPosition = new Vector2(140, myWeaponCaseImage.rectTransform.anchoredPosition.y);
    }
}
