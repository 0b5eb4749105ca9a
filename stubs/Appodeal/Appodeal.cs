// Stand-in for the Appodeal ads SDK (AppodealAds.Unity.Api, AppodealAds.Unity.Common), written for
// this project: ads "load" on the next frame and "play" for 3 s of frames; nothing is shown or fetched.
using System.Collections.Generic;
using UnityEngine;
using AppodealAds.Unity.Common;

namespace AppodealAds.Unity.Common
{
    public interface IInterstitialAdListener
    {
        void onInterstitialLoaded();
        void onInterstitialShown();
        void onInterstitialClosed();
    }

    public interface IRewardedVideoAdListener
    {
        void onRewardedVideoLoaded();
        void onRewardedVideoShown();
        void onRewardedVideoFinished(int amount, string name);
        void onRewardedVideoClosed();
    }
}

namespace AppodealAds.Unity.Api
{
    public static class Appodeal
    {
        public const int INTERSTITIAL = 1;
        public const int REWARDED_VIDEO = 128;
        const int PlayFrames = 180;

        static IInterstitialAdListener interstitial;
        static IRewardedVideoAdListener rewarded;
        static readonly HashSet<int> loaded = new HashSet<int>();
        static int playing;
        static int playId;

        internal static void Reset() { loaded.Clear(); playing = 0; interstitial = null; rewarded = null; }

        public static void setInterstitialCallbacks(IInterstitialAdListener listener) { interstitial = listener; }
        public static void setRewardedVideoCallbacks(IRewardedVideoAdListener listener) { rewarded = listener; }
        /// <summary>
        /// Logging is ignored in this stub, whereas the Appodeal SDK uses this call to turn its own
        /// log output on or off.
        /// </summary>
        public static void setLogging(bool logging) { }

        public static void initialize(string appKey, int adTypes)
        {
            if ((adTypes & INTERSTITIAL) != 0) Load(INTERSTITIAL);
            if ((adTypes & REWARDED_VIDEO) != 0) Load(REWARDED_VIDEO);
        }

        static void Load(int type)
        {
            Engine.Later(() =>
            {
                loaded.Add(type);
                if (type == INTERSTITIAL) interstitial?.onInterstitialLoaded();
                else rewarded?.onRewardedVideoLoaded();
            });
        }

        public static bool isLoaded(int adType) { return loaded.Contains(adType); }

        public static bool show(int adType)
        {
            if (!loaded.Contains(adType) || playing != 0) return false;
            loaded.Remove(adType);
            playing = adType;
            int id = ++playId;
            Engine.Later(() =>
            {
                if (playId != id) return;
                if (adType == INTERSTITIAL) interstitial.onInterstitialShown(); else rewarded.onRewardedVideoShown();
            });
            Engine.Later(() =>
            {
                if (playId != id) return;
                // A finished rewarded video always reports an amount of 1 named "coins" in this
                // stub; the SDK instead reports the reward set up for the ad placement.
                if (adType == REWARDED_VIDEO) rewarded.onRewardedVideoFinished(1, "coins");
                Close();
            }, PlayFrames);
            return true;
        }

        /// <summary>The host closes the ad that is playing before it ends (the example's skipad).</summary>
        public static bool Skip()
        {
            if (playing == 0) return false;
            playId++;
            Close();
            return true;
        }

        static void Close()
        {
            int type = playing;
            playing = 0;
            if (type == INTERSTITIAL) interstitial.onInterstitialClosed(); else rewarded.onRewardedVideoClosed();
            Load(type);
        }
    }
}
