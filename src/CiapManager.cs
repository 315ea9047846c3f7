using elrinex.request;
using elrinex.response;
using elrinex.entity;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// 課金を管理する
/// implement IStoreListenerでコールバック関数を定義
/// </summary>
public class CiapManager : MonoBehaviour, IStoreListener
{
    #region ■ Constant
    private string IAP_KEY = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";      // Google Play Store のライセンスキー
    /// <summary>
    /// Required when Cloud Moolah is selected.
    /// The value is your Cloud Moolah Key. You should get this when you create the app in Cloud Moolah.
    /// </summary>
    private string CloudMoolahAppKey = "YOUR_CLOUDMOOLAH_APP_KEY";
    /// <summary>
    /// Required when Tizen Store is selected.
    /// </summary>
    private string TizenGroupID = "YOUR_TIZEN_GROUP_ID";

    /// <summary>
    /// 確認待ちの課金商品ID
    /// </summary>
    private HashSet<string> m_PendingProducts = new HashSet<string>();
    /// <summary>
    /// レシートをアプリ側で廃棄するエラーコード
    /// </summary>
    private static string[] ReceiptDisposeErrorCode = {
        "P0046-01",
        "P0046-02",
        "P0046-03",
        "P0046-04",
        "P0046-05",
        "P0046-06",
        "P0046-07",
        "P0046-08",
        "P0046-09",
        "P0046-10",
        "P0046-11", 
        "P0047-01",
        "P0047-02",
        "P0047-03", 
        "P0048-01",
        "P0048-02",
        "P0048-03",
        "P0048-04",
        "P0048-05",
        "P0048-06",
        "P0048-07",
        "P0048-08",
        "P0048-09",
        "P0048-10"
    };
    #endregion

    #region ■ Variable
    /// <summary>
    /// 決済制御基幹
    /// </summary>
    private IStoreController m_Controller;
    /// <summary>
    /// AppStore/iOS用決済制御
    /// </summary>
    private IAppleExtensions m_AppleExtensions;
    private IMoolahExtension m_MoolahExtensions;
    private ISamsungAppsExtensions m_SamsungExtensions;
    private IMicrosoftExtensions m_MicrosoftExtensions;

    /// <summary>
    /// GooglePlayが選択されているか
    /// Google Playストア選択判定
    /// </summary>
    private bool m_IsGooglePlayStoreSelected;
    /// <summary>
    /// SamsungAppsが選択されているか
    /// Samsung Galaxyストア選択判定
    /// </summary>
    private bool m_IsSamsungAppsStoreSelected;
    /// <summary>
    /// CloudMoolahが選択されているか
    /// Cloud Moolahストア選択判定
    /// </summary>
    private bool m_IsCloudMoolahStoreSelected;
    private string m_LastTransationID;
    private string m_LastReceipt;
    private string m_CloudMoolahUserName;

    /// <summary>
    /// CloudMoolahにログイン済みか
    /// </summary>
    private bool m_IsLoggedIn;
    /// <summary>
    /// 初期化済みか
    /// </summary>
    private bool m_Initialized;
    /// <summary>
    /// 初期化失敗したか
    /// </summary>
    private bool m_InitializeFailed;
    /// <summary>
    /// 初期化中か
    /// </summary>
    private bool m_Initializing;
    /// <summary>
    /// 購入処理中か
    /// </summary>
    private bool m_PurchaseInProgress;
    /// <summary>
    /// サーバ処理中か
    /// </summary>
    private bool m_PurchaseSubmitting;
    /// <summary>
    /// サーバ処理に失敗したか
    /// </summary>
    private bool m_PurchaseFailed;
    /// <summary>
    /// 購入がキャンセルされたか
    /// </summary>
    private bool m_PurchaseCancel;
    private bool m_Restore;
    private bool m_RestoreFailed;
    /// <summary>
    /// 復帰チェック中か
    /// </summary>
    private bool m_Resume;

    /// <summary>
    /// サーバ処理に失敗したレシートが残っており、BuyRetryによる再処理が必要か
    /// </summary>
    private bool m_NeedBuyRetry;

    /// <summary>
    /// 課金中の商品マスタID
    /// サーバから渡された課金販売IDを保持
    /// </summary>
    private long m_PurchaseID;
    /// <summary>
    /// 課金中の商品個数
    /// </summary>
    private int m_PurchaseItemPieces;
    /// <summary>
    /// 課金中の商品価格（円）
    /// </summary>
    private double m_PurchaseItemYen;
    /// <summary>
    /// ADJUSTトークン情報
    /// </summary>
    private string[] m_PurchaseAdjustToken;
    /// <summary>
    /// 課金ストアView/課金ストア明細View(課金画面で購入したアイテム表示Flag)
    /// </summary>
    private bool m_PurchaseEffectIsPurchaseView;

    /// <summary>
    /// 課金マスタデータ
    /// </summary>
    private List<PurchaseMasterData> _purchaseMaster;


    private static CiapManager _iapMgr;
    /// <summary>
    /// 課金演出を管理する
    /// </summary>
    [SerializeField]
    private CiapEffectManager _iapEffectMgr;

    private const int EffectMinNum = 8;
    private const int EffectMaxNum = 30;
    private const float EffectViewRate = 0.003f;
    #endregion

    #region ■ Embedded Class
    [System.Serializable]
    private class CreceiptJson
    {
        public string Store;
        public string TransactionID;
        public string Payload;

    }

    [System.Serializable]
    private class CreceiptPayloadJsonAndroid
    {
        public string json;
        public string signature;
    }
    #endregion


    /// <summary>
    /// 課金インスタンスを初期化
    /// </summary>
    static public void Initialize(string path)
    {

        if (_iapMgr == null)
        {
            var obj = Instantiate(Resources.Load(path)) as GameObject;
            if (obj != null)
            {

                obj.name = "iapManager";
                _iapMgr = obj.GetComponent<CiapManager>();
            }
            else
            {
#if UNITY_EDITOR
                Debug.LogWarning("CiapManager.Initialize: Failed to load prefab " + path);
#endif
            }
        }
    }

    static public CiapManager Instance
    {
        get { return _iapMgr; }
    }

    /// <summary>
    /// 初期化
    /// 決済システムを初期化し、サーバから取得した商品情報を登録する。
    /// </summary>
    private void Initialize(PurchaseResponse pr)
    {
        // 初期化済み、初期化中はスルー
        if (this.m_Initialized || this.m_Initializing)
        {
            return;
        }

        if (pr == null || pr.purchaseData == null)
        {
            Debug.LogWarning("CiapManager.Setup() PurchaseResponse is none.");
            return;
        }
        var module = StandardPurchasingModule.Instance();
        module.useFakeStoreUIMode = FakeStoreUIMode.StandardUser;

        ConfigurationBuilder builder = ConfigurationBuilder.Instance(module);
        builder.Configure<IMicrosoftConfiguration>().useMockBillingSystem = true;
        // Google Play Storeのライセンスキーをセット
        builder.Configure<IGooglePlayConfiguration>().SetPublicKey(IAP_KEY);
        this.m_IsGooglePlayStoreSelected = (Application.platform == RuntimePlatform.Android && module.androidStore == AndroidStore.GooglePlay);

        // Cloud Moolahの設定
        builder.Configure<IMoolahConfiguration>().appKey = CloudMoolahAppKey;
        builder.Configure<IMoolahConfiguration>().hashKey = "cc";
        builder.Configure<IMoolahConfiguration>().SetMode(CloudMoolahMode.AlwaysSucceed);   // Test時は、テストアカウントで課金可能とする
        this.m_IsCloudMoolahStoreSelected = (Application.platform == RuntimePlatform.Android && module.androidStore == AndroidStore.CloudMoolah);

        for (int i = 0; i < pr.purchaseData.Count; i++)
        {
            // 同じ商品IDが登録済みならスキップ
            bool find = false;
            for (int j = 0; j < i; j++)
            {
                if (pr.purchaseData[i].productId == pr.purchaseData[j].productId)
                {
                    find = true;
                    break;
                }
            }

            if (find)
            {
                Debug.Log("CiapManager.Setup() Duplicate product ID: " + pr.purchaseData[i].productId);
                continue;
            }

            builder.AddProduct(pr.purchaseData[i].productId, ProductType.Consumable, new IDs
            {
                { pr.purchaseData[i].productId, GooglePlay.Name, AppleAppStore.Name }
            });
        }

        // Amazonのサンドボックス用に商品情報を書き出す
        builder.Configure<IAmazonConfiguration>().WriteSandboxJSON(builder.products);

        builder.Configure<ISamsungAppsConfiguration>().SetMode(SamsungAppsMode.AlwaysSucceed);  // Test時は、テストアカウントで課金可能とする
        this.m_IsSamsungAppsStoreSelected = (Application.platform == RuntimePlatform.Android && module.androidStore == AndroidStore.SamsungApps);

        // Tizenストアのグループ ID を設定
        builder.Configure<ITizenStoreConfiguration>().SetGroupId(TizenGroupID);

        this.m_Initialized = false;
        this.m_InitializeFailed = false;
        this.m_Initializing = true;
        UnityPurchasing.Initialize(this, builder);
    }

    #region ■ Implementation of IStoreListener

    /// <summary>
    /// 決済システムの初期化成功時に呼ばれる
    /// </summary>
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has succeeded initializing. Collect our Purchasing references.
        this.m_Controller = controller;
        this.m_AppleExtensions = extensions.GetExtension<IAppleExtensions>();
        this.m_SamsungExtensions = extensions.GetExtension<ISamsungAppsExtensions>();
        this.m_MoolahExtensions = extensions.GetExtension<IMoolahExtension>();
        this.m_MicrosoftExtensions = extensions.GetExtension<IMicrosoftExtensions>();

        this.m_AppleExtensions.RegisterPurchaseDeferredListener(this.OnDeferred);
        Debug.Log("Available items:");

        foreach (Product item in controller.products.all)
        {
            if (item.availableToPurchase)
            {
                Debug.Log(string.Join(" - ",
                    new[]
                    {
                        item.metadata.localizedTitle,
                        item.metadata.localizedDescription,
                        item.metadata.isoCurrencyCode,
                        item.metadata.localizedPrice.ToString(),
                        item.metadata.localizedPriceString,
                        item.transactionID,
                        item.receipt
                    }));

                if (item.hasReceipt)
                {
                    // 未処理のレシートが残っている場合はBuyRetryが必要
                    Debug.Log("Unsubmit receipt: " + item.definition.id);
                    Debug.Log("Need to BuyRetry()");
                }
            }
        }

        this.m_Initialized = true;
        this.m_InitializeFailed = false;
        this.m_Initializing = false;
    }

    /// <summary>
    /// 決済システムの初期化失敗時に呼ばれる
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("Billing failed to initialize!");
        switch (error)
        {
            case InitializationFailureReason.AppNotKnown:
                Debug.LogError("Is your App correctly uploaded on the relevant publisher console?");
                break;
            case InitializationFailureReason.PurchasingUnavailable:
                // Ask the user if billing is disabled in device settings.
                Debug.Log("Billing disabled!");
                break;
            case InitializationFailureReason.NoProductsAvailable:
                // Developer configuration error; check product metadata.
                Debug.Log("No products available for purchase!");
                break;
        }

        this.m_Initialized = false;
        this.m_InitializeFailed = true;
        this.m_Initializing = false;
    }

    /// <summary>
    /// 購入完了時に呼ばれる
    /// サーバへのレシート送信後に購入を確定するため、Pendingを返す
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        Debug.Log("Purchase OK: " + e.purchasedProduct.definition.id);
        Debug.Log("Receipt: " + e.purchasedProduct.receipt);
        this.m_LastTransationID = e.purchasedProduct.transactionID;
        this.m_LastReceipt = e.purchasedProduct.receipt;

        this.m_PurchaseInProgress = false;
        this.m_PurchaseCancel = false;
        if (m_PurchaseID == 0)
        {
            for (int i = 0; i < _purchaseMaster.Count; i++)
            {
                if (_purchaseMaster[i].productId == e.purchasedProduct.definition.id)
                {
                    m_PurchaseID = _purchaseMaster[i].id;
                    m_PurchaseItemPieces = _purchaseMaster[i].pieces;
                    m_PurchaseItemYen = _purchaseMaster[i].price;
                    if (_purchaseMaster[i].adjustToken != null)
                    {
                        m_PurchaseAdjustToken = new string[_purchaseMaster[i].adjustToken.Length];
                        for (int j = 0; j < m_PurchaseAdjustToken.Length; j++)
                        {
                            m_PurchaseAdjustToken[j] = _purchaseMaster[i].adjustToken[j];
                        }
                    }
                    break;
                }
            }
        }

        if (this.m_IsCloudMoolahStoreSelected)
        {
            this.m_MoolahExtensions.RequestPayOut(e.purchasedProduct.transactionID, (transactionID, state, message) =>
            {
                if (state == RequestPayOutState.RequestPayOutSucceed)
                {
                    this.m_Controller.ConfirmPendingPurchase(e.purchasedProduct);
                }
                else
                {
                    Debug.Log("RequestPayOut: failed. transactionID: " + transactionID + ", state: " + state + ", message: " + message);
                }
            });
        }

        this.m_PurchaseSubmitting = true;
        StartCoroutine(this.ConfirmPendingPurchaseCoroutine(e.purchasedProduct));

        return PurchaseProcessingResult.Pending;
    }

    /// <summary>
    /// レシートをサーバに送信し、結果に応じて購入を確定する
    /// </summary>
    private IEnumerator ConfirmPendingPurchaseCoroutine(Product p)
    {
        this.m_PendingProducts.Add(p.definition.id);
        Debug.Log("Delaying confirmation of " + p.definition.id);

        bool rightReceipt = false;
        if (!string.IsNullOrEmpty(p.receipt))
        {
            // レシートからAPIに送る情報を取り出す
            var receiptjson = JsonUtility.FromJson<CreceiptJson>(p.receipt);

            if (m_IsGooglePlayStoreSelected)
            {
                if (!string.IsNullOrEmpty(receiptjson.Payload))
                {
                    // Google PlayはPayloadにjsonと署名が入っている
                    var payloadAndroidjson = JsonUtility.FromJson<CreceiptPayloadJsonAndroid>(receiptjson.Payload);

                    if (!string.IsNullOrEmpty(payloadAndroidjson.json) && !string.IsNullOrEmpty(payloadAndroidjson.signature) && m_PurchaseID != 0)
                    {
                        // Cserver情報送信
                        Cserver.RequestPurchaseAndroid(payloadAndroidjson.json, payloadAndroidjson.signature, m_PurchaseID);
                        rightReceipt = true;
                    }
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(receiptjson.Payload) && !string.IsNullOrEmpty(p.transactionID) && m_PurchaseID != 0)
                {
                    // Cserver情報送信
                    Cserver.RequestPurchaseIOS(receiptjson.Payload, p.transactionID, m_PurchaseID);
                    rightReceipt = true;
                }
            }
        }

        if (rightReceipt)
        {
            // 処理終了待ち
            while (true)
            {
                if (!Cserver.IsEnd)
                {
                    yield return null;
                    continue;
                }

                if (m_PurchaseFailed)
                {
                    yield return null;
                }
                else
                {
                    if (Cserver.IsSuccess)
                    {
                        // 購入成功時
                        Debug.Log("Cserver.RequestPurchase: Success");
                        m_PurchaseFailed = false;
                        m_NeedBuyRetry = false;
                    }
                    else
                    {
                        // 購入失敗時
                        Debug.Log("Cserver.RequestPurchase: Failed");
                        m_PurchaseFailed = true;
                        m_NeedBuyRetry = true;

                        // 廃棄を行う課金エラーか判定
                        bool disposeCheck = false;
                        for (int i = 0; i < ReceiptDisposeErrorCode.Length; i++)
                        {
                            if (Cserver.ErrorCode == ReceiptDisposeErrorCode[i])
                            {
                                disposeCheck = true;
                                break;
                            }
                        }
                        // Receipt廃棄エラー時は、課金終了処理を行う。
                        if (disposeCheck)
                        {
                            Debug.Log("Confirming purchase of " + p.definition.id);
                            this.m_Controller.ConfirmPendingPurchase(p);
                            m_NeedBuyRetry = false;
                        }
                    }

                    break;
                }
            }

            if (!m_PurchaseFailed)
            {
                Debug.Log("Confirming purchase of " + p.definition.id);
                this.m_Controller.ConfirmPendingPurchase(p);
                if (m_PurchaseAdjustToken != null)
                {
                    // ADJUSTに送信
                    for (int i = 0; i < m_PurchaseAdjustToken.Length; i++)
                    {

                        if (i == m_PurchaseAdjustToken.Length - 1)
                        {
                            // 最後のトークンには金額を付けて送る
                            CadjustManager.Instance.SendToken(m_PurchaseAdjustToken[i], m_PurchaseItemYen);
                        }
                        else
                        {
                            CadjustManager.Instance.SendToken(m_PurchaseAdjustToken[i]);
                        }
                    }
                }
            }

            if (!m_PurchaseFailed && m_PurchaseItemPieces > 0)
            {
                int num = (int)(m_PurchaseItemPieces * EffectViewRate + EffectMinNum);
                if (num > EffectMaxNum)
                {
                    num = EffectMaxNum;
                }
                this._iapEffectMgr.Create(num, this.m_PurchaseEffectIsPurchaseView);
            }
            this.m_PendingProducts.Remove(p.definition.id);
        }
        this.m_PurchaseSubmitting = false;
    }

    /// <summary>
    /// 課金失敗時のコールバック関数
    /// </summary>
    public void OnPurchaseFailed(Product item, PurchaseFailureReason r)
    {
        Debug.Log("Purchase failed: " + item.definition.id);
        Debug.Log(r);
        this.m_PurchaseInProgress = false;
        this.m_PurchaseFailed = true;
        this.m_PurchaseCancel = true;
    }

    /// <summary>
    /// 復元処理終了時のコールバック関数
    /// </summary>
    /// <param name="success"></param>
    private void OnTransactionsRestored(bool success)
    {
        this.m_Restore = false;
        this.m_RestoreFailed = !success;
        Debug.Log("Transactions restored.");
    }

    /// <summary>
    /// 延期時のコールバック関数
    /// </summary>
    private void OnDeferred(Product item)
    {
        Debug.Log("Purchase deferred: " + item.definition.id);
    }
    #endregion

    #region ■ CloudMoolah support Implements

    ///<summary>
    /// CloudMoolahのログイン結果
    ///</summary>
    public void LoginResult(LoginResultState state, string errorMsg)
    {
        if (state == LoginResultState.LoginSucceed)
        {
            m_IsLoggedIn = true;
        }
        else
        {
            m_IsLoggedIn = false;
        }

        Debug.Log("LoginResult: state: " + state.ToString() + " errorMsg: " + errorMsg);
    }

    /// <summary>
    /// CloudMoolahのユーザー登録成功時
    /// </summary>
    /// <param name="cmUserName"></param>
    public void RegisterSucceeded(string cmUserName)
    {
        Debug.Log("RegisterSucceeded: cmUserName = " + cmUserName);
        m_CloudMoolahUserName = cmUserName;
    }

    /// <summary>
    /// CloudMoolahのユーザー登録失敗時
    /// </summary>
    /// <param name="error">エラー種別</param>
    /// <param name="errorMessage">エラーメッセージ</param>
    public void RegisterFailed(FastRegisterError error, string errorMessage)
    {
        Debug.Log("RegisterFailed: error = " + error.ToString() + ", errorMessage = " + errorMessage);
    }
    #endregion

    #region ■ MonoBehaviour

    private void Awake()
    {
        DontDestroyOnLoad(this.gameObject);
    }

    private void Start()
    {
    }

    private void Update()
    {
    }
    #endregion

    /// <summary>
    /// 初回セットアップ
    /// </summary>
    /// <param name="pr"></param>
    public void Setup(PurchaseResponse pr)
    {
        m_PurchaseID = 0;
        this._purchaseMaster = new List<PurchaseMasterData>(pr.purchaseData);
        this.Initialize(pr);
        this._iapEffectMgr.Setup();
    }

    /// <summary>
    /// セットアップが終了したか
    /// </summary>
    public bool IsEndSetup()
    {
        return (this.m_Initialized || this.m_InitializeFailed);
    }

    /// <summary>
    /// セットアップに成功したか
    /// </summary>
    public bool IsSuccessSetup()
    {
        return (this.m_Initialized && (!this.m_InitializeFailed));
    }

    /// <summary>
    /// 復帰時の未処理課金チェック
    /// </summary>
    public void ResumeCheck()
    {
        if (!m_Resume && Cserver.IsEnd)
        {
            m_Resume = true;
            StartCoroutine(this.ResumeCheckCoroutine());
        }
    }

    /// <summary>
    /// 復帰チェックが終了したか
    /// </summary>
    public bool IsEndResumeCheck()
    {
        return !m_Resume;
    }

    private IEnumerator ResumeCheckCoroutine()
    {
        Cserver.RequestPurchaseList();

        while (!Cserver.IsEnd || Cserver.purchaseResponse == null)
        {
            yield return null;
        }

        // 未初期化ならセットアップ
        if (!this.m_Initialized)
        {
            Setup(Cserver.purchaseResponse);

            while (!IsEndSetup())
            {
                yield return null;
            }
        }
        // 処理に失敗したレシートがある場合はレシート再処理
        else if (m_NeedBuyRetry)
        {
            // 課金画面外として再処理
            BuyRetry(false);
            while (!IsEndBuy())
            {
                yield return null;
            }
        }

        m_Resume = false;
    }

    /// <summary>
    /// 購入を開始する
    /// </summary>
    /// <param name="purchaseID">課金販売マスタID</param>
    public bool Buy(int purchaseID)
    {
        string productID = null;

        if (!m_Initialized)
        {
            Debug.LogWarning("CiapManager.Buy() が Setup() より先に呼ばれました");
            return false;
        }

        if (this._purchaseMaster == null)
        {
            Debug.LogWarning("CiapManager.Buy() 課金販売マスターデータが未取得です");
            return false;
        }

        for (int i = 0; i < this._purchaseMaster.Count; i++)
        {
            if (this._purchaseMaster[i].id == purchaseID)
            {
                productID = _purchaseMaster[i].productId;
                break;
            }
        }

        m_PurchaseID = purchaseID;

        return Buy(productID);
    }

    /// <summary>
    /// 購入を開始
    /// </summary>
    /// <param name="productID"></param>
    public bool Buy(string productID)
    {
        int productIndex = -1;

        if (this.m_Initialized == false)
        {
            Debug.LogWarning("CiapManager.Buy() が Setup() より先に呼ばれました");
            return false;
        }

        if (this._purchaseMaster == null)
        {
            Debug.LogWarning("CiapManager.Buy() 課金販売マスターデータが未取得です");
            return false;
        }


        // ストアの商品から対象を検索
        for (int i = 0; i < this.m_Controller.products.all.Length; i++)
        {
            if (this.m_Controller.products.all[i].definition.id == productID)
            {
                productIndex = i;
                break;
            }
        }

        if (productIndex < 0 || productIndex >= this.m_Controller.products.all.Length)
        {
            Debug.LogWarning("CiapManager.Buy() 不正なIDです");
            return false;
        }

        // 購入情報を引き抜き
        for (int i = 0; i < _purchaseMaster.Count; i++)
        {
            if (_purchaseMaster[i].productId == productID)
            {
                m_PurchaseID = _purchaseMaster[i].id;
                m_PurchaseItemPieces = _purchaseMaster[i].pieces;
                m_PurchaseItemYen = _purchaseMaster[i].price;
                if (_purchaseMaster[i].adjustToken != null)
                {
                    m_PurchaseAdjustToken = new string[_purchaseMaster[i].adjustToken.Length];
                    for (int j = 0; j < m_PurchaseAdjustToken.Length; j++)
                    {
                        m_PurchaseAdjustToken[j] = _purchaseMaster[i].adjustToken[j];
                    }
                }
                break;
            }
        }

        return Buy(this.m_Controller.products.all[productIndex]);
    }

    /// <summary>
    /// 商品購入開始
    /// </summary>
    /// <param name="product"></param>
    private bool Buy(Product product)
    {
        /** 処理中ならリターン */
        if (this.m_PurchaseInProgress || this.m_PurchaseSubmitting)
        {
            Debug.Log("Please wait, purchasing ...");
            return false;
        }
        if (this.m_IsCloudMoolahStoreSelected && !this.m_IsLoggedIn)
        {
            Debug.LogWarning("CloudMoolah purchase notifications will not be forwarded server-to-server. Login incomplete.");
        }

        this.m_PurchaseInProgress = true;
        this.m_PurchaseSubmitting = false;
        this.m_PurchaseFailed = false;
        this.m_PurchaseCancel = false;
        this.m_PurchaseEffectIsPurchaseView = true;
        if (this.m_IsGooglePlayStoreSelected)
        {
            string developerPayload = LorvariaHttp.GetDeveloperPayload(LorvariaWebManager.Instance.GetUuId());
            this.m_Controller.InitiatePurchase(product, developerPayload);
        }
        else
        {
            this.m_Controller.InitiatePurchase(product);
        }

        return true;
    }

    /// <summary>
    /// 未処理レシートの再処理
    /// </summary>
    /// <param name="purchaseView">課金画面での演出か</param>
    public bool BuyRetry(bool purchaseView)
    {
        if (!m_Initialized)
        {
            Debug.LogWarning("CiapManager.BuyRetry() が Setup() より先に呼ばれました");
            return false;
        }

        if (this._purchaseMaster == null)
        {
            Debug.LogWarning("CiapManager.BuyRetry() 課金販売マスターデータが未取得です");
            return false;
        }

        this.m_PurchaseInProgress = false;
        this.m_PurchaseCancel = false;
        this.m_PurchaseFailed = false;
        this.m_PurchaseSubmitting = false;

        /** 商品情報を検索 */
        for (int i = 0; i < this.m_Controller.products.all.Length; i++)
        {
            // 未処理のレシートが残っている商品をサーバに再送信する
            if (this.m_Controller.products.all[i].hasReceipt)
            {
                this.m_LastTransationID = this.m_Controller.products.all[i].transactionID;
                this.m_LastReceipt = this.m_Controller.products.all[i].receipt;
                this.m_PurchaseSubmitting = true;
                this.m_PurchaseEffectIsPurchaseView = purchaseView;

                /** 購入IDを引き抜き */
                for (int ii = 0; ii < _purchaseMaster.Count; ii++)
                {
                    if (_purchaseMaster[ii].productId == this.m_Controller.products.all[i].definition.id)
                    {
                        m_PurchaseID = _purchaseMaster[ii].id;
                        m_PurchaseItemPieces = _purchaseMaster[ii].pieces;
                        m_PurchaseItemYen = _purchaseMaster[ii].price;
                        if (_purchaseMaster[ii].adjustToken != null)
                        {
                            m_PurchaseAdjustToken = new string[_purchaseMaster[ii].adjustToken.Length];
                            for (int j = 0; j < m_PurchaseAdjustToken.Length; j++)
                            {
                                m_PurchaseAdjustToken[j] = _purchaseMaster[ii].adjustToken[j];
                            }
                        }
                        break;
                    }
                }

                StartCoroutine(this.ConfirmPendingPurchaseCoroutine(this.m_Controller.products.all[i]));

                return true;
            }
        }

        return false;
    }


    /// <summary>
    /// 課金処理が終了したか
    /// </summary>
    public bool IsEndBuy()
    {
        return ((!this.m_PurchaseInProgress) && (!this.m_PurchaseSubmitting));
    }

    /// <summary>
    /// 課金に成功したか
    /// </summary>
    public bool IsSuccessBuy()
    {
        return ((!this.m_PurchaseInProgress) && (!this.m_PurchaseCancel) && (!this.m_PurchaseFailed));
    }

    /// <summary>
    /// 課金がキャンセルされたか
    /// </summary>
    public bool IsCancelBuy()
    {
        return ((!this.m_PurchaseInProgress) && this.m_PurchaseCancel);
    }

    /// <summary>
    /// 購入をリストアする
    /// </summary>
    public bool Restore()
    {
        bool result = true;

        m_Restore = true;
        m_RestoreFailed = false;

        if (this.m_IsGooglePlayStoreSelected)
        {
            // On Google Play, purchase restoration is handled automatically
            // when the customer logs in.
            // Report immediately as being finished.
            m_Restore = false;
            result = false;
        }
        else if (this.m_IsCloudMoolahStoreSelected)
        {
            if (!m_IsLoggedIn)
            {
                Debug.LogError("CloudMoolah purchase restoration aborted. Login incomplete.");
            }
            else
            {
                this.m_MoolahExtensions.RestoreTransactionID((transactionIDState) =>
                {
                    Debug.Log("restoreTransactionIDState = " + transactionIDState.ToString());
                    bool success = (transactionIDState != RestoreTransactionIDState.RestoreFailed && transactionIDState != RestoreTransactionIDState.NotKnown);
                    OnTransactionsRestored(success);
                });
            }
        }
        else if (this.m_IsSamsungAppsStoreSelected)
        {
            this.m_SamsungExtensions.RestoreTransactions(this.OnTransactionsRestored);
        }
        else if (Application.platform == RuntimePlatform.WSAPlayerX86 || Application.platform == RuntimePlatform.WSAPlayerX64 || Application.platform == RuntimePlatform.WSAPlayerARM)
        {
            this.m_MicrosoftExtensions.RestoreTransactions();
        }
        else if (this.m_AppleExtensions != null)
        {
            this.m_AppleExtensions.RestoreTransactions(this.OnTransactionsRestored);
        }
        else
        {
            // Unknown store. No restoration method.
            // Report immediately as being finished.
            m_Restore = false;
            result = false;
        }

        return result;
    }

    /// <summary>
    /// 購入リストア処理が終了したか
    /// </summary>
    public bool IsEndRestore()
    {
        return !this.m_Restore;
    }


    /// <summary>
    /// 購入リストア処理に成功したか
    /// </summary>
    public bool IsSuccessRestore()
    {
        return !this.m_Restore && !this.m_RestoreFailed;
    }

    /// <summary>
    /// CloudMoolahにユーザー登録する
    /// </summary>
    public void Register()
    {
        this.m_MoolahExtensions.FastRegister("CMPassword", this.RegisterSucceeded, this.RegisterFailed);
    }

    /// <summary>
    /// ユーザーをログインさせる
    /// </summary>
    public void Login()
    {
        this.m_MoolahExtensions.Login(m_CloudMoolahUserName, "CMPassword", this.LoginResult);
    }

    /// <summary>
    /// CloudMoolahでレシートを検証する
    /// </summary>
    public void Validate()
    {
        this.m_MoolahExtensions.ValidateReceipt(this.m_LastTransationID, this.m_LastReceipt, (transactionID, state, message) =>
            {
                Debug.Log("ValidtateReceipt transactionID:" + transactionID + ", state:" + state.ToString() + ", message:" + message); 
            });
    }
}
