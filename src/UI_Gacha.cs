/*
 * Runs a paid chest gacha screen. GetWeapon charges 500 coins, rolls a rarity tier and then a
 * weapon from that tier's pool, and records the purchase. A coroutine then times the chest shake,
 * the opening, the beam effect and the weapon reveal. OnEnable and OKAY both return the panel to
 * its closed-chest state. The back and gacha buttons stay hidden from the roll until OKAY, and the
 * okay button appears only after the weapon name has faded in.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class UI_Gacha : MonoBehaviour
{
    [SerializeField] private GameObject gachaButtonObj;
    [SerializeField] private GameObject okayButtonObj;
    [SerializeField] private GameObject backButtonObj;
    [SerializeField] private GameObject getPreviewObj;
    [SerializeField] private Image weaponSlotImage;
    [SerializeField] private Text weaponNameText;
    [SerializeField] private RectTransform weaponTrans;
    [SerializeField] private RectTransform chestTrans;
    [SerializeField] private Image chestImage;
    [SerializeField] private Sprite chestCloseSprite;
    [SerializeField] private Sprite chestOpenSprite;
    [SerializeField] private GameObject effectObj;
    [SerializeField] private GameObject needMoreSrc;
    /// <summary>
    /// Tier pools hold 8, 4, 4 and 2 weapons. Each weapon in a tier is equally likely, so one
    /// legendary has about a 2.5% chance per roll.
    /// </summary>
    private List<EWeapon> normalList = new List<EWeapon>();
    private List<EWeapon> silverList = new List<EWeapon>();
    private List<EWeapon> goldList = new List<EWeapon>();
    private List<EWeapon> legendaryList = new List<EWeapon>();

    private void Awake()
    {
        normalList.Add(EWeapon.Wood_Short);
        normalList.Add(EWeapon.Wood_Long);
        normalList.Add(EWeapon.Iron_Short);
        normalList.Add(EWeapon.Iron_Long);
        normalList.Add(EWeapon.Broom);
        normalList.Add(EWeapon.Candy);
        normalList.Add(EWeapon.Sign);
        normalList.Add(EWeapon.Umbrella);

        silverList.Add(EWeapon.SILVER_01);
        silverList.Add(EWeapon.SILVER_02);
        silverList.Add(EWeapon.SILVER_03);
        silverList.Add(EWeapon.SILVER_AXE);

        goldList.Add(EWeapon.GOLD_FIRE);
        goldList.Add(EWeapon.GOLD_GOLD);
        goldList.Add(EWeapon.GOLD_HEART);
        goldList.Add(EWeapon.GOLD_ICE);

        legendaryList.Add(EWeapon.LIGHT);
        legendaryList.Add(EWeapon.DARK);
    }

    /// <summary>
    /// The panel is reset on every enable, so reopening it after a roll shows the closed chest
    /// again.
    /// </summary>
    private void OnEnable() {
        weaponTrans.anchoredPosition3D = Vector3.zero;
        weaponNameText.color = new Color(1, 1, 1, 0);
        okayButtonObj.SetActive(false);
        backButtonObj.SetActive(true);
        gachaButtonObj.SetActive(true);
        getPreviewObj.SetActive(true);
        chestImage.gameObject.SetActive(true);
        chestImage.sprite = chestCloseSprite;
        chestTrans.localRotation = Quaternion.identity;
        weaponTrans.gameObject.SetActive(false);
        FrontUI.Instance.LoadingOff();
    }

    public void GetWeapon() {
        // Below 500 coins, spawns the notice prefab centred under this panel at unit scale, then
        // returns without charging or rolling.
        if(PlayerInfo.Instance.myData.coin < 500) {
            if(needMoreSrc != null) {
                GameObject newObj = Instantiate(needMoreSrc, transform);
                
                RectTransform rectTrans = newObj.transform as RectTransform;
                rectTrans.anchoredPosition3D = Vector3.zero;
                rectTrans.localScale = Vector3.one;
            }
            return;
        }

        PlayerInfo.Instance.AddCoin(-500);
        backButtonObj.SetActive(false);
        gachaButtonObj.SetActive(false);
        // Float Random.Range includes both ends. Rolls up to 60 give normal (about 60%), up to 85
        // silver (25%), up to 95 gold (10%), and anything above is legendary (5%). For example,
        // 72.3 picks silver.
        float randomValue = Random.Range(0.0f, 100.0f);
        EWeapon randomWeaponValue = EWeapon.END;
        if(randomValue <= 60) {
            randomWeaponValue = normalList[Random.Range(0, normalList.Count)];
        }else if(randomValue <= 85) {
            randomWeaponValue = silverList[Random.Range(0, silverList.Count)];
        }else if(randomValue <= 95) {
            randomWeaponValue = goldList[Random.Range(0, goldList.Count)];
        }else {
            randomWeaponValue = legendaryList[Random.Range(0, legendaryList.Count)];
        }

        // The name and sprite are updated only when weapon data is found, but BuyWeapon runs for
        // the rolled weapon either way.
        WeaponData randomWeapon = PlayerInfo.Instance.GetWeaponData(randomWeaponValue);
        if(randomWeapon != null) {
            if(weaponNameText) {
                weaponNameText.text = randomWeapon.weaponName;
            }
            if(weaponSlotImage) {
                weaponSlotImage.sprite = randomWeapon.weaponSprite;
            }
            weaponSlotImage.SetNativeSize();
        }
        PlayerInfo.Instance.BuyWeapon(randomWeaponValue);

        // The 1.25 s shake matches the coroutine's first wait, so the chest sprite swaps to open
        // as the shake ends.
        chestTrans.DOShakeRotation(1.25f, 3f, 30, 360f, false);

        AudioManager.Instance.PlaySFX("ui_gacha_chest_shake");

        StartCoroutine(GetWeaponCoroutine());
    }
    /// <summary>
    /// From the roll, the weapon appears after 1.25 + 0.6 + 0.5 = 2.35 s, and the okay button 0.4 s
    /// after that.
    /// </summary>
    private IEnumerator GetWeaponCoroutine() {
        yield return new WaitForSeconds(1.25f);
        UIMainManager.Instance.CoinUIOff();
        AudioManager.Instance.PlaySFX("ui_gacha_chest_open");
        chestImage.sprite = chestOpenSprite;
        yield return new WaitForSeconds(0.6f);
        effectObj.SetActive(true);
        AudioManager.Instance.PlaySFX("ui_gacha_open_beam");
        yield return new WaitForSeconds(0.5f);
        
        weaponTrans.gameObject.SetActive(true);
        chestImage.gameObject.SetActive(false);
        weaponNameText.DOColor(Color.white, 0.4f).OnComplete(() => {
            okayButtonObj.SetActive(true);
        });
    }

    public void OKAY() {
        UIMainManager.Instance.CoinUIOn();
        getPreviewObj.SetActive(true);
        gachaButtonObj.SetActive(true);
        backButtonObj.SetActive(true);
        okayButtonObj.SetActive(false);
        // anchoredPosition takes a Vector2, so the z of this Vector3 is dropped; OnEnable instead
        // resets all three axes through anchoredPosition3D.
        weaponTrans.anchoredPosition = new Vector3(0, 0, 0);
        weaponNameText.color = new Color(1, 1, 1, 0);
        chestImage.gameObject.SetActive(true);
        chestImage.sprite = chestCloseSprite;
        chestTrans.localRotation = Quaternion.identity;
        weaponTrans.gameObject.SetActive(false);

    }
}
