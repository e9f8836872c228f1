// Stand-in for the Chartboost ad service (not the SDK): a cached ad is ready at once; a show uses
// it up and reports its end through the SDK's events on a following frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ChartboostSDK
{
    public class CBLocation
    {
        public static readonly CBLocation Default = new CBLocation();
    }

    public static class Chartboost
    {
        static readonly HashSet<CBLocation> interstitials = new HashSet<CBLocation>(), rewardedVideos = new HashSet<CBLocation>();

        public static event Action<CBLocation, int> didCompleteRewardedVideo;
        public static event Action<CBLocation> didDismissInterstitial;
        public static event Action<CBLocation> didDismissRewardedVideo;

        public static void cacheInterstitial(CBLocation location)
        {
            interstitials.Add(location);
        }

        public static void cacheRewardedVideo(CBLocation location)
        {
            rewardedVideos.Add(location);
        }

        public static bool hasInterstitial(CBLocation location)
        {
            return interstitials.Contains(location);
        }

        public static bool hasRewardedVideo(CBLocation location)
        {
            return rewardedVideos.Contains(location);
        }

        public static void showInterstitial(CBLocation location)
        {
            if (!interstitials.Remove(location))
                return;
            Console.WriteLine("  [Chartboost] showing interstitial");
            Engine.Later(() => { if (didDismissInterstitial != null) didDismissInterstitial(location); });
        }

        public static void showRewardedVideo(CBLocation location)
        {
            if (!rewardedVideos.Remove(location))
                return;
            Console.WriteLine("  [Chartboost] showing rewarded video");
            Engine.Later(() =>
            {
                // This stub always grants a reward of 1, whereas the real SDK passes the amount
                // configured for the location.
                if (didCompleteRewardedVideo != null)
                    didCompleteRewardedVideo(location, 1);
                if (didDismissRewardedVideo != null)
                    didDismissRewardedVideo(location);
            });
        }

        internal static void Reset()
        {
            interstitials.Clear();
            rewardedVideos.Clear();
            didCompleteRewardedVideo = null;
            didDismissInterstitial = null;
            didDismissRewardedVideo = null;
        }
    }
}
