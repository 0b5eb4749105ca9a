/*
 * Wraps the Appodeal SDK for one interstitial and one rewarded video, and turns their outcomes
 * into calls on the game's FallingDownController. Start initializes the SDK and registers this
 * object for both callback sets. requestAddIn and requestAdd show an ad, and either the immediate
 * show result or the later closed callback decides which controller method runs. A successful load
 * of either ad type sets TestInternet.internetAccess to true.
 */
using UnityEngine;
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;

public class AdSystem : MonoBehaviour ,IInterstitialAdListener, IRewardedVideoAdListener
{
    public FallingDownController controller;

	public static int interCounter = 0;
	
	static public bool adRequested;

    /// <summary>
    /// Becomes true only when a rewarded video actually starts showing, and onRewardedVideoFinished
    /// clears it. So a value still true on close means the video was closed before finishing.
    /// </summary>
    bool isRewarded = false;
    
    void Start(){
        // Keeps the object registered as the SDK listener from being destroyed when a new scene
        // loads.
        DontDestroyOnLoad(gameObject);

		AdSystem.interCounter = PlayerPrefs.GetInt("AdsInterCounter",0);

        string appKey = "YOUR_APPODEAL_APP_KEY";

        Appodeal.setInterstitialCallbacks(this);
        Appodeal.setRewardedVideoCallbacks(this);

        Appodeal.setLogging(true);

        // The two ad types shown by requestAddIn and requestAdd.
        Appodeal.initialize(appKey, Appodeal.INTERSTITIAL | Appodeal.REWARDED_VIDEO);
    }

    //pause
    void OnApplicationPause(bool pauseStatus)
    {
        Console.Log("on app pause pause stat: " + pauseStatus);
        if (!pauseStatus && isRewarded)
        {
            Console.Log("pause is false and reward true: " + isRewarded);
        }
   }

    //inter
    public void onInterstitialLoaded()
    {
        Console.Log("Interstitial loaded");
        TestInternet.internetAccess = true;
    }
    public void onInterstitialFailedToLoad()
    {
        Console.Log("Interstitial failed");
    }
    public void onInterstitialShown()
    {
        Console.Log("Interstitial opened");
    }
    public void onInterstitialClosed()
    {
        Console.Log("Interstitial closed, well really closed..");
        // Runs after a shown interstitial closes. If the interstitial could not be shown,
        // requestAddIn makes the same call at once.
        controller.noAnotherChanceOnRestart();
    }
    public void onInterstitialClicked()
    {
        Console.Log("Interstitial clicked");
    }
    
    //video
    public void onRewardedVideoLoaded()
    {
        TestInternet.internetAccess = true;
    }
    public void onRewardedVideoFailedToLoad()
    {
        Console.Log("Video failed");
    }
    public void onRewardedVideoShown()
    {
        Console.Log("On rewarded video shown");
    }
    public void onRewardedVideoFinished(int amount, string name)
    {
        Console.Log("onRewardedVideoFinished");
        isRewarded = false;
    }
    public void onRewardedVideoClosed()
    {
        Console.Log("Video closed");
        // If the video finished, the flag is already cleared and the game restarts after the ad.
        // If it was closed early, the flag is still set and the player gets no further chance.
        // Both branches clear the flag for the next request.
        if (isRewarded)
        {
            isRewarded = false;
            controller.noAnotherChanceOnRestart();
        }
        else
        {
            isRewarded = false;
            controller.onGameRestartAfterAd();
        }
    }

    //interface
    public bool isInterAvailable() {
        return Appodeal.isLoaded(Appodeal.INTERSTITIAL);
    }

    public bool isRewardedAvailable(){
        return Appodeal.isLoaded(Appodeal.REWARDED_VIDEO);
    }
    public void requestAddIn()
    {
        bool isInterShowing = Appodeal.show(Appodeal.INTERSTITIAL);
        Console.Log("result of inter show is: " + isInterShowing);
        if (!isInterShowing)
        {
            controller.noAnotherChanceOnRestart();
        }
    }
	public void requestAdd()
    {
        bool isVideoShowing = Appodeal.show(Appodeal.REWARDED_VIDEO);
        Console.Log("result of video show is: " + isVideoShowing);
        // If the video cannot be shown, the restart path runs directly. Otherwise the flag is
        // armed and onRewardedVideoClosed picks the outcome.
        if (!isVideoShowing)
        {
			controller.onGameRestartAfterAd();
        }else
        {
            isRewarded = true;
        }    
    }
}
