// Stand-in for the Wind (Sigmob) rewarded-video ad SDK. No ad network is reached: a load request
// makes the placement ready at once, and playing it reports start, end and close.
using System;
using System.Collections.Generic;

namespace Wind.Advertisements
{
    public static class Advertisement
    {
        public static void RequestPermission() { }
        public static void Init(string appId, string appKey) { }
    }

    public class Error
    {
        public override string ToString() => "error";
    }

    public class RewardInfo
    {
        public override string ToString() => "completed";
    }

    public class WindRewardVideoAdvertisement
    {
        internal static WindRewardVideoAdvertisement instance;
        readonly HashSet<string> ready = new HashSet<string>();
        Action<string> loadSuccess, playStart, clicked, playEnd;
        Action<string, Error> loadFailed, playFailed;
        Action<string, RewardInfo> closed;

        public static WindRewardVideoAdvertisement Instance() => instance ??= new WindRewardVideoAdvertisement();

        public void SetAdLoadSuccessListener(Action<string> listener) => loadSuccess = listener;
        public void SetAdLoadFailedListener(Action<string, Error> listener) => loadFailed = listener;
        public void SetAdPlayListener(Action<string> listener) => playStart = listener;
        public void SetAdClickedListener(Action<string> listener) => clicked = listener;
        public void SetAdClosedListener(Action<string, RewardInfo> listener) => closed = listener;
        public void SetAdVideoPlayEndListener(Action<string> listener) => playEnd = listener;
        public void SetAdPlayFailedListener(Action<string, Error> listener) => playFailed = listener;

        public bool Ready(string placementId) => ready.Contains(placementId);

        public void LoadRequest(string placementId)
        {
            ready.Add(placementId);
            loadSuccess?.Invoke(placementId);
        }

        /// <summary>
        /// This stub runs the play-start, end and close listeners one after another inside this
        /// call, unlike the SDK, where they arrive while and after the video is shown. The clicked
        /// listener is never called.
        /// </summary>
        public void PlayAd(string placementId)
        {
            if (!ready.Remove(placementId))
            {
                playFailed?.Invoke(placementId, new Error());
                return;
            }
            playStart?.Invoke(placementId);
            playEnd?.Invoke(placementId);
            closed?.Invoke(placementId, new RewardInfo());
        }
    }
}
