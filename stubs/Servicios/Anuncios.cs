// Stand-in for the ad services the game calls: Unity Ads (UnityEngine.Advertisements) and Google
// Mobile Ads rewarded video (GoogleMobileAds.Api). Not the vendors' code: written from the game's
// calls. There is no ad network: a requested video loads at once, and showing it logs a line and
// reports it watched to the end, so the game's reward path runs.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        /// <summary>A video is always at hand.</summary>
        public static bool IsReady() => true;

        /// <summary>Plays the video to its end: logs it, then the callback gets Finished.</summary>
        public static void Show(string placementId, ShowOptions showOptions)
        {
            Debug.Salida("[anuncio] video " + placementId + " visto");
            showOptions?.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        AdRequest() { }
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class Reward : EventArgs { }

    public class AdErrorEventArgs : EventArgs
    {
        public string Message;
    }

    /// <summary>
    /// One rewarded video: LoadAd loads it at once (OnAdLoaded, IsLoaded true). Show plays it to the
    /// end: OnUserEarnedReward, then OnAdClosed. A video is shown once; a new one is
    /// loaded by a new RewardedAd, as with the real service.
    /// </summary>
    public class RewardedAd
    {
        readonly string unidad;
        bool cargado;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<Reward> OnUserEarnedReward;
        public event EventHandler<AdErrorEventArgs> OnAdFailedToShow;
        public event EventHandler<EventArgs> OnAdClosed;

        public RewardedAd(string adUnitId) => unidad = adUnitId;

        public void LoadAd(AdRequest request)
        {
            cargado = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public bool IsLoaded() => cargado;

        public void Show()
        {
            if (!cargado)
            {
                OnAdFailedToShow?.Invoke(this, new AdErrorEventArgs { Message = "Ad is not ready to be shown." });
                return;
            }
            cargado = false;
            UnityEngine.Debug.Salida("[anuncio] video " + unidad + " visto");
            OnUserEarnedReward?.Invoke(this, new Reward());
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
