/*
 * Runs the title screen's settings panel, audio toggles and animated exits to the shop and gacha
 * screens. A single option button toggles the panel: OnEnable and OptionClose bind it to
 * OptionOpen, and OptionOpen rebinds it to OptionClose. Opening and closing fade a dimmer and the
 * option images, rotate two wheels, and run named coroutines that ease the grid's spacing and
 * bottom padding. Sound and music toggles store the choice through PlayerInfo and start or stop
 * playback.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UI_TitleSceneDirection : MonoBehaviour {
	[SerializeField]
	[Header("Title")]
	private GameObject noadsButtonObj;

	[SerializeField]
	private Image blackImage;

	[SerializeField]
	private GridLayoutGroup optionGrid;

	[SerializeField]
	private Image[] optionImages;

	[SerializeField]
	private Button optionButton;

	[SerializeField]
	private Transform wheelBigTrans;

	[SerializeField]
	private Transform wheelSmallTrans;

	[SerializeField]
	private Transform leftWeaponTrans;

	[SerializeField]
	private Transform rightWeaponTrans;

	[SerializeField]
	private Image boxImage;

	[SerializeField]
	private Sprite boxOpen;

	[SerializeField]
	private Sprite boxClose;

	[SerializeField]
	private GameObject soundOn;

	[SerializeField]
	private GameObject soundOff;

	[SerializeField]
	private GameObject musicOn;

	[SerializeField]
	private GameObject musicOff;

	/// <summary>
	/// True from each enable that applies sound on until that SoundOn. The sound state applied on
	/// enable therefore plays no click, and later toggles do.
	/// </summary>
	private bool soundFirst = true;

	/// <summary>
	/// Undoes what the last visit may have left: weapon rotations from GoShop, option images faded
	/// out with their tweens killed, the dimmer hidden and the chest closed.
	/// </summary>
	private void OnEnable() {
		FrontUI.Instance.LoadingOff();
		// -220 and padding 0 are the closed-panel values that OptionGridClose also targets, so the
		// panel starts collapsed, and the button opens it.
		optionGrid.spacing = new Vector2(0f, -220f);
		optionGrid.padding.bottom = 0;
		optionButton.onClick.RemoveAllListeners();
		optionButton.onClick.AddListener(OptionOpen);
		leftWeaponTrans.localRotation = Quaternion.Euler(0f, 180f, 0f);
		rightWeaponTrans.localRotation = Quaternion.identity;
		foreach (Image image in optionImages) {
			image.DOKill();
			image.color = new Color(1f, 1f, 1f, 0f);
		}
		blackImage.gameObject.SetActive(false);
		
		soundFirst = PlayerInfo.Instance.myData.isSoundOn;
		if (PlayerInfo.Instance.myData.isSoundOn) {
			SoundOn();
		} else {
			SoundOff();
		}

		if (PlayerInfo.Instance.myData.isMusicOn) {
			MusicOn();
		} else {
			MusicOff();
		}

		boxImage.sprite = boxClose;
	}

	public void NoAdsRefresh() {
		// Shown only while ads have not been removed; OnEnable does not call this, so other code
		// must.
		if (PlayerInfo.Instance.myData.isRemoveADS) {
			noadsButtonObj.SetActive(false);
		} else {
			noadsButtonObj.SetActive(true);
		}
	}

	public void OptionOpen() {
		AudioManager.Instance.PlaySFX("ui_setting");
		blackImage.gameObject.SetActive(true);
		// Stops a close fade still running, whose end would hide the dimmer.
		blackImage.DOKill();
		blackImage.DOColor(new Color(0f, 0f, 0f, 0.7f), 0.2f);
		foreach (Image image in optionImages) {
			image.DOKill();
			image.DOColor(Color.white, 0.2f);
		}
		// The coroutines are started and stopped by name because StopCoroutine with a string only
		// stops coroutines started with that same string.
		StopCoroutine("OptionGridClose");
		StartCoroutine("OptionGridOpen");
		optionButton.onClick.RemoveAllListeners();
		optionButton.onClick.AddListener(OptionClose);
		wheelBigTrans.DOKill();
		wheelSmallTrans.DOKill();
		// FastBeyond360 turns the big wheel to -90 and the small one to +90 in z over 0.4 seconds;
		// OptionClose returns both to 0 by the shortest path.
		wheelBigTrans.DOLocalRotate(new Vector3(0f, 0f, -90f), 0.4f, RotateMode.FastBeyond360);
		wheelSmallTrans.DOLocalRotate(new Vector3(0f, 0f, 90f), 0.4f, RotateMode.FastBeyond360);
	}

	private IEnumerator OptionGridOpen() {
		// Starting from the current values lets an interrupted close continue smoothly from where
		// it stopped.
		float startBottom = optionGrid.padding.bottom;
		float targetBottom = 200f;
		float startSpacing = optionGrid.spacing.y;
		float targetSpacing = 10f;
		float totalTime = 0f;
		float duration = 0.3f;
		while (true) {
			totalTime += Time.deltaTime;
			// At ratio 0.5, spacing from -220 toward 10 is -105, and bottom padding from 0 toward
			// 200 is 100, truncated to int. The loop ends only once the curve returns 1 or more.
			float ratio = MyAnimationCurve.Instance.outQuad.Evaluate(totalTime / duration);
			Vector2 newSpacing = new Vector2(0f, Mathf.Lerp(startSpacing, targetSpacing, ratio));
			optionGrid.spacing = newSpacing;
			int newBottom = (int)Mathf.Lerp(startBottom, targetBottom, ratio);
			optionGrid.padding.bottom = newBottom;
			if (ratio >= 1f) {
				break;
			}
			yield return null;
		}
	}

	public void OptionClose() {
		AudioManager.Instance.PlaySFX("ui_setting");
		foreach (Image image in optionImages) {
			image.DOKill();
			image.DOColor(new Color(1f, 1f, 1f, 0f), 0.2f);
		}
		StartCoroutine("OptionGridClose");
		StopCoroutine("OptionGridOpen");
		// The dimmer is deactivated only when its fade completes; OptionOpen kills this tween, so
		// a quick reopen keeps it visible.
		blackImage.DOColor(new Color(0f, 0f, 0f, 0f), 0.2f).OnComplete(delegate() {
			blackImage.gameObject.SetActive(false);
		});
		optionButton.onClick.RemoveAllListeners();
		optionButton.onClick.AddListener(OptionOpen);
		wheelBigTrans.DOKill();
		wheelSmallTrans.DOKill();
		wheelBigTrans.DOLocalRotate(new Vector3(0f, 0f, 0f), 0.4f, RotateMode.Fast);
		wheelSmallTrans.DOLocalRotate(new Vector3(0f, 0f, 0f), 0.4f, RotateMode.Fast);
	}

	private IEnumerator OptionGridClose() {
		// Eases back to padding 0 and spacing -220; from spacing 10, ratio 0.5 gives -105.
		float startBottom = optionGrid.padding.bottom;
		float targetBottom = 0f;
		float startSpacing = optionGrid.spacing.y;
		float targetSpacing = -220f;
		float totalTime = 0f;
		float duration = 0.3f;
		while (true) {
			totalTime += Time.deltaTime;
			float ratio = MyAnimationCurve.Instance.outQuad.Evaluate(totalTime / duration);
			Vector2 newSpacing = new Vector2(0f, Mathf.Lerp(startSpacing, targetSpacing, ratio));
			optionGrid.spacing = newSpacing;
			int newBottom = (int)Mathf.Lerp(startBottom, targetBottom, ratio);
			optionGrid.padding.bottom = newBottom;
			if (ratio >= 1f) {
				break;
			}
			yield return null;
		}
	}

	public void SoundOn() {
		PlayerInfo.Instance.SoundOn();
		
		// The soundOn object is hidden and soundOff is shown here, and SoundOff does the reverse;
		// Unity's bool check skips either one when it is unassigned or destroyed.
		if (soundOn) {
			soundOn.SetActive(false);
		}
		if (soundOff) {
			soundOff.SetActive(true);
		}
		AudioManager.Instance.SFXStart();
		if (soundFirst) {
			soundFirst = false;
		} else {
			AudioManager.PlayButtonClick();
		}
	}

	public void SoundOff() {
		PlayerInfo.Instance.SoundOff();
		
		if (soundOn) {
			soundOn.SetActive(true);
		}
		if (soundOff) {
			soundOff.SetActive(false);
		}
		AudioManager.Instance.SFXStop();
	}

	public void MusicOn() {
		PlayerInfo.Instance.MusicOn();
		
		if (musicOn) {
			musicOn.SetActive(false);
		}
		if (musicOff) {
			musicOff.SetActive(true);
		}
		// If unpausing reports false, bgm2 is started instead; either way the master volume
		// becomes 0.6.
		if (!BGMManager.Instance.UnPauseBGM()) {
			BGMManager.Instance.PlayBGM("bgm2");
		}
		BGMManager.Instance.masterVolume = 0.6f;
	}

	public void MusicOff() {
		PlayerInfo.Instance.MusicOff();
		
		if (musicOn) {
			musicOn.SetActive(true);
		}
		if (musicOff) {
			musicOff.SetActive(false);
		}
		// This pauses rather than stops, so MusicOn can resume the track through UnPauseBGM.
		BGMManager.Instance.PauseBGM();
	}

	public void GoShop() {
		// Input stays blocked until the left weapon's second turn ends. Each weapon tilts to 15
		// degrees in 0.3 seconds, then swings to -100 in 0.2 seconds, and the right one's finish
		// opens the shop about 0.5 seconds after the call.
		FrontUI.Instance.TouchBlockOn();
		StartCoroutine(GoShopSound());
		leftWeaponTrans.DOLocalRotate(new Vector3(0f, 180f, 15f), 0.3f, RotateMode.FastBeyond360).OnComplete(delegate() {
			leftWeaponTrans.DOLocalRotate(new Vector3(0f, 180f, -100f), 0.2f, RotateMode.FastBeyond360).OnComplete(delegate() {
				FrontUI.Instance.TouchBlockOff();
			});
		});
		rightWeaponTrans.DOLocalRotate(new Vector3(0f, 0f, 15f), 0.3f, RotateMode.FastBeyond360).OnComplete(delegate() {
			rightWeaponTrans.DOLocalRotate(new Vector3(0f, 0f, -100f), 0.2f, RotateMode.FastBeyond360).OnComplete(delegate() {
				UIMainManager.Instance.ShopGo();
			});
		});
	}

	private IEnumerator GoShopSound() {
		// 0.3 seconds matches the end of the weapons' first tilt.
		yield return new WaitForSeconds(0.3f);
		AudioManager.Instance.PlaySFX("ui_select_sword_unique");
	}

	public void GoGacha() {
		// OnEnable closes the box again; the gacha screen opens 0.4 seconds after the chest sound.
		boxImage.sprite = boxOpen;
		AudioManager.Instance.PlaySFX("ui_gacha_chest_open");
		StartCoroutine(GoGachaCorou());
	}

	private IEnumerator GoGachaCorou() {
		yield return new WaitForSeconds(0.4f);
		UIMainManager.Instance.GachaGo();
	}

	public void OpenYT() {
		Application.OpenURL("https://www.youtube.com/channel/YOUR_CHANNEL_ID/featured");
	}

	public void OpenMoreGame() {
		// Both link buttons pass a fixed address to Application.OpenURL, which opens it outside
		// the game.
		Application.OpenURL("https://play.google.com/store/apps/dev?id=YOUR_DEVELOPER_ID");
	}
}
