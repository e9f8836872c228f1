// Stand-in for the Unity Ads service (not the SDK): a placement is ready once initialised; a show
// uses it up and reports its end to resultCallback on a following frame, after which the SDK
// has the next one ready.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        static bool initialized;
        static readonly HashSet<string> showing = new HashSet<string>();

        public static string gameId { get { return "game"; } }

        public static void Initialize(string appId)
        {
            initialized = true;
        }

        public static bool IsReady(string placementId)
        {
            return initialized && !showing.Contains(placementId);
        }

        public static void Show(string placementId, ShowOptions showOptions = null)
        {
            if (!IsReady(placementId))
                return;
            showing.Add(placementId);
            Console.WriteLine("  [Unity Ads] showing " + placementId);
            Engine.Later(() =>
            {
                showing.Remove(placementId);
                if (showOptions != null && showOptions.resultCallback != null)
                    showOptions.resultCallback(ShowResult.Finished);
            });
        }

        internal static void Reset()
        {
            initialized = false;
            showing.Clear();
        }
    }
}

namespace UnityEngine.Analytics
{
    /// <summary>Stand-in for the analytics service: prints the event.</summary>
    public static class Analytics
    {
        public static void CustomEvent(string customEventName)
        {
            Console.WriteLine("  [Analytics] " + customEventName);
        }
    }
}
