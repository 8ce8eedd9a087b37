// Stands in for the Fyber rewarded-video SDK (FyberPlugin): a request hands out an ad on a later frame, a started
// ad reports CLOSE_FINISHED once it has played; a test may make the next request fail.
using System;
using UnityEngine;

namespace FyberPlugin
{
    public enum AdFormat { REWARDED_VIDEO }

    public class RequestError { }

    public class AdResult
    {
        public AdFormat AdFormat { get; internal set; }
        public string Message { get; internal set; }
    }

    public class Ad
    {
        public AdFormat AdFormat { get { return AdFormat.REWARDED_VIDEO; } }

        // The video plays for five seconds of game time.
        public void Start()
        {
            Engine.Device("video ad playing");
            FyberCallback.Raise(this, true);
            Engine.After(5, () => {
                Engine.Device("video ad finished");
                FyberCallback.Finished(new AdResult { AdFormat = AdFormat.REWARDED_VIDEO, Message = "CLOSE_FINISHED" });
            });
        }
    }

    public static class FyberCallback
    {
        public static event Action<Ad> AdAvailable;
        public static event Action<AdFormat> AdNotAvailable;
        public static event Action<RequestError> RequestFail;
        public static event Action<Ad> AdStarted;
        public static event Action<AdResult> AdFinished;

        internal static void Raise(Ad ad, bool started) { (started ? AdStarted : AdAvailable)?.Invoke(ad); }
        internal static void Finished(AdResult result) { AdFinished?.Invoke(result); }

        internal static void Fail(bool notAvailable)
        {
            if (notAvailable)
                AdNotAvailable?.Invoke(AdFormat.REWARDED_VIDEO);
            else
                RequestFail?.Invoke(new RequestError());
        }
    }

    public class Fyber
    {
        public static Fyber With(string appId) { return new Fyber(); }
        public Fyber WithManualPrecaching() { return this; }
        public void Start() { }
    }

    public class RewardedVideoRequester
    {
        static bool? failNext;

        public static RewardedVideoRequester Create() { return new RewardedVideoRequester(); }
        public RewardedVideoRequester NotifyUserOnCompletion(bool notify) { return this; }

        public void Request()
        {
            bool? fail = failNext;
            failNext = null;
            Engine.Device("video ad requested");
            Engine.After(0, () => {
                if (fail == null)
                    FyberCallback.Raise(new Ad(), false);
                else
                    FyberCallback.Fail(fail.Value);
            });
        }

        // For tests: the next request fails, with AdNotAvailable or else RequestFail.
        public static void FailNextRequest(bool notAvailable) { failNext = notAvailable; }
    }
}
