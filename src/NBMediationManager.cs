/*
 * Wraps a mediation ad SDK for rewarded videos and interstitials, and reports each ad's outcome to
 * game logic as QFramework logic messages. Awake publishes the static Instance and, on Android,
 * reads the app version from the Java activity. Start initializes the Agent and registers nested
 * listener objects, which reach back into the manager through Instance. ShowRewardedVideo and
 * ShowInterstitial either hand off to the SDK or, when ads are off, running in the editor or not
 * ready, run the callback and send the same closed message at once, so callers wait on one message
 * either way. The isShowVideo flag makes OnApplicationPause ignore pause and resume events caused
 * by ads instead of opening the splash activity.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.Events;
using NBMediation;
using QFramework;

public class NBMediationManager : MonoBehaviour,IMsgSender
{
    /// <summary>
    /// Assigned in Awake, so the last awakened manager wins; every listener callback reads it, so
    /// it must be set before the SDK can call back.
    /// </summary>
    public static NBMediationManager Instance;

    /// <summary>
    /// When true, both show methods skip the SDK and report the ad as closed immediately.
    /// </summary>
    public bool noAD;
    
    string appID = "YOUR_APP_ID";
    
    /// <summary>
    /// Cleared by the next resume in OnApplicationPause, which then skips the splash activity once.
    /// </summary>
    public bool isWeiXinActivityOpen; //微信分享
    /// <summary>
    /// Stored only when a rewarded ad is really shown, and run by the rewarded listener after the
    /// reward event.
    /// </summary>
    public UnityAction videoCallback;
    /// <summary>
    /// Sent as the string payload of RewardedVideoClosed after a reward, then reset to None.
    /// </summary>
    public ShowRewardedVideoType showRewardedVideoType;
    /// <summary>
    /// Set when showing an ad and by most ad callbacks; OnApplicationPause clears it and returns,
    /// so each set swallows exactly one pause or resume event.
    /// </summary>
    public bool isShowVideo;
    
    void Awake()
    {
        Instance = this;
        // AndroidJavaClass works only on Android; on other platforms appVersion keeps whatever
        // DataManager already holds.
        if (Application.platform == RuntimePlatform.Android)
        {
            DataManager.Instance.appVersion = GetAppVerison();
        }
        Debug.LogError("DataManager.Instance.appVersion:" +DataManager.Instance.appVersion);
        
        // Keeps the manager alive across scene loads so SDK callbacks still find Instance.
        DontDestroyOnLoad(this);
    }
    
    // Start is called before the first frame update
    void Start()
    {
        // The SDK is initialized before the listeners are registered and before any show call can
        // reach it.
        NBMediation.Agent.init(appID,new AdTimingInitListener());
        
        string oaid = NBMediation.Agent.getOAID();
        Debug.Log("OAID: " + oaid);

        NBMediation.Agent.setRewardedVideoListener(new RewardedVideoListener()); 
        NBMediation.Agent.setInterstitialListener(new InterstitialAdListener());  

        // Records the start-page event once each time this component starts.
        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict.Add("enter_start_page", 1);
        BIManager.Instance.Track(BIEventName.enter_start_page.ToString(), dict);
        
    }

    class AdTimingInitListener: NBInitListener
    {
        public void onError(string message)
        {
            Debug.LogError("UnityApp"+message);
        }

        public void onSuccess()
        {
            Debug.Log("UnityApp Init onSuccess");
        }
    }
    
    /// <summary>
    /// Of these callbacks, only the reward event runs the caller's callback and sends
    /// RewardedVideoClosed.
    /// </summary>
    class RewardedVideoListener: NBRewardedVideoListener,IMsgSender
    {
        public void OnRewardedVideoAvailabilityChanged(bool available)
        {
            Debug.Log("UnityApp RewardedVideo OnRewardedVideoAvailabilityChanged" + available);
        }

        public void OnRewardedVideoAdStarted(string scene)
        {
            Instance.isShowVideo = true;
            Debug.Log("UnityApp RewardedVideo OnRewardedVideoAdStarted:"+scene);
        }

        public void OnRewardedVideoAdShowed(string scene)
        {
            Instance.isShowVideo = true;
            Debug.Log("UnityApp RewardedVideo OnRewardedVideoAdShowed:"+scene);
            Dictionary<string, object> dict = new Dictionary<string, object>();
            dict.Add("show_ad", 1);
            BIManager.Instance.Track(BIEventName.show_ad.ToString(), dict);
        }

        public void OnRewardedVideoAdShowFailed(string scene, string adTimingError)
        {
            Debug.LogError("UnityApp RewardedVideo OnRewardedVideoAdShowFailed:"+scene);
        }

        public void OnRewardedVideoAdClicked(string scene)
        {
            Debug.Log("UnityApp RewardedVideo OnRewardedVideoAdClicked:"+scene);
        }

        public void OnRewardedVideoAdClosed(string scene)
        {
            Instance.isShowVideo = true;
            Debug.Log("UnityApp RewardedVideo OnRewardedVideoAdClosed:"+scene);
            
        }

        public void OnRewardedVideoAdEnded(string scene)
        {
            Instance.isShowVideo = true;
            Debug.Log("UnityApp RewardedVideo OnRewardedVideoAdEnded:"+scene);
        }

        public void  OnRewardedVideoAdRewarded(string scene)
        {
            Debug.Log("UnityApp RewardedVideo OnRewardedVideoAdRewarded:"+scene);
            Instance.isShowVideo = true;
            // The callback and closed message run 0.2 seconds after the reward event rather than
            // inside the SDK callback; the handle is cancelled when the delegate fires.
            vp_Timer.Handle Timer = new vp_Timer.Handle();
            vp_Timer.In(0.2f, delegate ()
            {
                Timer.Cancel();
                SendRewardedVideClosedMsg();
            }, Timer);
        }

        /// <summary>
        /// Order matters: the callback runs first, then the message carries the stored type, then
        /// the type resets. Example: ShowRewardedVideo(T, cb) leads, after the reward, to cb(),
        /// then RewardedVideoClosed with "T", then the type returns to None.
        /// </summary>
        void SendRewardedVideClosedMsg()
        {
            if (Instance.videoCallback != null)
            {
                Instance.videoCallback();
            }
            Debug.Log("SendRewardedVideClosedMsg");
            this.SendLogicMsg(QMsgType.RewardedVideoClosed,Instance.showRewardedVideoType.ToString());
            Instance.showRewardedVideoType = ShowRewardedVideoType.None;
        }
    }
    
    
    class InterstitialAdListener: NBInterstitialAdListener,IMsgSender
    {
        public void OnInterstitialAdAvailabilityChanged(bool available)
        {
            Debug.Log("UnityApp Interstitial OnInterstitialAdAvailabilityChanged" + available);
        }

        public void OnInterstitialAdShowed(string scene)
        {
            Instance.isShowVideo = true;
            Debug.Log("UnityApp Interstitial OnInterstitialAdShowed:"+scene);
            Dictionary<string, object> dict = new Dictionary<string, object>();
            dict.Add("show_interstitial_ad", 1);
            BIManager.Instance.Track(BIEventName.show_interstitial_ad.ToString(), dict);
        }

        public void OnInterstitialAdShowFailed(string scene, string error)
        {
            Debug.LogError("UnityApp Interstitial OnInterstitialAdShowFailed:"+scene);
            // A failed interstitial reports closure at once, so logic waiting on
            // InterstitialAdClosed still continues.
            this.SendLogicMsg(QMsgType.InterstitialAdClosed);
        }

        public void OnInterstitialAdClicked(string scene)
        {
            Debug.Log("UnityApp Interstitial OnInterstitialAdClicked:"+scene);
        }

        public void OnInterstitialAdClosed(string scene)
        {
            Instance.isShowVideo = true;
            Debug.Log("UnityApp Interstitial OnInterstitialAdClosed:"+scene);
            // As with rewards, the closed message is sent 0.2 seconds after the close event.
            vp_Timer.Handle Timer = new vp_Timer.Handle();
            vp_Timer.In(0.2f, delegate ()
            {
                Timer.Cancel();
                SendInterstitialAdClosedMsg();
            }, Timer);
        }
        void SendInterstitialAdClosedMsg()
        {
            Debug.Log("SendInterstitialAdClosedMsg");
            this.SendLogicMsg(QMsgType.InterstitialAdClosed);
        }
    }
    
    
	void OnButtonRewardedVideoClick()
    {
    }
    
    void OnButtonInterstitialClick()
    {
    }
    
    
    /// <summary>
    /// Every bypass branch runs the callback and sends RewardedVideoClosed with the passed type,
    /// not the stored field; only the ready branch stores the type and callback for the listener to
    /// use later.
    /// </summary>
    public void ShowRewardedVideo(ShowRewardedVideoType type = ShowRewardedVideoType.None,UnityAction callback = null)
    {
        if (noAD)
        {
            if (callback != null)
            {
                callback();
            }
            this.SendLogicMsg(QMsgType.RewardedVideoClosed,type.ToString());
            return;
        }
        // The SDK is not called in the Unity editor; a rewarded view is simulated as completed.
        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
        {
            if (callback != null)
            {
                callback();
            }
            this.SendLogicMsg(QMsgType.RewardedVideoClosed,type.ToString());
            return;
        }
        if (Agent.isRewardedVideoReady())
        {
            showRewardedVideoType = type;
            
            videoCallback = callback;
            Agent.showRewardedVideo();
            Instance.isShowVideo = true;
            // Counted when the ad is shown, before any reward arrives.
            PlayerInfo.Instance.updateVideoNum();
        }
        else
        {
            if (callback != null)
            {
                callback();
            }
            this.SendLogicMsg(QMsgType.RewardedVideoClosed,type.ToString());
        }
    }
    
    /// <summary>
    /// Same branches as ShowRewardedVideo but with no callback; each bypass sends
    /// InterstitialAdClosed right away.
    /// </summary>
    public void ShowInterstitial()
    {
        if (noAD)
        {
            this.SendLogicMsg(QMsgType.InterstitialAdClosed);
            return;
        }
        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
        {
            this.SendLogicMsg(QMsgType.InterstitialAdClosed);
            return;
        }
        if (Agent.isInterstitialReady())
        {

            Instance.isShowVideo = true;
            Agent.showInterstitial(); 
        }
        else
        {
            this.SendLogicMsg(QMsgType.InterstitialAdClosed);
        }
    }
    

    /// <summary>
    /// Calls the named method on the current Unity Android activity, passing parms as its
    /// arguments; the Java handles are disposed by the using blocks.
    /// </summary>
    void UnityToAndroid(string funcName, params string[] parms) //安卓调用--通用方法
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call(funcName, parms);
            }
        }
    }
    
    
    /// <summary>
    /// Returns the string from the activity's GetAppVersionName method, and is called only on
    /// Android.
    /// </summary>
    String GetAppVerison()
    {
        string verison = "";
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                verison = jo.Call<string>("GetAppVersionName");
            }
        }
        return verison;
    }
    
    /// <summary>
    /// Example: ShowInterstitial sets isShowVideo, the ad's pause clears it, OnInterstitialAdClosed
    /// sets it again, and the resume clears it, so neither event opens the splash activity.
    /// </summary>
    private void OnApplicationPause(bool pause)
    {
        if (isShowVideo)
        {
            isShowVideo = false;
            return;
        }
        if (pause)
        {
            ///Pause
        }
        else
        {
            //Resume
            if (isWeiXinActivityOpen)
            {
                isWeiXinActivityOpen = false;
                return;
            }
             // An ordinary resume with neither flag set asks the activity to open its splash ad
             // activity.
             UnityToAndroid("ShowSplashAdActivity");
        }
    }
    
    /// <summary>
    /// Public method taking a single string, which it logs with a prefix.
    /// </summary>
    public void DebugJavaStr(string str)
    {
        Debug.Log("DebugJavaStr:"+str);
    }

    void OnDestroy () {
    }
}
