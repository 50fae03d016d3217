/*
 * Manages three AdMob interstitial ads in Unity, one each for play, level completion and exit,
 * each loaded from the Android unit ID set in the inspector. On Start the object persists across
 * scenes, reads the ads-off preference and, if ads are allowed, begins loading all three. Callers
 * use the Show methods: a loaded ad is shown, otherwise a new load starts and nothing appears on
 * that call. When an ad closes, its handler destroys it and loads a replacement, so the slot is
 * ready for its next show.
 */
using System;
using UnityEngine;
using GoogleMobileAds;
using GoogleMobileAds.Api;

public class adMobManager : MonoBehaviour
{

    bool hasShownOnce=false;



    [Tooltip("Assign the Android IDs here")]
    public string interAndroidIDPlay = null;

    [Tooltip("Assign the Android IDs here")]
    public string interAndroidIDGameFinish = null;

    [Tooltip("Assign the Android IDs here")]
    public string interAndroidIDGameExit = null;

    //========================================
    private static adMobManager _instance;
    /// <summary>
    /// Assigned in Start rather than Awake, so other scripts reading it during their own Awake may
    /// still find it null.
    /// </summary>
    public static adMobManager myAdmobInstance;

    InterstitialAd interstitialPlay;
    InterstitialAd interstitialExit;
    InterstitialAd interstitialLevel;
    bool adsAllowed = true;


    /// <summary>
    /// Keeps only the first instance; any later copy destroys its own GameObject.
    /// </summary>
    private void Awake()
    {
        if (_instance != null && _instance != this)
        {
            Destroy(gameObject);
        }
        else
        {
            _instance = this;

        }
    }

    // Use this for initialization

    void Start()
    {
        DontDestroyOnLoad(this.gameObject);
        myAdmobInstance = this;

        // Must run before the requests, because adsAllowed decides whether any interstitial is
        // created at all.
        SetAdsOnOff();
        RequestInterstitial();

    }




    private void RequestInterstitial()
    {
        Debug.Log("Ads requested");

        #region Admob init
        // Initialize an InterstitialAd.
        if (adsAllowed)
        {
            RequestPlayInterStital();
            RequestLevelsInterStital();
            RequestExitInterStital();

        }


        #endregion
    }


    /// <summary>
    /// Each call builds a new InterstitialAd with its own close handler and replaces the field, so
    /// the Show and close methods act on the latest instance.
    /// </summary>
    private void RequestPlayInterStital()
    {
        interstitialPlay = new InterstitialAd(interAndroidIDPlay);
        interstitialPlay.OnAdClosed += HandleOnAdClosedPlay;
        // Create an empty ad request.

        AdRequest request = new AdRequest.Builder().Build();

        // Load the interstitial with the request.
        interstitialPlay.LoadAd(request);
    }

    private void RequestExitInterStital()
    {
        interstitialExit = new InterstitialAd(interAndroidIDGameExit);
        interstitialExit.OnAdClosed += HandleOnAdClosedExit;
        AdRequest request = new AdRequest.Builder().Build();
        interstitialExit.LoadAd(request);

    }

    private void RequestLevelsInterStital()
    {
        interstitialLevel = new InterstitialAd(interAndroidIDGameFinish);
        interstitialLevel.OnAdClosed += HandleOnAdClosedLevels;
        AdRequest request = new AdRequest.Builder().Build();
        interstitialLevel.LoadAd(request);
    }

    public void ShowInterAdPlay()
    {
        if (adsAllowed)
        {

            Debug.Log("Showed adMob interstitial play");
            // When the ad is not loaded, the fallback only starts a new load; the ad can appear on
            // a later call once loading finishes.
            if (interstitialPlay.IsLoaded())
            {
                interstitialPlay.Show();
            }
            else
            {
                RequestPlayInterStital(); //fall back
            }
        }
    }
    public void ShowInterAdExit()
    {
        if (adsAllowed)
        {
            Debug.Log("Showed adMob interstitial exit");
            if (interstitialExit.IsLoaded())
            {
                interstitialExit.Show();
            }
            else
            {
                RequestExitInterStital(); //fall back
            }
        }
    }
    public void ShowInterAdLevelCompletion()
    {
        if (adsAllowed)
        {
            Debug.Log("Showed adMob interstitial levelCompletion");
            if (interstitialLevel.IsLoaded())
            {
                interstitialLevel.Show();
            }
            else
            {
                RequestLevelsInterStital(); //fall back
            }
        }
    }


    void OnApplicationQuit()
    {
        // Uses the same flag as creation, since with ads off the three fields were never assigned.
        if (adsAllowed)
        {
            interstitialPlay.Destroy();
            interstitialExit.Destroy();
            interstitialLevel.Destroy();
        }
    }

    /// <summary>
    /// Destroying the shown ad and requesting a new one keeps the play slot loading for its next
    /// use; the level and exit handlers do the same for their slots.
    /// </summary>
    public void HandleOnAdClosedPlay(object sender, EventArgs args)
    {
        interstitialPlay.Destroy();
        RequestPlayInterStital();
    }


    public void HandleOnAdClosedLevels(object sender, EventArgs args)
    {
        interstitialLevel.Destroy();
        RequestLevelsInterStital();
    }

    public void HandleOnAdClosedExit(object sender, EventArgs args)
    {
        interstitialExit.Destroy();
        RequestExitInterStital();
    }
    public void SetAdsOnOff()
    {
        // GetInt returns 0 when the key is absent, so ads stay on unless ADS_OFF was saved as 1.
        // Calling this later only updates the flag and requests no ads.
        if (PlayerPrefs.GetInt("ADS_OFF") == 1)
        { adsAllowed = false;}
        else { adsAllowed = true;}
    }





}
