/*
 * Loads and shows full-screen ads for three game moments, a bottom banner and a rewarded video,
 * and fades a loading overlay around them. Start makes the object persistent, hides the overlay,
 * initializes the ads SDK and requests every ad once. Each public Show method shows its ad only if
 * it has finished loading, and does nothing otherwise. Closing an interstitial fades the overlay
 * out, destroys the ad and loads a new one. A completed reward sets a flag that Update turns into
 * an episode unlock on the next frame. Every finished scene load also fades the overlay out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;
// Google Mobile Ads
using GoogleMobileAds.Api;

public class AdvertisementManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start, not Awake, so another object that reads it during its own Awake can still
    /// see null.
    /// </summary>
    public static AdvertisementManager instance;

    // InterstitialTypes
    private InterstitialAd adMob_Interstitial_1;
    private InterstitialAd adMob_Interstitial_2;
    private InterstitialAd adMob_Interstitial_3;

    // Banner
    private BannerView adMob_Banner;

    // RewardVideo
    private RewardBasedVideoAd adMob_RewardedVideo_1;

    #region PUBLIC VARIABLES

    [Header("Interstitials ID")]
    [Header("AdMob")]
    // App
    public string AdMobAppID;

    // Banner Ads ID
    public string AdMobBannerID;

    // Interstitial Ads ID
    public string AdMobInterstitialID_1;
    public string AdMobInterstitialID_2;
    public string AdMobInterstitialID_3;

    // Reward Ads ID
    public string AdMobRewardedVideoID_1;

    [Header("Facebook")]
    private bool shouldRewardUser = false;

    [Header("Heyzap")]

    [Header("CrossPromotion")]

    [Header("Animation")]
    public Image imageFade;
    public Text textLoading;
    #endregion

    #region PRIVATE VARIABLES
    private Button buttonCrossPromotion;

    /// <summary>
    /// The rewarded video object is a shared instance, and its load method runs again after every
    /// close, so this guard keeps each handler to a single subscription. Without it, one reward
    /// would unlock several times.
    /// </summary>
    private bool AdMobRewardBasedEventHandlersSet = false;

    private int numberOfAds;

    public class AdClass
    {
        public long adID;
        public Sprite sprite;

        public AdClass(long _adID, Sprite _sprite)
        {
            this.adID = _adID;
            this.sprite = _sprite;
        }
    }

    private AndroidJavaClass crossInterstitialAd;
    private AndroidJavaObject currentActivity;
    private AndroidJavaClass buttonImageDictionaryClass;
    private Texture2D texture;
    private Sprite sprite;
    private ArrayList adList;
    private AdClass currentAd;
    #endregion

    #region UNITY EDITOR
    // Use this for initialization
    void Start()
    {
        instance = this;
        // Keeps this object, with its overlay and its sceneLoaded subscription, alive across scene
        // changes.
        DontDestroyOnLoad(this.gameObject);

        // A zero duration sets the alpha at once, so the overlay starts fully hidden.
        imageFade.CrossFadeAlpha(0f, 0f, true);
        textLoading.CrossFadeAlpha(0f, 0f, true);

        RequestAds();
    }

    private void RequestAds()
    {
        // Must come before the first ad request below.
        MobileAds.Initialize(AdMobAppID);

        RequestAdmobInterstitial_1();
        RequestAdMobInterstitial_2();
        RequestAdmobInterstitial_3();
        RequestAdMobBanner();
        RequestAdMobReward_1();
    }

    public void DestroyInterstitials()
    {
        DestroyAdmobInterstitial_1();
        DestroyAdmobInterstitial_2();
        DestroyAdmobInterstitial_3();
    }

    // Update is called once per frame
    void Update()
    {
        // Clearing the flag after the call means each rewarded event produces exactly one unlock.
        if (shouldRewardUser)
        {
            Reward();
            shouldRewardUser = false;
        }
    }

    public void Reward()
    {
        UIManager.instance.RewardUnlock();
    }

    public void NoAdsAtTheMoment()
    {
        UIManager.instance.NoAdsAtTheMoment(true);
    }

    #endregion

    #region SCENE MANAGER
    void OnEnable()
    {
        // Paired with the removal in OnDisable, so a disabled or destroyed manager is no longer
        // called on scene loads.
        SceneManager.sceneLoaded += OnLevelFinishedLoading;
    }

    void OnDisable()
    {
        SceneManager.sceneLoaded -= OnLevelFinishedLoading;
    }

    // Scene manager
    void OnLevelFinishedLoading(Scene scene, LoadSceneMode mode)
    {
        // Any fade-in, whether for an ad or a scene change, ends when a scene finishes loading.
        FadeOut();
    }

    private void FadeIn()
    {
        // Zero duration makes the overlay cover the screen immediately.
        imageFade.CrossFadeAlpha(1f, 0f, true);
        textLoading.CrossFadeAlpha(1f, 0f, true);
    }

    private void FadeOut()
    {
        // The text fades in 1 s and the image in 1.55 s, so the text is gone before the
        // background.
        imageFade.CrossFadeAlpha(0f, 1.55f, true);
        textLoading.CrossFadeAlpha(0f, 1f, true);
    }

    private void FadeOut(bool delay)
    {
        // The argument is not read. This overload only adds a 0.3 s wait before the same fade, so
        // the image is clear about 1.85 s after the call.
        StartCoroutine(FadeOutCoroutine());
    }

    private IEnumerator FadeOutCoroutine()
    {
        // WaitForSeconds uses scaled time, so with a time scale of zero the fade never starts.
        yield return new WaitForSeconds(0.3f);
        imageFade.CrossFadeAlpha(0f, 1.55f, true);
        textLoading.CrossFadeAlpha(0f, 1f, true);
    }
    #endregion

    #region ADMOB INTERSTITIAL 1
    void RequestAdmobInterstitial_1()
    {
        // Each load creates a new ad object. The close handler destroys the shown one and calls
        // this method again, so each object is shown at most once.
        adMob_Interstitial_1 = new InterstitialAd(AdMobInterstitialID_1);
        AdRequest request = new AdRequest.Builder().Build();
        adMob_Interstitial_1.LoadAd(request);
        // The handler is attached to the new object only, so no object gets two subscriptions.
        adMob_Interstitial_1.OnAdClosed += AdMob_Interstitial_1_OnAdClosed;
    }

    bool ShowAdmobInterstitial_1()
    {
        // False while the ad is still loading or after a failed load. The caller then shows
        // nothing.
        if (adMob_Interstitial_1.IsLoaded())
        {
            // Covers the game before the ad opens. The close handler removes the cover.
            FadeIn();
            adMob_Interstitial_1.Show();
            return true;
        }

        return false;
    }

    void DestroyAdmobInterstitial_1()
    {
        if (adMob_Interstitial_1 != null)
        {
            adMob_Interstitial_1.Destroy();
        }
    }

    private void AdMob_Interstitial_1_OnAdClosed(object sender, EventArgs e)
    {
        // Only this interstitial uses the delayed fade. The other two fade out at once.
        FadeOut(true);
        DestroyAdmobInterstitial_1();
        RequestAdmobInterstitial_1();
    }
    #endregion

    #region ADMOB INTERSTITIAL 2
    void RequestAdMobInterstitial_2()
    {
        adMob_Interstitial_2 = new InterstitialAd(AdMobInterstitialID_2);
        AdRequest request = new AdRequest.Builder().Build();
        adMob_Interstitial_2.LoadAd(request);
        adMob_Interstitial_2.OnAdClosed += AdMob_Interstitial_2_OnAdClosed;
    }

    bool ShowAdmobInterstitial_2()
    {
        if (adMob_Interstitial_2.IsLoaded())
        {
            FadeIn();
            adMob_Interstitial_2.Show();
            return true;
        }

        return false;
    }

    void DestroyAdmobInterstitial_2()
    {
        if (adMob_Interstitial_2 != null)
        {
            adMob_Interstitial_2.Destroy();
        }
    }

    private void AdMob_Interstitial_2_OnAdClosed(object sender, EventArgs e)
    {
        FadeOut();
        DestroyAdmobInterstitial_2();
        RequestAdMobInterstitial_2();
    }
    #endregion

    #region ADMOB INTERSTITIAL 3
    void RequestAdmobInterstitial_3()
    {
        adMob_Interstitial_3 = new InterstitialAd(AdMobInterstitialID_3);
        AdRequest request = new AdRequest.Builder().Build();
        adMob_Interstitial_3.LoadAd(request);
        adMob_Interstitial_3.OnAdClosed += AdMob_Interstitial_3_OnAdClosed;
    }

    bool ShowAdmobInterstitial_3()
    {
        if (adMob_Interstitial_3.IsLoaded())
        {
            FadeIn();
            adMob_Interstitial_3.Show();
            return true;
        }

        return false;
    }

    void DestroyAdmobInterstitial_3()
    {
        if (adMob_Interstitial_3 != null)
        {
            adMob_Interstitial_3.Destroy();
        }
    }

    private void AdMob_Interstitial_3_OnAdClosed(object sender, EventArgs e)
    {
        FadeOut();
        DestroyAdmobInterstitial_3();
        RequestAdmobInterstitial_3();
    }
    #endregion

    #region ADMOB REWARDED VIDEO
    void RequestAdMobReward_1()
    {
        // Uses the SDK's single shared rewarded-video object, not a new one per load.
        adMob_RewardedVideo_1 = RewardBasedVideoAd.Instance;
        RequestAdmobReward_1();
    }

    void RequestAdmobReward_1()
    {
        AdRequest request = new AdRequest.Builder().Build();
        // The ad unit ID is passed on every load because the shared object holds none.
        adMob_RewardedVideo_1.LoadAd(request, AdMobRewardedVideoID_1);

        if (!AdMobRewardBasedEventHandlersSet)
        {
            adMob_RewardedVideo_1.OnAdRewarded += AdMob_RewardedVideo_1_OnAdRewarded;
            adMob_RewardedVideo_1.OnAdClosed += AdMob_RewardedVideo_1_OnAdClosed;
            AdMobRewardBasedEventHandlersSet = true;
        }
    }

    private void AdMob_RewardedVideo_1_OnAdClosed(object sender, EventArgs e)
    {
        // Reloads so the next unlock request can show a video.
        RequestAdmobReward_1();
    }

    private void AdMob_RewardedVideo_1_OnAdRewarded(object sender, Reward e)
    {
        // Only records the reward, which Update then applies.
        shouldRewardUser = true;
    }

    bool ShowAdmobRewardedVideo_1()
    {
        // Unlike the interstitials, no overlay is faded in here, so nothing needs fading out on
        // close.
        if (adMob_RewardedVideo_1.IsLoaded())
        {
            adMob_RewardedVideo_1.Show();
            return true;
        }
        return false;
    }

    #endregion

    #region ADMOB BANNER
    void RequestAdMobBanner()
    {
        // A smart banner at the bottom right. It loads now but stays hidden until ShowAdMobBanner
        // is called.
        adMob_Banner = new BannerView(AdMobBannerID, AdSize.SmartBanner, AdPosition.BottomRight);
        AdRequest request = new AdRequest.Builder().Build();
        adMob_Banner.LoadAd(request);
        adMob_Banner.Hide();

        adMob_Banner.OnAdLoaded += AdMob_Banner_OnAdLoaded;
        adMob_Banner.OnAdFailedToLoad += AdMob_Banner_OnAdFailedToLoad;
    }

    private void AdMob_Banner_OnAdFailedToLoad(object sender, AdFailedToLoadEventArgs e)
    {
        // Only logs the failure, so the banner stays empty until something requests it again.
        Debug.Log("Admob Banner failed to load " + e.Message);
    }

    private void AdMob_Banner_OnAdLoaded(object sender, EventArgs e)
    {

    }


    public void ShowAdMobBanner()
    {
        // The null check covers calls that arrive before Start has created the banner.
        if (adMob_Banner != null)
        {
            adMob_Banner.Show();
        }
    }

    public void HideAdMobBanner()
    {
        if (adMob_Banner != null)
        {
            adMob_Banner.Hide();
        }
    }
    #endregion

    #region SHOW INTERSTITIALS

    void InitializeCrossPromotion()
    {
    }

    public void ShowEntranceInterstitial()
    {
        // If the ad is not loaded, the call does nothing, with no fallback or message.
        if (ShowAdmobInterstitial_1())
        {
            return;
        }
    }

    public void ShowFlashInterstitial()
    {
        if (ShowAdmobInterstitial_2())
        {
            return;
        }
    }

    public void ShowEndEpisodeInterstitial()
    {
        if (ShowAdmobInterstitial_3())
        {
            return;
        }
    }

    public void ShowExitInterstitial()
    {
        // Does nothing, so callers can use it without any ad being shown.
        return;
    }

    public void ShowUnlockEpisodeRewardedVideo()
    {
        // When no video is loaded, the user is told that no ad is available, and no unlock
        // happens.
        if (ShowAdmobRewardedVideo_1())
        {
            return;

        }
        else
        {
            NoAdsAtTheMoment();
        }

    }
    #endregion
}
