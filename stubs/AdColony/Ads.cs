// Stand-in for the AdColony ad service (not the SDK): a requested ad of a configured zone is ready
// at once; a show uses it up and, on a following frame, grants the reward for the zones the host
// marks rewarded and reports it closed.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AdColony
{
    public class AppOptions { }

    public class AdOptions { }

    public class InterstitialAd
    {
        public string ZoneId;
        internal bool shown;
    }

    public static class Ads
    {
        static readonly List<string> zones = new List<string>();

        /// <summary>Host hook: the zones whose ads grant a reward.</summary>
        public static readonly HashSet<string> RewardedZones = new HashSet<string>();

        public static event Action<InterstitialAd> OnRequestInterstitial;
        public static event Action<string, bool, string, int> OnRewardGranted;
        /// <summary>Ads here never expire.</summary>
        public static event Action<InterstitialAd> OnExpiring { add { } remove { } }
        public static event Action<InterstitialAd> OnClosed;

        /// <summary>The app id last configured, null before.</summary>
        public static string AppId { get; private set; }

        public static void Configure(string appId, AppOptions appOptions, params string[] zoneIds)
        {
            AppId = appId;
            zones.AddRange(zoneIds);
        }

        public static void RequestInterstitialAd(string zoneId, AdOptions adOptions)
        {
            if (zones.Contains(zoneId) && OnRequestInterstitial != null)
                OnRequestInterstitial(new InterstitialAd { ZoneId = zoneId });
        }

        public static void ShowAd(InterstitialAd ad)
        {
            if (ad.shown)
                return;
            ad.shown = true;
            Console.WriteLine("  [AdColony] showing zone " + ad.ZoneId);
            Engine.Later(() =>
            {
                if (RewardedZones.Contains(ad.ZoneId) && OnRewardGranted != null)
                    OnRewardGranted(ad.ZoneId, true, "coins", 1);
                if (OnClosed != null)
                    OnClosed(ad);
            });
        }

        internal static void Reset()
        {
            zones.Clear();
            RewardedZones.Clear();
            AppId = null;
            OnRequestInterstitial = null;
            OnRewardGranted = null;
            OnClosed = null;
        }
    }
}
