// Stand-in for the ad network SDK and the analytics (Umeng) SDK that the game's own AdControl
// hands its calls to on a phone; neither can be had here. Nothing here pays or unlocks anything:
// it only shows (logs) ads and reports back, as the SDK would.
// - A rewarded ad is shown at once (logged) and its result is reported on a later frame, on the
//   first UnityEngine.PlayerLoop.AfterUpdate of a frame after the one it was asked in.
//   WatchRewarded = false makes it report "closed before the end" (not watched);
//   RewardedAvailable = false makes it report "no ad loaded".
// - Interstitial, splash and feed (banner) ads, and analytics events, are logged.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Services
{
    public static class AdNetwork
    {
        public enum RewardResult
        {
            Watched,
            NotWatched,
            NotLoaded,
        }

        /// <summary>Stand-in setting: the player watches rewarded ads to the end (default true).</summary>
        public static bool WatchRewarded = true;

        /// <summary>Stand-in setting: a rewarded ad is loaded and can be shown (default true).</summary>
        public static bool RewardedAvailable = true;

        /// <summary>Placement of the feed ad on screen, null when none is shown.</summary>
        public static string FeedShowing { get; private set; }

        private class Pending
        {
            public string Placement;
            public int Frame;
            public RewardResult Result;
            public Action<RewardResult> OnResult;
        }

        private static readonly object s_Lock = new object();
        private static readonly List<Pending> s_Pending = new List<Pending>();

        static AdNetwork()
        {
            PlayerLoop.AfterUpdate += Tick;
        }

        public static void ShowRewarded(string placement, Action<RewardResult> onResult)
        {
            RewardResult result = !RewardedAvailable ? RewardResult.NotLoaded
                : (WatchRewarded ? RewardResult.Watched : RewardResult.NotWatched);
            if (result == RewardResult.NotLoaded)
            {
                Debug.Log("[AdNetwork] rewarded ad '" + placement + "': none loaded");
            }
            else
            {
                Debug.Log("[AdNetwork] rewarded ad '" + placement + "' shown");
            }
            lock (s_Lock)
            {
                s_Pending.Add(new Pending { Placement = placement, Frame = Time.frameCount, Result = result, OnResult = onResult });
            }
        }

        public static void ShowInterstitial(string placement)
        {
            Debug.Log("[AdNetwork] interstitial ad '" + placement + "' shown");
        }

        public static void ShowSplash()
        {
            Debug.Log("[AdNetwork] splash ad shown");
        }

        /// <summary>width/height in pixels; -1 = as wide/high as the screen (Android MATCH_PARENT).</summary>
        public static void ShowFeed(string placement, int width, int height)
        {
            FeedShowing = placement;
            Debug.Log("[AdNetwork] feed ad '" + placement + "' shown, " + width + " x " + height);
        }

        public static void HideFeed()
        {
            if (FeedShowing != null)
            {
                Debug.Log("[AdNetwork] feed ad '" + FeedShowing + "' hidden");
            }
            FeedShowing = null;
        }

        public static void TrackEvent(string eventId, object data)
        {
            Debug.Log("[Analytics] event '" + eventId + "'" + (data != null ? " " + data : ""));
        }

        private static void Tick()
        {
            List<Pending> due = new List<Pending>();
            lock (s_Lock)
            {
                for (int i = 0; i < s_Pending.Count; )
                {
                    if (s_Pending[i].Frame < Time.frameCount)
                    {
                        due.Add(s_Pending[i]);
                        s_Pending.RemoveAt(i);
                    }
                    else
                    {
                        i++;
                    }
                }
            }
            foreach (Pending p in due)
            {
                string what = p.Result == RewardResult.Watched ? "watched"
                    : (p.Result == RewardResult.NotWatched ? "closed before the end" : "not shown");
                Debug.Log("[AdNetwork] rewarded ad '" + p.Placement + "' " + what);
                try
                {
                    if (p.OnResult != null)
                    {
                        p.OnResult(p.Result);
                    }
                }
                catch (Exception e)
                {
                    Debug.LogError(e.ToString());
                }
            }
        }
    }
}
