// Stands in for the NBMediation ad SDK (Agent and its listener interfaces): no network; it answers as
// the SDK does, one frame apart on Engine.FrameUpdate: init succeeds, then rewarded videos and
// interstitials become available; a shown ad runs its listener calls through to closed.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace NBMediation
{
    public interface NBInitListener
    {
        void onSuccess();
        void onError(string message);
    }

    public interface NBRewardedVideoListener
    {
        void OnRewardedVideoAvailabilityChanged(bool available);
        void OnRewardedVideoAdShowed(string scene);
        void OnRewardedVideoAdShowFailed(string scene, string adTimingError);
        void OnRewardedVideoAdClicked(string scene);
        void OnRewardedVideoAdClosed(string scene);
        void OnRewardedVideoAdStarted(string scene);
        void OnRewardedVideoAdEnded(string scene);
        void OnRewardedVideoAdRewarded(string scene);
    }

    public interface NBInterstitialAdListener
    {
        void OnInterstitialAdAvailabilityChanged(bool available);
        void OnInterstitialAdShowed(string scene);
        void OnInterstitialAdShowFailed(string scene, string error);
        void OnInterstitialAdClicked(string scene);
        void OnInterstitialAdClosed(string scene);
    }

    public class Agent
    {
        const string Scene = "default";
        static NBRewardedVideoListener rewardedVideoListener;
        static NBInterstitialAdListener interstitialListener;
        static bool rewardedVideoReady, interstitialReady;
        static readonly HashSet<string> loadedBanners = new HashSet<string>();
        static readonly HashSet<string> shownBanners = new HashSet<string>();

        /// <summary>
        /// appKey is ignored and onError is never called, whereas the SDK reports init failures
        /// through onError.
        /// </summary>
        public static void init(string appKey, NBInitListener listener)
        {
            rewardedVideoReady = interstitialReady = false;
            OneFrameApart(listener.onSuccess, () =>
            {
                rewardedVideoReady = interstitialReady = true;
                rewardedVideoListener?.OnRewardedVideoAvailabilityChanged(true);
                interstitialListener?.OnInterstitialAdAvailabilityChanged(true);
            });
        }

        /// <summary>
        /// A random GUID kept in Engine.DataDir, so it changes with the data folder; the SDK
        /// returns the device's OAID.
        /// </summary>
        public static string getOAID()
        {
            string path = Path.Combine(Engine.DataDir, "oaid.txt");
            if (!File.Exists(path))
            {
                Directory.CreateDirectory(Engine.DataDir);
                File.WriteAllText(path, Guid.NewGuid().ToString());
            }
            return File.ReadAllText(path);
        }

        public static void setRewardedVideoListener(NBRewardedVideoListener listener) { rewardedVideoListener = listener; }
        public static void setInterstitialListener(NBInterstitialAdListener listener) { interstitialListener = listener; }
        public static bool isRewardedVideoReady() { return rewardedVideoReady; }
        public static bool isInterstitialReady() { return interstitialReady; }

        public static void showRewardedVideo()
        {
            NBRewardedVideoListener l = rewardedVideoListener;
            if (!rewardedVideoReady)
            {
                OneFrameApart(() => l.OnRewardedVideoAdShowFailed(Scene, "No ad available"));
                return;
            }
            Debug.Log("[NBMediation] rewarded video shows (stand-in, no ad network)");
            OneFrameApart(() => l.OnRewardedVideoAdShowed(Scene), () => l.OnRewardedVideoAdStarted(Scene),
                () => l.OnRewardedVideoAdRewarded(Scene), () => l.OnRewardedVideoAdEnded(Scene),
                () => l.OnRewardedVideoAdClosed(Scene));
        }

        public static void showInterstitial()
        {
            NBInterstitialAdListener l = interstitialListener;
            if (!interstitialReady)
            {
                OneFrameApart(() => l.OnInterstitialAdShowFailed(Scene, "No ad available"));
                return;
            }
            Debug.Log("[NBMediation] interstitial shows (stand-in, no ad network)");
            OneFrameApart(() => l.OnInterstitialAdShowed(Scene), () => l.OnInterstitialAdClosed(Scene));
        }

        public static void loadBanner(string slotId)
        {
            OneFrameApart(() => loadedBanners.Add(slotId));
        }

        public static bool isBannerReady(string slotId) { return loadedBanners.Contains(slotId); }

        public static void showBanner(string slotId)
        {
            if (loadedBanners.Contains(slotId) && shownBanners.Add(slotId))
                Debug.Log("[NBMediation] banner " + slotId + " shown");
        }

        public static void hideBanner(string slotId, bool destroy)
        {
            if (shownBanners.Remove(slotId))
                Debug.Log("[NBMediation] banner " + slotId + " hidden");
            if (destroy)
                loadedBanners.Remove(slotId);
        }

        /// <summary>Runs each step on its own later frame, the first on the next frame.</summary>
        static void OneFrameApart(params Action[] steps)
        {
            int next = 0;
            Action tick = null;
            tick = () =>
            {
                if (++next == steps.Length)
                    Engine.FrameUpdate -= tick;
                steps[next - 1]();
            };
            Engine.FrameUpdate += tick;
        }
    }
}
