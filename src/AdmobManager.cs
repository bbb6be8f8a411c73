/*
 * Keeps one ad object alive across scene loads and uses the Google Mobile Ads API to load an
 * interstitial and a top smart banner, with show and hide calls for gameplay and purchase code.
 * Start initializes the SDK and requests both ads once. The interstitial is rebuilt after it
 * closes, fails to load or leaves the app, so a fresh one starts loading. The banner is hidden at
 * request time when the saved purchase counter is nonzero.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class AdmobManager : MonoBehaviour
{
    InterstitialAd interstitial;

    AdRequest request;

    BannerView bannerView;

    string Android_Interstitial= "ca-app-pub-0000000000000000/0000000001";

    string ios_Interstitial = "ca-app-pub-0000000000000000/0000000002";


    private void Awake()
    {
    }

    // Use this for initialization
    void Start()
    {

        string Android_App_ID = "ca-app-pub-0000000000000000~0000000000";

        // When another AdmobManager is already present, such as one kept alive from an earlier
        // scene, this copy destroys itself and requests no ads.
        AdmobManager[] objs = FindObjectsOfType<AdmobManager>();

        if (objs.Length > 1)
        {
            Destroy(this.gameObject);
        }
        else
        {
            GoogleMobileAds.Api.MobileAds.Initialize(Android_App_ID);
            DontDestroyOnLoad(this.gameObject);

            RequestInterstitial();
            RequestBanner();
        }


    }

    /// <summary>
    /// Replaces the field with a new ad and handlers and starts loading; ShowInter does nothing
    /// until this load finishes.
    /// </summary>
    public void RequestInterstitial()
    {

        interstitial = new InterstitialAd(Android_Interstitial);

        request = new AdRequest.Builder().Build();

        interstitial.OnAdFailedToLoad += HandleInterstitialFailedToLoad;
        interstitial.OnAdClosed += HandleInterstitialClosed;
        interstitial.OnAdLeavingApplication += HandleInterstitialLeftApplication;

        interstitial.LoadAd(request);
    }

    /// <summary>
    /// An interstitial is shown once, so the used one is destroyed and a new one is requested for
    /// the next ShowInter.
    /// </summary>
    private void HandleInterstitialClosed(object sender, System.EventArgs args)
    {
        if (interstitial != null)
        {
            interstitial.Destroy();
        }

        RequestInterstitial();
    }

    private void HandleInterstitialFailedToLoad(object sender, System.EventArgs args)
    {
        if (interstitial != null)
        {
            interstitial.Destroy();
        }

        RequestInterstitial();
    }

    private void HandleInterstitialLeftApplication(object sender, System.EventArgs args)
    {
        if (interstitial != null)
        {
            interstitial.Destroy();
        }
        RequestInterstitial();
    }

    public void ShowInter()
    {
        // If the ad is still loading or failed, the call is skipped and nothing is queued.
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
        }
    }

    public void RequestBanner()
    {

        string bannerID;

        bannerID = "ca-app-pub-0000000000000000/0000000003";

        bannerView = new BannerView(bannerID, AdSize.SmartBanner, AdPosition.Top);

        AdRequest request = new AdRequest.Builder().Build();
        bannerView.LoadAd(request);

        // Any nonzero value hides the banner, e.g. 1 after one matching purchase.
        if (SavableSingleton<SaveData>.Instance.isKakinBoolInt != 0)
        {
            bannerView.Hide();
        }
        else
        {
            bannerView.Show();
        }

    }

    public void ShowBanner()
    {
        bannerView.Show();
    }
    public void HideBanner()
    {
        bannerView.Hide();
    }
}
