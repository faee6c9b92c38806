/*
 * Keeps one scene-persistent object that runs the IronSource ads and reports ad views to a
 * PercentTracker. InitAD chooses which ad units to start and subscribes their handlers. Players
 * who bought ad removal get only rewarded video. A rewarded view mutes BGMManager, stores the
 * caller's callback, runs it on the SDK reward event, and restores the volume on close or failure.
 * The scene build index is recorded from sceneLoaded so the banner coroutine can show the banner
 * only in the in-game scene. PlayerInfo.Instance must exist before Start, because IsNoAds reads
 * it.
 */
using Percent.Event;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class ADManager : MonoBehaviour
{

	/// <summary>
	/// Set by the first Awake; any later copy destroys itself, so this always points to the
	/// surviving object.
	/// </summary>
	public static ADManager Instance;

	/// <summary>
	/// 배너 보여줘도 되는지
	/// </summary>
	private bool isShowBanner;

	/// <summary>
	/// Added in Awake only on the surviving instance, and receives the interstitial-opened and
	/// rewarded-closed view triggers.
	/// </summary>
	PercentTracker tracker;

	//여기에 각각의 게임의 광고 앱 키 입력
	const string AndroidID = "YOUR_ANDROID_APP_KEY";
	const string IosID = "YOUR_IOS_APP_KEY";
	/// <summary>
	/// Uses the iOS key only on the iPhone player; every other platform, the editor included, gets
	/// the Android key.
	/// </summary>
	static string AppKey => Application.platform == RuntimePlatform.IPhonePlayer ? IosID : AndroidID;

	[SerializeField]
	GoogleAnalyticsV3 googleAnalytics;
	/// <summary>
	/// Holds the callback from the latest ShowRewardedVideo; that method clears older listeners
	/// first, so one reward never runs two callbacks.
	/// </summary>
	UnityEvent onReward = new UnityEvent();

	int inGameSceneIndex = 2; //인게임 씬의 빌드인덱스
	/// <summary>
	/// Stays -1 until a scene loads after InitAD subscribes to sceneLoaded, so the banner coroutine
	/// treats that time as "not in game".
	/// </summary>
	int currentSceneIndex = -1; //현재 씬의 빌드인덱스

	enum BannerState
	{
		SHOW,
		HIDE
	}
	/// <summary>
	/// Records what the coroutine last asked the SDK for, so loadBanner or destroyBanner runs once
	/// per change and not on every 1.5 second tick.
	/// </summary>
	BannerState bannerState = BannerState.HIDE;

	string uniqueUserId;

	private void Awake()
	{
		uniqueUserId = SystemInfo.deviceUniqueIdentifier;
		if (Instance == null)
		{
			Instance = this;
			// Keeps the ad object and its event subscriptions alive across scene loads.
			DontDestroyOnLoad(gameObject);

			tracker = gameObject.AddComponent<PercentTracker>();
		}
		else
		{
			Destroy(gameObject);
		}
	}

	private void Start()
	{
		// Unity's bool conversion is false when the analytics reference is unassigned, so the
		// session start is optional.
		if (googleAnalytics)
		{
			googleAnalytics.StartSession();
		}
		InitAD();
	}
	/// <summary>
	/// 광고 초기화
	/// </summary>
	public void InitAD()
	{
		// Sets the user id before init, so the SDK sessions started below carry it.
		IronSource.Agent.setUserId(SystemInfo.deviceUniqueIdentifier);
		// Ad-free players start only rewarded video; banner and interstitial are never started for
		// them.
		if (!IsNoAds())
		{
			IronSource.Agent.init(AppKey, IronSourceAdUnits.REWARDED_VIDEO, IronSourceAdUnits.BANNER, IronSourceAdUnits.INTERSTITIAL);
		}
		else
		{
			IronSource.Agent.init(AppKey, IronSourceAdUnits.REWARDED_VIDEO);
		}

		IronSource.Agent.shouldTrackNetworkState(true);
		IronSource.Agent.validateIntegration();
		IronSource.Agent.setAdaptersDebug(false);

		// Subscribes handlers only for the units started above, in the same no-ads split.
		if (!IsNoAds())
		{
			InitBanner();
			InitInterstitial();
			InitRewardedVideo();
		}
		else
		{
			InitRewardedVideo();
		}
		SceneManager.sceneLoaded += OnLevelWasLoaded_V_5_4_0;
	}
	/// <summary>
	/// 배너 광고 초기화
	/// </summary>
	void InitBanner()
	{
		IronSourceEvents.onBannerAdLoadedEvent += BannerAdLoadedEvent;
		IronSourceEvents.onBannerAdLoadFailedEvent += BannerAdLoadFailedEvent;
		IronSourceEvents.onBannerAdClickedEvent += BannerAdClickedEvent;
		IronSourceEvents.onBannerAdScreenPresentedEvent += BannerAdScreenPresentedEvent;
		IronSourceEvents.onBannerAdScreenDismissedEvent += BannerAdScreenDismissedEvent;
		IronSourceEvents.onBannerAdLeftApplicationEvent += BannerAdLeftApplicationEvent;
	}

	/// <summary>
	/// 인터스티셜 광고 초기화
	/// </summary>
	void InitInterstitial()
	{
		//Add Interstitial Events
		IronSourceEvents.onInterstitialAdReadyEvent += InterstitialAdReadyEvent;
		IronSourceEvents.onInterstitialAdLoadFailedEvent += InterstitialAdLoadFailedEvent;
		IronSourceEvents.onInterstitialAdShowSucceededEvent += InterstitialAdShowSucceededEvent;
		IronSourceEvents.onInterstitialAdShowFailedEvent += InterstitialAdShowFailedEvent;
		IronSourceEvents.onInterstitialAdClickedEvent += InterstitialAdClickedEvent;
		IronSourceEvents.onInterstitialAdOpenedEvent += InterstitialAdOpenedEvent;
		IronSourceEvents.onInterstitialAdClosedEvent += InterstitialAdClosedEvent;

		// Requests the first interstitial at once, so ShowInterstitialAd can find one ready later.
		IronSource.Agent.loadInterstitial();
	}
	/// <summary>
	/// 리워드 비디오 광고 초기화
	/// </summary>
	void InitRewardedVideo()
	{
		IronSourceEvents.onRewardedVideoAdOpenedEvent += RewardedVideoAdOpenedEvent;
		IronSourceEvents.onRewardedVideoAdClosedEvent += RewardedVideoAdClosedEvent;
		IronSourceEvents.onRewardedVideoAvailabilityChangedEvent += RewardedVideoAvailabilityChangedEvent;
		IronSourceEvents.onRewardedVideoAdStartedEvent += RewardedVideoAdStartedEvent;
		IronSourceEvents.onRewardedVideoAdEndedEvent += RewardedVideoAdEndedEvent;
		IronSourceEvents.onRewardedVideoAdRewardedEvent += RewardedVideoAdRewardedEvent;
		IronSourceEvents.onRewardedVideoAdShowFailedEvent += RewardedVideoAdShowFailedEvent;
	}

	/// <summary>
	/// 전면 광고 요청
	/// </summary>
	public void ShowInterstitialAd()
	{
		// Shows only when the SDK has an interstitial ready, cross promotion allows it and ads are
		// not removed; otherwise it requests a load so a later call can succeed.
		if (IronSource.Agent.isInterstitialReady() && Percent.CrossPromotion.isInterstitialShowable() && !IsNoAds())
		{
			IronSource.Agent.showInterstitial();
		}
		else
		{
			if (!IsNoAds())
			{
				IronSource.Agent.loadInterstitial();
			}

		}
	}

	/// <summary>
	/// 배너 광고 코루틴
	/// </summary>
	void startBannerCoroutine()
	{
		StartCoroutine(setStatusOfBanner());
	}

	/// <summary>
	/// Polls every 1.5 seconds until the object is destroyed. In the in-game scene the banner
	/// follows isShowBanner; in any other scene a shown banner is destroyed. It stops at once if
	/// ads were removed when it started.
	/// </summary>
	IEnumerator setStatusOfBanner()
	{
		if (IsNoAds())
		{
			yield break;
		}
		// Reuses one wait object for every tick instead of making a new one each loop.
		WaitForSeconds wait = new WaitForSeconds(1.5f);
		while (true)
		{
			Debug.Log("banner routine");
			if (currentSceneIndex.Equals(inGameSceneIndex))
			{
				if (isShowBanner && bannerState.Equals(BannerState.HIDE))
				{
					IronSource.Agent.loadBanner(IronSourceBannerSize.BANNER, IronSourceBannerPosition.TOP);
					bannerState = BannerState.SHOW;

					Debug.Log("banner show");
				}
				else if (!isShowBanner && bannerState.Equals(BannerState.SHOW))
				{
					IronSource.Agent.destroyBanner();
					bannerState = BannerState.HIDE;

					Debug.Log("banner hide");
				}
			}
			else
			{
				if (bannerState.Equals(BannerState.SHOW))
				{
					IronSource.Agent.destroyBanner();
					bannerState = BannerState.HIDE;

					Debug.Log("banner hide");
				}
			}

			yield return wait;
		}
	}

	/// <summary>
	/// 배너 요청
	/// </summary>
	public void ShowBanner()
	{
		// Loads the banner directly without touching bannerState, so the coroutine does not know
		// about banners shown this way.
		if (IsNoAds())
		{
			return;
		}
		Debug.Log("Request Banner");
		IronSource.Agent.loadBanner(IronSourceBannerSize.BANNER, IronSourceBannerPosition.TOP);
	}

	public void HideBanner()
	{
		Debug.Log("Destroy Banner");
		IronSource.Agent.destroyBanner();
	}
	void OnLevelWasLoaded_V_5_4_0(Scene scene, LoadSceneMode mode)
	{
		currentSceneIndex = scene.buildIndex;
	}
	/// <summary>
	/// 보상형 비디오 광고 요청
	/// </summary>
	/// <param name="onReward"></param>
	public void ShowRewardedVideo(UnityAction onReward)
	{
		// Mutes music while the video plays; only the closed and show-failed handlers set it back
		// to 1.
		BGMManager.Instance.masterVolume = 0;
		// Drops the previous callback so an earlier caller's reward cannot run again.
		this.onReward.RemoveAllListeners();
		this.onReward.AddListener(onReward);

		if (IronSource.Agent.isRewardedVideoAvailable())
		{
			IronSource.Agent.showRewardedVideo();
		}
		else
		{
			// When no video is available, it repeats the user id and rewarded-only init, then
			// calls show right away.
			IronSource.Agent.setUserId(SystemInfo.deviceUniqueIdentifier);
			IronSource.Agent.init(AppKey, IronSourceAdUnits.REWARDED_VIDEO);
			IronSource.Agent.showRewardedVideo();
		}
	}

	/// <summary>
	/// 광고 제거 결제 했는지
	/// </summary>
	/// <returns></returns>
	public bool IsNoAds()
	{
		return PlayerInfo.Instance.myData.isRemoveADS;
	}


	/************ 광고 핸들러 리스너 ************/
	void InterstitialAdLoadFailedEvent(IronSourceError error)
	{
	}

	void InterstitialAdShowSucceededEvent()
	{
	}

	void InterstitialAdShowFailedEvent(IronSourceError error)
	{
		Debug.Log(error);
	}

	void InterstitialAdClickedEvent()
	{
	}

	void InterstitialAdClosedEvent()
	{
		// Requests the next interstitial as soon as one closes.
		IronSource.Agent.loadInterstitial();
	}

	void InterstitialAdReadyEvent()
	{
	}
	void InterstitialAdOpenedEvent()
	{
		tracker.triggerSeeAdsInterstitial();
	}
	/************ 보상형 비디오 광고 핸들러 리스너 ************/
	void RewardedVideoAdRewardedEvent(IronSourcePlacement placement)
	{
		// Runs the stored callback on the SDK reward event, which is separate from the close
		// event.
		onReward.Invoke();
	}
	/************ 배너 광고 핸들러 리스너 ************/
	void BannerAdLoadedEvent()
	{
	}
	void BannerAdLoadFailedEvent(IronSourceError error)
	{
		Debug.Log(error);
	}
	void BannerAdClickedEvent()
	{
	}
	void BannerAdScreenPresentedEvent()
	{
	}
	void BannerAdScreenDismissedEvent()
	{
	}
	void BannerAdLeftApplicationEvent()
	{
	}
	/************ 보상형 비디오 광고 핸들러 리스너 ************/
	void RewardedVideoAdOpenedEvent()
	{
	}
	void RewardedVideoAdClosedEvent()
	{
		// Restores music and reports a rewarded view on every close, whether or not the reward
		// event fired.
		BGMManager.Instance.masterVolume = 1;

		tracker.triggerSeeAdsReward();
	}
	void RewardedVideoAvailabilityChangedEvent(bool available)
	{
	}
	void RewardedVideoAdStartedEvent()
	{
	}
	void RewardedVideoAdEndedEvent()
	{
	}
	void RewardedVideoAdShowFailedEvent(IronSourceError error)
	{
		// Restores music on a failed show; the stored reward callback is not run.
		BGMManager.Instance.masterVolume = 1;
		Debug.Log(error);
	}


	private void OnApplicationPause(bool isPaused)
	{
		// Forwards pause and resume to the SDK, as it needs them for its own session handling.
		IronSource.Agent.onApplicationPause(isPaused);
	}
}
