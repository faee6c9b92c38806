/*
 * Sells seven non-consumable Google Play products (a no-ads unlock and six weapons) through Unity
 * Purchasing and turns each completed purchase into an in-game reward. Awake keeps one surviving
 * instance, Start initializes the store once, and BuyNoADS or BuyWeapon leads to BuyProductID,
 * which starts an asynchronous purchase. The store answers in ProcessPurchase or OnPurchaseFailed.
 * New purchases are posted to a receipt validation server before handlePurchaseSuccess grants the
 * reward, while restored purchases are granted directly. A loading overlay, driven by the
 * loadingBlockOn/loadingBlockOff delegates, is shown at the start of each flow and hidden on every
 * exit path.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using Facebook.Unity;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;

public class IapManager : MonoBehaviour, IStoreListener
{

    /// <summary>
    /// Set true by BuyProductID and false by RestorePurchases and RestoreCheck; ProcessPurchase
    /// reads it to choose between server validation and an immediate grant.
    /// </summary>
    bool checkReceipt;
    /// <summary>
    /// Fetched in Awake only on the instance that survives; handlePurchaseSuccess checks it for
    /// null, so the component on the same GameObject is optional.
    /// </summary>
    private Percent.Event.PercentTracker percentTracker = null;
    // 제품 id
    [Header("etc")]
    public string inapp_no_ads;

    [Header("Sword")]
    public string inapp_sword_01;
    /// <summary>
    /// Each id is used as both the generic product id and the Google Play id, and
    /// handlePurchaseSuccess compares incoming ids against these same fields with ordinal matching.
    /// </summary>
    public string inapp_sword_02;
    public string inapp_sword_03;
    public string inapp_sword_04;
    public string inapp_legend_sword_01;
    public string inapp_legend_sword_02;

    /// <summary>
    /// Static, so the store connection outlives scene loads and duplicate instances; it is set only
    /// in OnInitialized and cleared in OnApplicationQuit.
    /// </summary>
    private static IStoreController m_StoreController;          // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

    /// <summary>
    /// Returns the instance registered in Awake; the setter discards any value assigned to it.
    /// </summary>
    public static IapManager Instance
    {
        get { return sInstance; }
        private set { }
    }
    static IapManager sInstance = null;

    /// <summary>
    /// Copied from FrontUI in Start, so purchase calls made before Start run without an overlay;
    /// each flow that invokes loadingBlockOn must reach loadingBlockOff on every outcome.
    /// </summary>
    public Action loadingBlockOn;
    public Action loadingBlockOff;

    /// <summary>
    /// True only between InitiatePurchase and handlePurchaseSuccess, so the tracker and analytics
    /// events fire for purchases started in this session and not for restored transactions.
    /// </summary>
    private bool isBuy = false;

    private string receiptUrl = "https://api.receipts.example/v3/receipt/validation";
    private string receiptDevUrl = "https://dev.receipts.example/v3/receipt/validation";
    /// <summary>
    /// Both are refreshed from Percent before each purchase and each validation request; uuid keeps
    /// its initial value when no UUID is available.
    /// </summary>
    private string gameID = string.Empty;
    private string uuid = "0000";

    /// <summary>
    /// The first instance registers itself and survives scene loads; any later copy destroys its
    /// own GameObject, so only one listener receives store callbacks.
    /// </summary>
    void Awake()
    {
        if (sInstance == null)
        {
            percentTracker = GetComponent<Percent.Event.PercentTracker>();
            sInstance = this;
            DontDestroyOnLoad(this.gameObject);
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    /// <summary>
    /// Initialization is skipped when the static controller already exists. FrontUI.Instance must
    /// already exist when Start runs, because its overlay methods are bound here.
    /// </summary>
    void Start()
    {
        // If we haven't set up the Unity Purchasing reference
        if (m_StoreController == null)
        {
            // Begin to configure our connection to Purchasing
            InitializePurchasing();
        }

        loadingBlockOn = FrontUI.Instance.InappLoadingOn;
        loadingBlockOff = FrontUI.Instance.InappLoadingOff;
    }

    /// <summary>
    /// Registers all seven product ids as NonConsumable and starts asynchronous initialization. The
    /// result arrives in OnInitialized or OnInitializeFailed, and there is no retry here if it
    /// fails.
    /// </summary>
    public void InitializePurchasing()
    {

        // If we have already connected to Purchasing ...
        if (IsInitialized())
        {
            // ... we are done here.
            Debug.Log("init return");
            return;
        }

        // Create a builder, first passing in a suite of
        // Unity provided stores.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        builder.AddProduct(inapp_no_ads, ProductType.NonConsumable, new IDs { { inapp_no_ads, GooglePlay.Name } });
        builder.AddProduct(inapp_sword_01, ProductType.NonConsumable, new IDs { { inapp_sword_01, GooglePlay.Name } });
        builder.AddProduct(inapp_sword_02, ProductType.NonConsumable, new IDs { { inapp_sword_02, GooglePlay.Name } });
        builder.AddProduct(inapp_sword_03, ProductType.NonConsumable, new IDs { { inapp_sword_03, GooglePlay.Name } });
        builder.AddProduct(inapp_sword_04, ProductType.NonConsumable, new IDs { { inapp_sword_04, GooglePlay.Name } });
        builder.AddProduct(inapp_legend_sword_01, ProductType.NonConsumable, new IDs { { inapp_legend_sword_01, GooglePlay.Name } });
        builder.AddProduct(inapp_legend_sword_02, ProductType.NonConsumable, new IDs { { inapp_legend_sword_02, GooglePlay.Name } });

        // Supplies the Google Play public key through the store-specific configuration before
        // Initialize is called.
        builder.Configure<IGooglePlayConfiguration>().SetPublicKey("YOUR_GOOGLE_PLAY_PUBLIC_KEY");

        // Kick off the remainder of the set-up with an asynchrounous call, passing the configuration
        // and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
        // 스토어 초기화
        UnityPurchasing.Initialize(this, builder);
    }

    /// <summary>
    /// Only OnInitialized sets both references, so this stays false until the store has finished
    /// initializing successfully.
    /// </summary>
    private bool IsInitialized()
    {
        Debug.Log("m_StoreExtensionProvider : " + (m_StoreController != null));
        Debug.Log("m_StoreExtensionProvider : " + (m_StoreExtensionProvider != null));

        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }


    public void BuyNoADS()
    {
        BuyProductID(inapp_no_ads);
    }

    /// <summary>
    /// Must mirror the id-to-weapon mapping in handlePurchaseSuccess. An enum value that is not
    /// listed falls to default, which shows no overlay and starts no purchase.
    /// </summary>
    public void BuyWeapon(EWeapon weaponType)
    {
        switch (weaponType)
        {
            case EWeapon.GOLD_FIRE:
                BuyProductID(inapp_sword_01);
                break;

            case EWeapon.GOLD_GOLD:
                BuyProductID(inapp_sword_02);
                break;

            case EWeapon.GOLD_HEART:
                BuyProductID(inapp_sword_03);
                break;

            case EWeapon.GOLD_ICE:
                BuyProductID(inapp_sword_04);
                break;

            case EWeapon.DARK:
                BuyProductID(inapp_legend_sword_01);
                break;

            case EWeapon.LIGHT:
                BuyProductID(inapp_legend_sword_02);
                break;

            default:
                break;

        }// end switch
    }


    /// <summary>
    /// Shows the overlay and then either starts the purchase or hides the overlay again when the
    /// store is not ready or the product is missing or unavailable. When a purchase starts, the
    /// overlay stays up until ProcessPurchase or OnPurchaseFailed clears it.
    /// </summary>
    private void BuyProductID(string productId)
    {
        gameID = Percent.Config.GAME_ID.ToString();
        if(Percent.UUIDLoader.hasUUID()) { uuid = Percent.UUIDLoader.tryGetUUID(); }
        

        // Set before the store is asked, so any ProcessPurchase callback from this point on goes
        // through sendPostReceipt.
        checkReceipt = true;

        // 로딩레이어 실행
        if (loadingBlockOn != null)
            loadingBlockOn.Invoke();

        // Buy the product using its general identifier. Expect a response either 
        // through ProcessPurchase or OnPurchaseFailed asynchronously.
        if (IsInitialized())
        {
            // ... look up the Product reference with the general product identifier and the Purchasing 
            // system's products collection.
            Product product = m_StoreController.products.WithID(productId);

            // If the look up found a product for this device's store and that product is ready to be sold ... 
            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));

                // Set only after the product is confirmed available, so failed lookups never mark
                // the session as buying.
                isBuy = true;
                // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed 
                // asynchronously.
                m_StoreController.InitiatePurchase(product);
            }
            // Otherwise ...
            else
            {
                // 로딩레이어 실행 끝
                if (loadingBlockOff != null)
                    loadingBlockOff.Invoke();

                // ... report the product look-up failure situation  
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        // Otherwise ...
        else
        {
            Debug.Log("BuyProductID FAIL. Not initialized.");
            // 로딩레이어 실행 끝
            if (loadingBlockOff != null)
                loadingBlockOff.Invoke();
        }
    }

    // 안드로이드 로컬저장 구매정보 리스토어 삭제
    public void MakeAndroidRestore()
    {
        // Shows the overlay for one second through RestoreCheck; any exception from clearing the
        // transaction log is only logged, so the overlay still closes on its timer.
        RestoreCheck();
        try
        {
            UnityPurchasing.ClearTransactionLog();
        }
        catch (Exception e)
        {
            Debug.Log(e);
        }
    }

    // Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
    // 구매한 목록을 복구
    public void RestorePurchases()
    {
        // Restored transactions arrive in ProcessPurchase, and with this flag false they are
        // granted without validation and without the isBuy analytics.
        checkReceipt = false;

        // 로딩레이어 실행
        if (loadingBlockOn != null)
            loadingBlockOn.Invoke();

        // If Purchasing has not yet been set up ...
        if (!IsInitialized())
        {
            // ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
            Debug.Log("RestorePurchases FAIL. Not initialized.");

            // The overlay is closed on all three exits: not initialized, the Apple callback, and
            // an unsupported platform.
            if (loadingBlockOff != null)
                loadingBlockOff.Invoke();

            return;
        }

        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            // ... begin restoring purchases
            Debug.Log("RestorePurchases started ...");

            // Fetch the Apple store-specific subsystem.
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
            // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
            // 이전구매한 프로덕트의 구매 내역을 불러옵니다.
            apple.RestoreTransactions((result) =>
            {
                // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                // no purchases are available to be restored.
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
                // Both branches close the overlay; the purchase sound plays only when restoration
                // succeeds, and the restored items themselves are granted separately in
                // ProcessPurchase.
                if (result)
                {
                    AudioManager.Instance.PlaySFX("ui_inapp_buy");
                    Debug.Log("****************\t\t\tRestore Successsss\t\t\t****************");

                    // 로딩레이어 실행 끝
                    if (loadingBlockOff != null)
                        loadingBlockOff.Invoke();

                }
                else
                {
                    Debug.Log("****************\t\t\tRestore Failedddddd\t\t\t****************");

                    // 로딩레이어 실행 끝
                    if (loadingBlockOff != null)
                        loadingBlockOff.Invoke();
                }
            });


        }
        // Otherwise ...
        else
        {
            if (loadingBlockOff != null)
                loadingBlockOff.Invoke();

            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }


    /// <summary>
    /// Makes no store call; it clears checkReceipt and holds the overlay open for one second
    /// through RestoreCheckDirection.
    /// </summary>
    public void RestoreCheck()
    {
        checkReceipt = false;
        // 로딩레이어 실행
        if (loadingBlockOn != null)
            loadingBlockOn.Invoke();
        StartCoroutine(RestoreCheckDirection());
    }
    IEnumerator RestoreCheckDirection()
    {
        // Uses WaitForSeconds, so the delay follows Time.timeScale.
        yield return new WaitForSeconds(1f);
        // 로딩레이어 실행 끝
        if (loadingBlockOff != null)
            loadingBlockOff.Invoke();
    }
    //  
    // --- IStoreListener
    //

    // 처음 초기화시 실행
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. Collect our Purchasing references.

        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;
    }

    // 초기화 과정이 실패하면 실행
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        // 로딩레이어 실행 끝
        if (loadingBlockOff != null)
            loadingBlockOff.Invoke();

        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    #region 구매
    // Called when a purchase completes.
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // New purchases are validated asynchronously, and restored ones are granted at once.
        if (checkReceipt)
        {
            StartCoroutine(sendPostReceipt(args));
        }
        else
        {
            handlePurchaseSuccess(args);
        }

        // Reports Complete right away, before the validation coroutine has finished, so the store
        // finalizes the transaction whatever the server later answers.
        return PurchaseProcessingResult.Complete;
    }
    // 구매 실패 시 실행
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log("OnPurchaseFailed");
        // 로딩레이어 실행 끝
        if (loadingBlockOff != null)
            loadingBlockOff.Invoke();
    }

    /// <summary>
    /// Clears the static store references on quit, so the next Start initializes again.
    /// </summary>
    void OnApplicationQuit()
    {
        m_StoreController = null;
        m_StoreExtensionProvider = null;
    }

    /// <summary>
    /// Always sends os "android" together with a payload built from the Google Play receipt. A
    /// "false" reply grants nothing, while "true", any other reply and a timeout all grant the
    /// reward.
    /// </summary>
    private IEnumerator sendPostReceipt(PurchaseEventArgs args)
    {
        Debug.Log("Start receipt validation");

        string os = "android";
        string payload = buildAndroidPayload(args);

        Debug.Log("receipt payload : " + payload);

        gameID = Percent.Config.GAME_ID.ToString();
        if(Percent.UUIDLoader.hasUUID()) { uuid = Percent.UUIDLoader.tryGetUUID(); }

        WWWForm data = new WWWForm();
        data.AddField("os", os);
        data.AddField("gameId", gameID);
        data.AddField("uuid", uuid);
        data.AddField("payload", payload);

        var url = receiptUrl;
        Debug.Log("url : " + url + data.data.ToString());
        // Debug builds post to the development validation endpoint instead of the production one.
        if (Debug.isDebugBuild) { url = receiptDevUrl; }

        WWW www = new WWW(url, data);
        var timer = 0f;
        // Polls once per frame. If the request is still not done once the timer passes 10 seconds,
        // the reward is granted anyway and the request is disposed.
        while (www.isDone == false)
        {
            if(timer > 10.0f)
            {
                Debug.Log("Receipt request time expired");
                handlePurchaseSuccess(args);
                www.Dispose();
                yield break;
            }

            // The timer adds up scaled frame time, so at 60 frames per second the limit is reached
            // after about 600 frames.
            timer += Time.deltaTime;
            yield return null;
        }

        yield return www;

        // Only the exact text "false" refuses the purchase; the overlay is closed here because
        // handlePurchaseSuccess, which normally closes it, is not called.
        if (www.text.Equals("false"))
        {
            www.Dispose();
            // 로딩레이어 실행 끝
            if (loadingBlockOff != null)
                loadingBlockOff.Invoke();
            yield break;
        }

        if (www.text.Equals("true"))
        {
            Debug.Log("Receipt validation SUCCESS. It's valid receipt.");
            handlePurchaseSuccess(args);
        }
        else
        {
            // Any reply other than "true" or "false", including an empty body, is treated like
            // success.
            Debug.Log("Receipt validation No Response.");
            handlePurchaseSuccess(args);
        }

        www.Dispose();
    }

    #region Bulid Payload
    /// <summary>
    /// Builds a JSON object with packageName, productId and token. The token is taken from the
    /// purchaseToken field of the inner purchase JSON, which is embedded in the receipt's Payload
    /// string.
    /// </summary>
    private string buildAndroidPayload(PurchaseEventArgs args)
    {
        System.Text.StringBuilder payload = new System.Text.StringBuilder();
        payload.Append("{\"packageName\":\"");
        payload.Append(Application.identifier);
        payload.Append("\",\"productId\":\"");
        payload.Append(args.purchasedProduct.definition.id);
        payload.Append("\",\"token\":\"");

        string receipt = args.purchasedProduct.receipt;
        Boomlagoon.JSON.JSONObject secondJSON = Boomlagoon.JSON.JSONObject.Parse(receipt);
        string payloadJson = secondJSON.GetString("Payload");
        // Removing every backslash unescapes the nested JSON so that its fields can be found by
        // plain text search.
        payloadJson = payloadJson.Replace("\\", string.Empty);

        int jsonIndexNumber = 7;
        int signatureIndexNumber = 3;

        // Keeps the text starting 7 characters after the first "json", then cuts it off 3
        // characters before "signature". For example, "json" at index 12 makes the text start at
        // index 19. If "json" is missing, IndexOf gives -1 and the cut starts at index 6.
        payloadJson = payloadJson.Substring(payloadJson.IndexOf("json") + jsonIndexNumber);
        payloadJson = payloadJson.Remove(payloadJson.IndexOf("signature") - signatureIndexNumber);

        // Last JSon
        Boomlagoon.JSON.JSONObject lastJson = Boomlagoon.JSON.JSONObject.Parse(payloadJson);
        // The token is appended without escaping, so the result is valid JSON only if the token
        // contains no quote characters.
        string purchaseToken = lastJson.GetString("purchaseToken");

        payload.Append(purchaseToken);

        payload.Append("\"}");
        return payload.ToString();
    }
    #endregion

    /// <summary>
    /// Maps the purchased id to its reward, closes the overlay, then plays feedback and refreshes
    /// the UI on success. An id that matches none of the fields counts as a failure and is only
    /// logged.
    /// </summary>
    private void handlePurchaseSuccess(PurchaseEventArgs args)
    {
        // 구매 성공시 성공 기록을 true로
        bool isSuccess = true;

        if (string.Equals(args.purchasedProduct.definition.id, inapp_no_ads, StringComparison.Ordinal))
        {
            // Only the no-ads branch saves player data here. The title screen is refreshed only if
            // a UIMainManager is present.
            PlayerInfo.Instance.myData.isRemoveADS = true;
            PlayerInfo.Instance.SaveData();

            if (UIMainManager.Instance)
            {
                UIMainManager.Instance.titleScene.NoAdsRefresh();
            }
        }
        else if (string.Equals(args.purchasedProduct.definition.id, inapp_sword_01, StringComparison.Ordinal))
        {
            PlayerInfo.Instance.BuyWeapon(EWeapon.GOLD_FIRE);
        }
        else if (string.Equals(args.purchasedProduct.definition.id, inapp_sword_02, StringComparison.Ordinal))
        {
            PlayerInfo.Instance.BuyWeapon(EWeapon.GOLD_GOLD);
        }
        else if (string.Equals(args.purchasedProduct.definition.id, inapp_sword_03, StringComparison.Ordinal))
        {
            PlayerInfo.Instance.BuyWeapon(EWeapon.GOLD_HEART);
        }
        else if (string.Equals(args.purchasedProduct.definition.id, inapp_sword_04, StringComparison.Ordinal))
        {
            PlayerInfo.Instance.BuyWeapon(EWeapon.GOLD_ICE);
        }
        else if (string.Equals(args.purchasedProduct.definition.id, inapp_legend_sword_01, StringComparison.Ordinal))
        {
            PlayerInfo.Instance.BuyWeapon(EWeapon.DARK);
        }
        else if (string.Equals(args.purchasedProduct.definition.id, inapp_legend_sword_02, StringComparison.Ordinal))
        {
            PlayerInfo.Instance.BuyWeapon(EWeapon.LIGHT);
        }
        else
        {
            isSuccess = false;
            Debug.Log("PURCHASE FAILED");
        }

        // 로딩레이어 실행 끝
        if (loadingBlockOff != null)
            loadingBlockOff.Invoke();

        if (isSuccess)
        {
            AudioManager.Instance.PlaySFX("ui_inapp_buy");

            // Tracker and Google Analytics events are limited to purchases started through
            // BuyProductID in this session.
            if (isBuy)
            {
                // percent 인앱 구매 이벤트 트리거
                if(percentTracker != null) { percentTracker.triggerInAppPurchase(args.purchasedProduct.definition.id); }

                GoogleAnalyticsV3.instance.LogEvent("Inapp", "Buy", args.purchasedProduct.definition.id, 1);
            }

            // Only weapon rewards refresh the weapon grid, and only while a UIMainManager exists.
            if (!string.Equals(args.purchasedProduct.definition.id, inapp_no_ads, StringComparison.Ordinal))
            {
                if (UIMainManager.Instance)
                {
                    UIMainManager.Instance.weaponGrid.RefreshSlots();
                }
            }

            Debug.Log(args.purchasedProduct.definition.id + " Buy Success");
        }

        // Cleared on every path through this method, including an unmatched id, so the next
        // restored transaction is not counted as a new purchase.
        isBuy = false;
    }
    #endregion

}
