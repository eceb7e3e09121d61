/*
 * Runs a lives shop window with three options: the player can watch a rewarded Unity Ads video for
 * free lives, buy one of three consumable coin packs, or buy the non-consumable ad-removal item
 * through Unity IAP. A single instance is created on first access to Instance and placed under the
 * scene canvas. Show lays the window out, fills its texts and starts store setup once; the store
 * then calls OnInitialized, which loads prices and titles and enables the purchase buttons. Each
 * purchase button disables itself, starts a purchase and hides the window, and ProcessPurchase or
 * OnPurchaseFailed later reports the outcome to the client or re-enables the button. Errors and ad
 * results go to a separate thank-you window, whose OK action notifies the map manager when one
 * exists.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using UnityEngine.Events;
using UnityEngine.Advertisements;

/// <summary>
/// Implements IStoreListener so UnityPurchasing delivers its initialization, purchase and failure
/// callbacks to this component.
/// </summary>
public class TFreeLife_Window : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Backing field for Instance; OnDestroy clears it, so the next access to Instance builds a
    /// fresh window from the prefab.
    /// </summary>
    private static TFreeLife_Window FInstance;
    private Image Candy_Image;
    private Text Message_Text;
    private Button RemoveAD_Button;
    private Text RemoveAD_Price_Text;
    private Text RemoveAD_Title_Text;
    private Button Restore_Button;
    private Text Restore_Button_Text;
    private Button Free_Button;
    private Text Free_Money_Text;
    private Text Free_Life_Text;
    private Button Coin1_Button;
    private Text Coin1_Money_Text;
    private Text Coin1_Life_Text;
    private Button Coin5_Button;
    private Text Coin5_Money_Text;
    private Text Coin5_Life_Text;
    private Button Coin10_Button;
    private Text Coin10_Money_Text;
    private Text Coin10_Life_Text;
    private Button Cancel_Button;
    private Text Cancel_Button_Text;
    public AudioClip ShowForm_AudioClip;
    private bool FUpdate_Product = false;

    /// <summary>
    /// Placement id passed to Advertisement.Show for the rewarded video.
    /// </summary>
    private const string UNITY3D_ADS_ID = "rewardedVideo";
    /// <summary>
    /// Each product id string does three jobs: it is the id for Google Play, the id for the App
    /// Store, and the case label in every callback switch. Renaming one therefore changes all
    /// three.
    /// </summary>
    public const string REMOVEADS = "removeads";
    public const string COIN1 = "coin1";
    public const string COIN5 = "coin5";
    public const string COIN10 = "coin10";

    /// <summary>
    /// Set only at the end of OnInitialized. It stops Initialize from calling
    /// UnityPurchasing.Initialize a second time, and it stops Start from replacing loaded prices
    /// with placeholder text.
    /// </summary>
    private bool _isInited = false;
    private bool m_IsGooglePlayStoreSelected;
    private bool m_IsAppleStoreSelected;
    /// <summary>
    /// Null until OnInitialized runs; while it is null, Init_Product_Menu returns without doing
    /// anything.
    /// </summary>
    private IStoreController m_Controller;
    /// <summary>
    /// Obtained in OnInitialized; the restore button ignores clicks while this is null.
    /// </summary>
    private IAppleExtensions m_AppleExtensions;
    public static TFreeLife_Window Instance
    {
        get
        {
            // On first access, loads the prefab from Resources, instantiates it and parents it
            // under the object named Canvas. SetParent keeps world position and scale by default,
            // so localScale is reset to one afterwards to keep the prefab's intended size.
            if (FInstance == null)
            {
                GameObject Canvas = THelper.Get_GameObject("Canvas", true);
                TFreeLife_Window View_Prefab = Resources.Load<TFreeLife_Window>("window/FreeLife_Window");
                FInstance = Instantiate(View_Prefab);
                FInstance.gameObject.transform.SetParent(Canvas.transform);
                FInstance.gameObject.transform.localScale = Vector3.one;
                FInstance.name = "FreeLife_Window";
            }
            return FInstance;
        }
    }

    /// <summary>
    /// Caches child components by name and wires the button handlers. Every purchase button starts
    /// non-interactable; Init_Product_Menu enables them once store metadata has arrived.
    /// </summary>
    private void Awake()
    {
        Candy_Image = THelper.GetChild_Component<Image>(gameObject, "Candy_Image", true);
        Message_Text = THelper.GetChild_Component<Text>(gameObject, "Message_Text", true);
        RemoveAD_Button = THelper.GetChild_Component<Button>(gameObject, "RemoveAD_Button", true);
        RemoveAD_Button.interactable = false;
        // The button disables itself before purchasing so a second tap cannot start another
        // purchase. It becomes interactable again only through OnPurchaseFailed, or through
        // Init_Product_Menu while Remove_AD_Flag is still false.
        RemoveAD_Button.onClick.AddListener(delegate
        {
            RemoveAD_Button.interactable = false;
            Purchase_Item(REMOVEADS);
            Hide();
        });
        RemoveAD_Price_Text = THelper.GetChild_Component<Text>(gameObject, "RemoveAD_Price_Text", true);
        RemoveAD_Title_Text = THelper.GetChild_Component<Text>(gameObject, "RemoveAD_Title_Text", true);

        Restore_Button = THelper.GetChild_Component<Button>(gameObject, "Restore_Button", true);
        Restore_Button.interactable = false;
        Restore_Button.onClick.AddListener(delegate
        {
            if (m_AppleExtensions != null)
            {
                Restore_Button.interactable = false;
                m_AppleExtensions.RestoreTransactions(OnTransactionsRestored);
                Hide();
            }
        });
        Restore_Button_Text = THelper.GetChild_Component<Text>(gameObject, "Restore_Button_Text", true);

        Free_Button = THelper.GetChild_Component<Button>(gameObject, "Free_Button", true);
        // If a Unity Ads video is ready, the reward is granted later in HandleShowResult, and only
        // when the video finishes. Otherwise an AdMob interstitial is shown and the free life is
        // requested at once, without waiting for any ad result.
        Free_Button.onClick.AddListener(delegate
        {
            if (Advertisement.IsReady())
            {
                ShowOptions options = new ShowOptions { resultCallback = HandleShowResult };
                Advertisement.Show(UNITY3D_ADS_ID, options);
            }
            else
            {
                THelper.Show_Admob_InterstitialAd(true);
                TClient.Instance.Req_Update_Life("free");
            }
            Hide();
        });
        Free_Life_Text = THelper.GetChild_Component<Text>(gameObject, "Free_Life_Text", true);
        Free_Money_Text = THelper.GetChild_Component<Text>(gameObject, "Free_Money_Text", true);

        Cancel_Button = THelper.GetChild_Component<Button>(gameObject, "Cancel_Button", true);
        // Notifies the map manager only when one exists, then hides the window.
        Cancel_Button.onClick.AddListener(delegate
        {
            if (TMap_Manger.Instance != null)
            {
                TMap_Manger.Instance.OnHide_FreeLife_Window();
            }
            Hide();
        });
        Cancel_Button_Text = THelper.GetChild_Component<Text>(gameObject, "Cancel_Button_Text", true);

        Coin1_Button = THelper.GetChild_Component<Button>(gameObject, "Coin1_Button", true);
        Coin1_Button.interactable = false;
        Coin1_Button.onClick.AddListener(delegate
        {
            Coin1_Button.interactable = false;
            Purchase_Item(COIN1);
            Hide();
        });
        Coin1_Money_Text = THelper.GetChild_Component<Text>(gameObject, "Coin1_Money_Text", true);
        Coin1_Life_Text = THelper.GetChild_Component<Text>(gameObject, "Coin1_Life_Text", true);

        Coin5_Button = THelper.GetChild_Component<Button>(gameObject, "Coin5_Button", true);
        Coin5_Button.interactable = false;
        Coin5_Button.onClick.AddListener(delegate
        {
            Coin5_Button.interactable = false;
            Purchase_Item(COIN5);
            Hide();
        });
        Coin5_Money_Text = THelper.GetChild_Component<Text>(gameObject, "Coin5_Money_Text", true);
        Coin5_Life_Text = THelper.GetChild_Component<Text>(gameObject, "Coin5_Life_Text", true);

        Coin10_Button = THelper.GetChild_Component<Button>(gameObject, "Coin10_Button", true);
        Coin10_Button.interactable = false;
        Coin10_Button.onClick.AddListener(delegate
        {
            Coin10_Button.interactable = false;
            Purchase_Item(COIN10);
            Hide();
        });
        Coin10_Money_Text = THelper.GetChild_Component<Text>(gameObject, "Coin10_Money_Text", true);
        Coin10_Life_Text = THelper.GetChild_Component<Text>(gameObject, "Coin10_Life_Text", true);
    }

    private void Start()
    {
        // Initializes the ads SDK only if no earlier instance has done so; the false argument
        // turns test mode off.
        if (!Advertisement.isInitialized)
        {
            Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", false);
        }

        // Placeholder texts stay visible until OnInitialized replaces them with store data.
        if (!_isInited)
        {
            RemoveAD_Title_Text.text = TLang.Get("Reading");
            RemoveAD_Price_Text.text = TLang.Get("Reading");
            Coin1_Life_Text.text = TLang.Get("Reading");
            Coin1_Money_Text.text = TLang.Get("Reading");
            Coin5_Life_Text.text = TLang.Get("Reading");
            Coin5_Money_Text.text = TLang.Get("Reading");
            Coin10_Life_Text.text = TLang.Get("Reading");
            Coin10_Money_Text.text = TLang.Get("Reading");
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    private void OnDestroy()
    {
        FInstance = null;
    }

    /// <summary>
    /// The remove-ads button is shown only when no map manager instance exists, and the restore
    /// button is kept hidden here. The RectTransform is stretched to fill its parent with a top
    /// inset of THelper.AD_Height. For example, with AD_Height 100 the window's top edge sits 100
    /// units below the parent's top and its bottom edge sits on the parent's bottom.
    /// </summary>
    public void Show()
    {
        RemoveAD_Button.gameObject.SetActive(TMap_Manger.Instance == null);
        Restore_Button.gameObject.SetActive(false);

        Message_Text.text = TLang.Get("Get_Free_Candy");
        Free_Life_Text.text = string.Format("x{0}", TClient.Instance.Free_Life);
        Free_Money_Text.text = TLang.Get("Free");

        Cancel_Button_Text.text = TLang.Get("Cancel");

        Free_Life_Text.text = string.Format("x{0}", TClient.Instance.Free_Life);
        Free_Money_Text.text = TLang.Get("Free");

        THelper.PlaySound(ShowForm_AudioClip);

        RectTransform rt = gameObject.GetComponent<RectTransform>();
        rt.anchorMax = new Vector2(1f, 1f);
        rt.anchorMin = new Vector2(0f, 0f);
        rt.offsetMax = new Vector2(0, -THelper.AD_Height);
        rt.offsetMin = new Vector2(0, 0);

        // The window is activated before Initialize, so prices can fill in while it is visible.
        gameObject.SetActive(true);

        Initialize();
    }

    /// <summary>
    /// Only deactivates the object; the instance and its store state persist until the next Show.
    /// </summary>
    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public bool isInited
    {
        get { return _isInited; }
    }

    // 初始化函数
    public void Initialize()
    {
        if (_isInited)
        {
            return;
        }

        // Builds the purchasing module for the Google Play Android store.
        // FakeStoreUIMode.StandardUser sets the style of dialog the simulated store shows in the
        // editor.
        StandardPurchasingModule mod = StandardPurchasingModule.Instance(AndroidStore.GooglePlay);
        mod.useFakeStoreUIMode = FakeStoreUIMode.StandardUser;
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(mod);
        //Your Base64EncodedPublicKey
        builder.Configure<IGooglePlayConfiguration>().SetPublicKey("YOUR_GOOGLE_PLAY_PUBLIC_KEY");

        m_IsGooglePlayStoreSelected =
            Application.platform == RuntimePlatform.Android &&
            mod.androidStore == AndroidStore.GooglePlay;

        m_IsAppleStoreSelected = Application.platform == RuntimePlatform.IPhonePlayer;

        // Clears the builder's product list, then registers the four products, each with the same
        // id on both stores.
        builder.products.Clear();
        builder.AddProduct(REMOVEADS, ProductType.NonConsumable, new IDs
        {
            { REMOVEADS, GooglePlay.Name},
            { REMOVEADS, AppleAppStore.Name},
        });
        builder.AddProduct(COIN1, ProductType.Consumable, new IDs
        {
            { COIN1, GooglePlay.Name},
            { COIN1, AppleAppStore.Name},
        });
        builder.AddProduct(COIN5, ProductType.Consumable, new IDs
        {
            { COIN5, GooglePlay.Name},
            { COIN5, AppleAppStore.Name},
        });
        builder.AddProduct(COIN10, ProductType.Consumable, new IDs
        {
            { COIN10, GooglePlay.Name},
            { COIN10, AppleAppStore.Name},
        });

        // Initialization is asynchronous; the result arrives on this object through OnInitialized
        // or OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }

    /// <summary>
    /// Refreshes prices and titles from store metadata and strips a fixed suffix from each title.
    /// Ids other than the four known products are ignored.
    /// </summary>
    private void Init_Product_Menu()
    {
        if (m_Controller == null)
        {
            return;
        }

        foreach (var item in m_Controller.products.all)
        {
            switch (item.definition.id)
            {
                case REMOVEADS:
                    // A receipt on the ad-removal product means it was already bought. The client
                    // is informed and the local flag is set only while the flag is still false, so
                    // repeated refreshes do not resend the request.
                    if (item.hasReceipt)
                    {
                        if (!THelper.Remove_AD_Flag)
                        {
                            TClient.Instance.Req_Set_RemoveAD();
                            THelper.Remove_AD_Flag = true;
                            THelper.Hide_AdMob_Banner();
                        }
                    }
                    RemoveAD_Price_Text.text = item.metadata.localizedPriceString;
                    RemoveAD_Title_Text.text = item.metadata.localizedTitle.Replace("(Candy Roller Ball)", string.Empty);
                    // Stays disabled once ads are removed, so the non-consumable cannot be bought
                    // twice.
                    RemoveAD_Button.interactable = !THelper.Remove_AD_Flag;
                    break;
                case COIN1:
                    Coin1_Money_Text.text = item.metadata.localizedPriceString;
                    Coin1_Life_Text.text = item.metadata.localizedTitle.Replace("(Candy Roller Ball)", string.Empty);
                    Coin1_Button.interactable = true;
                    break;
                case COIN5:
                    Coin5_Money_Text.text = item.metadata.localizedPriceString;
                    Coin5_Life_Text.text = item.metadata.localizedTitle.Replace("(Candy Roller Ball)", string.Empty);
                    Coin5_Button.interactable = true;
                    break;
                case COIN10:
                    Coin10_Money_Text.text = item.metadata.localizedPriceString;
                    Coin10_Life_Text.text = item.metadata.localizedTitle.Replace("(Candy Roller Ball)", string.Empty);
                    Coin10_Button.interactable = true;
                    break;
            }
        }

        // The restore button's label is set here, after product metadata has loaded.
        Restore_Button_Text.text = TLang.Get("Restore");
    }

    /// <summary>
    /// Order matters here. The controller must be stored before Init_Product_Menu runs, because
    /// that method returns early on a null controller. _isInited is set last.
    /// </summary>
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        m_Controller = controller;
        m_AppleExtensions = extensions.GetExtension<IAppleExtensions>();
        Init_Product_Menu();
        Restore_Button.interactable = true;

        _isInited = true;
    }

    /// <summary>
    /// Consumables are reported to the client as soon as the store delivers them, with the busy
    /// window shown while the request is in flight. Returning Complete tells Unity IAP the purchase
    /// is finished, including for any id not handled by the switch.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        switch (e.purchasedProduct.definition.id)
        {
            case REMOVEADS:
                TClient.Instance.Req_Set_RemoveAD();
                THelper.Remove_AD_Flag = true;
                THelper.Hide_AdMob_Banner();
                break;
            case COIN1:
                Coin1_Button.interactable = true;
                TBusy_Window.Instance.Show();
                TClient.Instance.Req_Update_Life(COIN1);
                break;
            case COIN5:
                Coin5_Button.interactable = true;
                TBusy_Window.Instance.Show();
                TClient.Instance.Req_Update_Life(COIN5);
                break;
            case COIN10:
                Coin10_Button.interactable = true;
                TBusy_Window.Instance.Show();
                TClient.Instance.Req_Update_Life(COIN10);
                break;
        }
        return PurchaseProcessingResult.Complete;
    }

    /// <summary>
    /// Re-enables only the button of the failed product, then reports the failure with the product
    /// id; showMessage also hides this window.
    /// </summary>
    public void OnPurchaseFailed(Product item, PurchaseFailureReason r)
    {
        switch (item.definition.id)
        {
            case REMOVEADS:
                RemoveAD_Button.interactable = true;
                break;
            case COIN1:
                Coin1_Button.interactable = true;
                break;
            case COIN5:
                Coin5_Button.interactable = true;
                break;
            case COIN10:
                Coin10_Button.interactable = true;
                break;
        }

        showMessage(TLang.Get("Purchase_Failed"), item.definition.id);
    }

    /// <summary>
    /// Each initialization failure reason maps to a fixed English message rather than a localized
    /// one.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        switch (error)
        {
            case InitializationFailureReason.AppNotKnown:
                showMessage("Billing failed to initialize!", "Is your App correctly uploaded on the relevant publisher console?");
                break;
            case InitializationFailureReason.PurchasingUnavailable:
                // Ask the user if billing is disabled in device settings.
                showMessage("Billing failed to initialize!", "Billing disabled!");
                break;
            case InitializationFailureReason.NoProductsAvailable:
                // Developer configuration error; check product metadata.
                showMessage("Billing failed to initialize!", "No products available for purchase!");
                break;
            default:
                showMessage("Billing failed to initialize!", "None");
                break;
        }
    }

    /// <summary>
    /// Runs when the Apple restore request completes. The restore button is re-enabled, and either
    /// outcome opens the thank-you window and then hides this one.
    /// </summary>
    void OnTransactionsRestored(bool success)
    {
        Restore_Button.interactable = true;
        if (success)
        {
            // This does not mean anything was restored,
            // merely that the restoration process succeeded.
            TFreeLife_Thank_Window.Instance.Show(TLang.Get("Restore_OK"), TLang.Get("OK"), delegate
            {
                if (TMap_Manger.Instance != null)
                {
                    TMap_Manger.Instance.OnHide_FreeLife_Window();
                }
            });
        }
        else
        {
            TFreeLife_Thank_Window.Instance.Show(TLang.Get("Restore_Failed"), TLang.Get("OK"), delegate
            {
                if (TMap_Manger.Instance != null)
                {
                    TMap_Manger.Instance.OnHide_FreeLife_Window();
                }
            });
        }
        Hide();
    }

    private void OnDeferred(Product item)
    {
        showMessage("Purchase deferred: ", item.definition.id);
    }

    /// <summary>
    /// Looks up the product by id; if no product matches, it shows an error and returns false
    /// without starting a purchase. It relies on m_Controller having been set, which the buttons
    /// guarantee because they become interactable only after initialization.
    /// </summary>
    public bool Purchase_Item(string _id)
    {
        Product product = m_Controller.products.WithID(_id);
        if (product == null)
        {
            showMessage("Buy_Item:", "Can't Find Item Id(" + _id + ")");
            return false;
        }

        m_Controller.InitiatePurchase(product);

        return true;
    }

    /// <summary>
    /// Hides this window first, then shows title and message joined by a colon. For example,
    /// ("Buy_Item:", "Can't Find Item Id(coin1)") displays "Buy_Item::Can't Find Item Id(coin1)".
    /// </summary>
    private void showMessage(string _title, string _message)
    {
        Hide();
        TFreeLife_Thank_Window.Instance.Show(_title + ":" + _message, TLang.Get("OK"), delegate
        {
            if (TMap_Manger.Instance != null)
            {
                TMap_Manger.Instance.OnHide_FreeLife_Window();
            }
        });
    }

    #region UNITY3D_ADS

    /// <summary>
    /// Only a finished video grants the reward, using the same "free" request as the fallback path
    /// in the free button. A skipped or failed video only shows a message and grants nothing.
    /// </summary>
    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                TBusy_Window.Instance.Show();
                TClient.Instance.Req_Update_Life("free");
                break;
            case ShowResult.Skipped:
                TFreeLife_Thank_Window.Instance.Show(TLang.Get("UnityAds_Skipped"), TLang.Get("OK"), delegate
                {
                    if (TMap_Manger.Instance != null)
                    {
                        TMap_Manger.Instance.OnHide_FreeLife_Window();
                    }
                });
                break;
            case ShowResult.Failed:
                TFreeLife_Thank_Window.Instance.Show(TLang.Get("UnityAds_Failed"), TLang.Get("OK"), delegate
                {
                    if (TMap_Manger.Instance != null)
                    {
                        TMap_Manger.Instance.OnHide_FreeLife_Window();
                    }
                });
                break;
        }
    }

    #endregion UNITY3D_ADS
}
