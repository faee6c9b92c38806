/*
 * Builds the weapon shop grid and drives its selection panel. Awake creates one slot per weapon
 * type before END and places blank spacers among them. RefreshSlots has every slot re-check
 * itself. A dragged slot is mirrored by a drag image, and dropping it high enough equips it. The
 * Use and in-app buttons stay hidden until other code turns them on.
 */
using System;
using System.Collections.Generic;
using System.Text;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UI_ShopGrid : MonoBehaviour {
	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so other scripts reach the live grid through it.
	/// </summary>
	public static UI_ShopGrid Instance;

	[SerializeField]
	private GameObject slotSrcObj;

	[SerializeField]
	public RectTransform dragImageTrans;

	[SerializeField]
	private Image dragImage;

	[SerializeField]
	private GameObject useButtonObj;

	[SerializeField]
	private GameObject inappButtonObj;

	[SerializeField]
	private Text inappPriceText;

	[SerializeField]
	private Text selectedWeaponNameText;

	[SerializeField]
	private Text selectedWeaponDamageText;

	[SerializeField]
	private Text selectedWeaponContentText;

	[SerializeField]
	private Transform blankTrans;

	[SerializeField]
	private Transform[] blankLasts;

	/// <summary>
	/// END means no weapon chosen; Awake and OnEnable both reset it to that.
	/// </summary>
	public EWeapon selectWeaponType;

	private UI_ShopWeaponSlot selectedWeapon;

	private List<UI_ShopWeaponSlot> weaponList = new List<UI_ShopWeaponSlot>();

	private StringBuilder sb = new StringBuilder();

	private void OnDestroy() {
		Instance = null;
	}

	private void Awake() {
		Instance = this;
		selectWeaponType = EWeapon.END;
		// One slot per EWeapon value before END, and the last one, LEGENDARY, gets the centre
		// slot.
		for (int i = 0; i < (int)EWeapon.END; i++) {
			UI_ShopWeaponSlot slot = Instantiate(slotSrcObj, transform).GetComponent<UI_ShopWeaponSlot>();
			slot.transform.localScale = Vector3.one;
			slot.transform.localRotation = Quaternion.Euler(0f, 0f, 180f);
			slot.SetWeapon((EWeapon)i);
			weaponList.Add(slot);
			if ((EWeapon)i == EWeapon.LEGENDARY) {
				slot.SetCenter();
			}
		}
		blankTrans.SetAsLastSibling();
		// Moving to last and then back three puts blankTrans before the final three children; with
		// ten children it ends at index six, followed by indices seven to nine.
		blankTrans.SetSiblingIndex(blankTrans.GetSiblingIndex() - 3);
		// Each entry in turn is placed just before whatever child is last at that moment.
		foreach (Transform blank in blankLasts) {
			blank.SetAsLastSibling();
			blank.SetSiblingIndex(blank.GetSiblingIndex() - 1);
		}
		InappButtonOff();
		UseButtonOff();
	}

	private void OnEnable() {
		selectWeaponType = EWeapon.END;
		// Nothing is selected yet, so neither Use nor the price stays from an earlier visit.
		UseButtonOff();
		InappButtonOff();
		// The info panel shows the equipped weapon until another is chosen.
		SetWeaponInfo(PlayerInfo.Instance.GetWeaponData(PlayerInfo.Instance.myData.selectedWeapon));
		Debug.Log(selectWeaponType);
		RefreshSlots();
	}

	public void RefreshSlots() {
		// Owning both DARK and LIGHT grants LEGENDARY, only while it is not yet owned; slots are
		// checked afterwards so they see the new ownership.
		if (PlayerInfo.Instance.IsHaveWeapon(EWeapon.DARK) && PlayerInfo.Instance.IsHaveWeapon(EWeapon.LIGHT)) {
			Debug.Log(PlayerInfo.Instance.IsHaveWeapon(EWeapon.DARK));
			Debug.Log(PlayerInfo.Instance.IsHaveWeapon(EWeapon.LIGHT));
			if (!PlayerInfo.Instance.IsHaveWeapon(EWeapon.LEGENDARY)) {
				PlayerInfo.Instance.BuyWeapon(EWeapon.LEGENDARY);
			}
		}
		foreach (UI_ShopWeaponSlot slot in weaponList) {
			slot.Check();
		}
	}

	public void SetDragWeaponImage(UI_ShopWeaponSlot weapon) {
		selectedWeapon = weapon;
		dragImage.sprite = PlayerInfo.Instance.GetWeaponData(weapon.myWeaponType).weaponSprite;
	}

	public void DragWeaponEquipRequest() {
		// Only a drop above 1300 in anchored y equips; lower drops do nothing. SetDragWeaponImage
		// must have set selectedWeapon first.
		if (dragImageTrans.anchoredPosition3D.y > 1300f) {
			selectedWeapon.SelectThis();
		}
	}

	public void WeaponDragSlotOn() {
		dragImageTrans.gameObject.SetActive(true);
		// Resetting to 1 first makes each pop tween run from 1 to 1.3 over 0.2 seconds.
		dragImageTrans.localScale = Vector3.one;
		dragImageTrans.DOScale(1.3f, 0.2f).SetEase(Ease.OutCubic);
	}

	public void WeaponDragSlotOff() {
		dragImageTrans.localScale = Vector3.one;
		dragImageTrans.gameObject.SetActive(false);
	}

	public void WeaponDragSlotSetPos(Vector2 pos) {
		dragImageTrans.anchoredPosition = pos;
	}

	public void WeaponDragSlotSetWorldPos(Vector3 pos) {
		dragImageTrans.position = pos;
	}

	public void UseButtonOff() {
		useButtonObj.SetActive(false);
	}

	public void InappButtonOff() {
		inappButtonObj.SetActive(false);
	}

	public void UseButtonOn() {
		useButtonObj.SetActive(true);
	}

	public void InappButtonOn(float price) {
		// One builder is reused, and clearing Length drops the previous price. F2 keeps two
		// decimals, so 4.5 becomes "$ 4.50".
		sb.Length = 0;
		sb.Append("$ ");
		sb.Append(price.ToString("F2"));
		inappPriceText.text = sb.ToString();
		inappButtonObj.SetActive(true);
	}

	public void SetWeaponInfo(WeaponData data) {
		selectedWeaponNameText.text = data.weaponName;
		selectedWeaponDamageText.text = data.damage.ToString();
		selectedWeaponContentText.text = data.content;
	}

	public void Use() {
		// The choice is stored before saving so the save includes it, and only then does the shop
		// close.
		PlayerInfo.Instance.myData.selectedWeapon = selectWeaponType;
		PlayerInfo.Instance.SaveData();
		UIMainManager.Instance.ShopBack();
	}

	public void InappBuy() {
		IapManager.Instance.BuyWeapon(selectWeaponType);
	}
}
