/*
 * Keeps one ad manager alive across scenes and sends every full-screen ad request through it.
 * Awake claims the static instance or removes a duplicate object, then, according to the use
 * flags, creates and loads a Google Mobile Ads banner and two interstitials. Start separately
 * configures and initializes Unity Ads from a settings resource. The TryToShow methods choose
 * between Unity Ads and a loaded interstitial, and the shared showing flag blocks any second ad
 * until a close, finish or skip callback clears it. Interstitials request a fresh ad after every
 * close or failed load, and the banner rebuilds itself after a close or failure.
 */
using UnityEngine;
using UnityEngine.UI;

using GoogleMobileAds.Api;

public class AdsController : MonoBehaviour
{
    /// <summary>
    /// Single shared instance, set in Awake or created on demand by Instance().
    /// </summary>
    private static AdsController instance;

    public string topBannerUnitIdAndroid;
    private BannerView topBanner;

    public string largeBannerUnitIdAndroid;
    private InterstitialAd largeBanner;

    public string mixedBannerUnitIdAndroid;
    private InterstitialAd mixedBanner;

    /// <summary>
    /// Invoked from VideoFinished only when a rewarded video plays to its end, not when it is
    /// skipped.
    /// </summary>
    public OnVideoFinished onVideoFinished;
    // Private
    private bool showing;

    // Public
    public Text console;

    public bool useUnityAds = true;
    /// <summary>
    /// Percentage on a 0 to 100 scale: a value of 50 gives Unity Ads first choice on about half of
    /// the TryToShow calls in which its default zone is ready.
    /// </summary>
    public float unityAdsChance = 50;
    /// <summary>
    /// Written as text into both the Android and the iOS game id of the settings resource in Start.
    /// </summary>
    public int unityAdsGameID = 0;
    public string unityAdsDefaultZone = "defaultZone";
    public string unityAdsRewardedZone = "rewardedVideoZone";

    public bool atTop = true;
    public bool useTopBanner = true;
    public bool useLargeBanners = true;
    public bool useMixedBanners = true;

    public delegate void OnVideoFinished();
    
    /// <summary>
    /// Returns the existing instance, or builds a new GameObject with this component; the new
    /// component's Awake runs inside AddComponent and already claims instance.
    /// </summary>
    public static AdsController Instance()
    {
        if (instance == null)
        {
            GameObject go = new GameObject("AdsController");
            instance = go.AddComponent<AdsController>();
        }
        return instance;
    }

    void Awake()
    {
        if (instance != null)
        {
            // A second copy, such as one from reloading the scene that holds it, destroys its own
            // GameObject and stops, so the ads are created only once.
            if (instance != this)
            {
                DestroyImmediate(this.gameObject);
                return;
            }
        }
        instance = this;

        // Survives scene loads so the ad objects and the showing flag persist; OnDestroy is what
        // releases the ads.
        DontDestroyOnLoad(instance.gameObject);

        if (useTopBanner)
            ShowTopBanner();
        if (useLargeBanners)
            InitLargeBanner();
        if (useMixedBanners)
            InitMixedBanner();

        Log("Awake");
    }

    /// <summary>
    /// Replaces any existing banner: the old view is destroyed before a new one is built at the top
    /// or bottom according to atTop.
    /// </summary>
    public void ShowTopBanner()
    {
        if (topBanner != null)
        {
            Log("Destroying top banner");
            topBanner.Destroy();
        }

        AdPosition position;
        if (atTop) position = AdPosition.Top;
        else position = AdPosition.Bottom;

        topBanner = new BannerView(topBannerUnitIdAndroid, AdSize.Banner, position);

        AdRequest request = new AdRequest.Builder().Build();

        topBanner.LoadAd(request);
        // These callbacks drive the banner's lifecycle: a loaded banner is shown, while a failed
        // load or a close calls ShowTopBanner again to build a replacement.
        topBanner.AdLoaded += TopBannerLoaded;
        topBanner.AdOpened += TopBannerOpened;
        topBanner.AdFailedToLoad += TopBannerFailedToLoad;
        topBanner.AdClosed += TopBannerClosed;
    }

    public void TopBannerLoaded(object sender, System.EventArgs args)
    {
        Log("Banner loaded");
        topBanner.Show();
    }

    public void TopBannerOpened(object sender, System.EventArgs args) { }

    /// <summary>
    /// Retries at once by rebuilding the whole view; there is no delay and no limit on retries.
    /// </summary>
    public void TopBannerFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        ShowTopBanner();
    }

    public void TopBannerClosed(object sender, System.EventArgs args)
    {
        ShowTopBanner();
    }

    #region LARGE BANNER
    /// <summary>
    /// Builds the interstitial and wires the callbacks that reload it after closes and failed
    /// loads; it must run before TryToShowLargeBanner, which returns early while largeBanner is
    /// null.
    /// </summary>
    public void InitLargeBanner()
    {
        largeBanner = new InterstitialAd(largeBannerUnitIdAndroid);
        largeBanner.AdLoaded += LargeBannerLoaded;
        largeBanner.AdOpened += LargeBannerOpened;
        largeBanner.AdFailedToLoad += LargeBannerFailedToLoad;
        largeBanner.AdClosed += LargeBannerClosed;

        RequestLargeBanner();
    }

    public void RequestLargeBanner()
    {
        if (largeBanner == null) return;

        Log("Requesting large banner");

        AdRequest request = new AdRequest.Builder().Build();
        largeBanner.LoadAd(request);
    }

    /// <summary>
    /// Choice of ad: if Unity Ads is enabled, a random roll under unityAdsChance plus a ready
    /// default zone shows Unity Ads; otherwise a loaded interstitial is shown; failing that, Unity
    /// Ads is tried again without the roll. Example: with chance 50 and a roll of 72, the
    /// interstitial shows if it is loaded, else Unity Ads if ready. If nothing can show, showing
    /// stays false.
    /// </summary>
    public void TryToShowLargeBanner()
    {
        if (largeBanner == null) return;
        if (showing) return;

        if (useUnityAds && UnityEngine.Random.Range(0f, 100f) < unityAdsChance && UnityAdsHelper.IsReady(unityAdsDefaultZone))
        {
            showing = true;
            // Both finish and skip only clear showing through BannerClosed; this zone gives no
            // reward.
            UnityAdsHelper.onFinished = BannerClosed;
            UnityAdsHelper.onSkipped = BannerClosed;
            UnityAdsHelper.ShowAd(unityAdsDefaultZone);
            return;
        }

        bool shownGoogle = false;
        if (largeBanner.IsLoaded())
        {
            showing = true;
            largeBanner.Show();
            shownGoogle = true;
        }

        if (useUnityAds && !shownGoogle && UnityAdsHelper.IsReady(unityAdsDefaultZone))
        {
            showing = true;
            UnityAdsHelper.onFinished = BannerClosed;
            UnityAdsHelper.onSkipped = BannerClosed;
            UnityAdsHelper.ShowAd(unityAdsDefaultZone);
        }
    }

    public void LargeBannerLoaded(object sender, System.EventArgs args)
    {
        Log("Large banner loaded");
    }

    public void LargeBannerOpened(object sender, System.EventArgs args) { }

    public void LargeBannerFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
       RequestLargeBanner();
    }

    /// <summary>
    /// Clearing showing lets the next TryToShow call proceed, and the reload prepares the next
    /// interstitial.
    /// </summary>
    public void LargeBannerClosed(object sender, System.EventArgs args)
    {
        showing = false;
        RequestLargeBanner();
    }
    #endregion

    #region VIDEO BANNER
    // UnityAds
    public void TryToShowVideoBanner()
    {
        // Only one ad at a time: a rewarded request while any ad is up does nothing, and nothing
        // happens either when the rewarded zone is not ready.
        if (showing) return;

        if (useUnityAds &&  UnityAdsHelper.IsReady(unityAdsRewardedZone))
        {
            showing = true;
            // Only a finished video triggers onVideoFinished; a skip merely clears showing.
            UnityAdsHelper.onFinished = VideoFinished;
            UnityAdsHelper.onSkipped = BannerClosed;
            UnityAdsHelper.ShowAd(unityAdsRewardedZone);
        }
    }

    public void VideoFinished()
    {
        Log("Video finished");
        showing = false;
        if (onVideoFinished != null)
            onVideoFinished();
    }

    public void BannerClosed()
    {
        showing = false;
    }

    #endregion

    #region MIXED BANNER
    // UnityAds and AdMob
    public void InitMixedBanner()
    {
        mixedBanner = new InterstitialAd(mixedBannerUnitIdAndroid);
        mixedBanner.AdLoaded += MixedBannerLoaded;
        mixedBanner.AdOpened += MixedBannerOpened;
        mixedBanner.AdFailedToLoad += MixedBannerFailedToLoad;
        mixedBanner.AdClosed += MixedBannerClosed;

        RequestMixedBanner();
    }

    public void RequestMixedBanner()
    {
        if (mixedBanner == null) return;

        Log("Requesting mixed banner");
         
        AdRequest request = new AdRequest.Builder().Build();
        mixedBanner.LoadAd(request);
    }

    /// <summary>
    /// Same selection as TryToShowLargeBanner, but against the mixed interstitial, which keeps its
    /// own load cycle.
    /// </summary>
    public void TryToShowMixedBanner()
    {
        if (mixedBanner == null) return;
        if (showing) return;

        if (useUnityAds && UnityEngine.Random.Range(0f, 100f) < unityAdsChance && UnityAdsHelper.IsReady(unityAdsDefaultZone))
        {
            showing = true;
            UnityAdsHelper.onFinished = BannerClosed;
            UnityAdsHelper.onSkipped = BannerClosed;
            UnityAdsHelper.ShowAd(unityAdsDefaultZone);
            return;
        }

        bool shownGoogle = false;
        if (mixedBanner.IsLoaded())
        {
            showing = true;
            mixedBanner.Show();
            shownGoogle = true;
        }

        if (useUnityAds && !shownGoogle && UnityAdsHelper.IsReady(unityAdsDefaultZone))
        {
            showing = true;
            UnityAdsHelper.onFinished = BannerClosed;
            UnityAdsHelper.onSkipped = BannerClosed;
            UnityAdsHelper.ShowAd(unityAdsDefaultZone);
        }
    }

    public void MixedBannerLoaded(object sender, System.EventArgs args)
    {
        Log("Mixed banner loaded");
    }

    public void MixedBannerOpened(object sender, System.EventArgs args) { }

    public void MixedBannerFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        RequestMixedBanner();
    }

    public void MixedBannerClosed(object sender, System.EventArgs args)
    {
        showing = false;
        RequestMixedBanner();
    }

    #endregion
    
    // Use this for initialization
    void Start ()
    {
        Log("Start");

        // Unity Ads setup depends on a UnityAdsSettings asset in a Resources folder; without it,
        // initialization is skipped and only an error is logged.
        UnityAdsSettings settings = (UnityAdsSettings)Resources.Load("UnityAdsSettings");
        if (settings == null)
        {
            Debug.LogError("Failed to initialize Unity Ads. Settings file not found.");
            return;
        }

        // The same numeric id is written for both platforms, before Initialize is called, so the
        // helper reads the updated settings.
        settings.androidGameId = unityAdsGameID.ToString();
        settings.iosGameId = unityAdsGameID.ToString();

        UnityAdsHelper.Initialize();
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (Input.GetKey(KeyCode.Escape))
        {

        }
	}

    /// <summary>
    /// Releases each ad object that was created; a duplicate destroyed in Awake created none, so it
    /// releases nothing.
    /// </summary>
    void OnDestroy()
    {
        Log("Destroying banner");
        if (topBanner != null)
            topBanner.Destroy();
        if (largeBanner != null)
            largeBanner.Destroy();
        if (mixedBanner != null)
            mixedBanner.Destroy();
    }

    /// <summary>
    /// Runs after each scene load, and since this object persists, every level change attempts a
    /// large interstitial.
    /// </summary>
    void OnLevelWasLoaded(int level)
    {
        TryToShowLargeBanner();
        Log("Level loaded " + level);
    }

    /// <summary>
    /// Appends one line per message to the on-screen console text when a console is assigned, and
    /// always writes to the Unity log.
    /// </summary>
    public void Log(string str)
    {
        if (console != null)
        {
            console.text += " " + str + "\n";
        }

        Debug.Log(str);
    }
}
