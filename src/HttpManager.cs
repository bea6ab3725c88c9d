/*
 * Sends all of the game's server calls and applies the replies. Each public method named Request…
 * builds a body, looks up its URL by key in HttpURLManager and passes both to HttpDriver, along
 * with a success and a failure handler from this class. Login is a chain of these calls.
 * StartLogin looks up the user by device ID and registers one when the server answers error_code
 * -1. It then gets a token, authorises it and loads game info, whose handler sends the follow-up
 * requests and starts a repeating ping. Success handlers parse the reply with LitJson, write the
 * results into the PlayerInfo and DataManager singletons and announce changes through
 * QMsgDispatcher; most failure handlers only log, so a failed step ends its chain.
 */
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using LitJson;
using QFramework;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Implements IMsgSender so the manager can pass itself as the sender in every
/// QMsgDispatcher.SendLogicMsg call below.
/// </summary>
public class HttpManager : MonoBehaviour,IMsgSender
{
    /// <summary>
    /// Set in Awake, and the last instance to wake holds it. Other scripts reach the request
    /// methods through this reference.
    /// </summary>
    public static HttpManager Instance;
    private void Awake()
    {
        // DontDestroyOnLoad keeps this object alive across scene loads, together with its pending
        // HttpDriver callbacks and the ping timer started after login.
        Instance = this;
        DontDestroyOnLoad(this);
    }
    /// <summary>
    /// Start runs after Awake. So when login begins, divceID has already been filled in on Android.
    /// </summary>
    private void Start()
    {
       
        // Only the Android player sets divceID here. On other platforms it keeps whatever
        // PlayerInfo already holds, and every login request sends that value as is.
        if(Application.platform == RuntimePlatform.Android)
        {
            PlayerInfo.Instance.divceID = GetDivceID();
        }
    }
    /// <summary>
    /// Entry point of the login chain. divceID must be set first, because the lookup, the
    /// registration and the token request all send it as the account name.
    /// </summary>
    public void StartLogin()
    {
        RequestUserFind();
    }
    /// <summary>
    /// Builds the device ID from the Java side plus an optional stored number. Start calls it only
    /// on Android.
    /// </summary>
    string GetDivceID()
    {
        string andorid_id = "";
        // Gets the running activity through the UnityPlayer class and calls its Java method
        // GetAndroidID. The using blocks dispose both Java references once the string is read.
        using (AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject currentActivity = up.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                andorid_id = currentActivity.Call<string>("GetAndroidID");
            }
        }
        // A stored number above zero is appended as text: ID "abc" with stored 7 gives "abc7".
        // Zero or below leaves the ID exactly as Java returned it.
        int random = PlayerInfo.Instance.LoadSecretDeviceID();
        if (random > 0)
        {
            andorid_id += random;
        }
        Debug.Log("deviceID"+ andorid_id);
        return andorid_id;
    }
    public void RequestUserFind()
    {
        // The login steps send a string dictionary through HttpDriver.Request. Most calls after
        // login use JsonDataRequest with a JsonData body instead.
        Dictionary<string, string> dic = new Dictionary<string, string>();

        // The server looks the account up by the device ID. clientVersion comes from
        // DataManager.appVersion.
        dic["userName"] = PlayerInfo.Instance.divceID;
        dic["clientVersion"] = DataManager.Instance.appVersion;
        string url = HttpURLManager.Instance.GetHttpURL("user_find");
     
        Debug.Log("url:" + url);
        HttpDriver.Instance.Request(HttpRequestType.Post, url, RequestUserFindSuccess, RequestUserFindFailed, dic);
    }

    private void RequestUserFindSuccess(string jsonStr)
    {
        // LitJson throws on text that is not JSON, which would stop the chain here with no failure
        // handler involved.
        JsonData jd = JsonMapper.ToObject(jsonStr);
        Debug.Log("RequestUserFindSuccess:" + jsonStr);
        // Only error_code "-1" is taken as "user not found" and leads to registration. Any other
        // reply, even one with a different error_code, is treated as a found user.
        if (jd.Contains("error_code") && jd["error_code"].ToString() == "-1")
        {
            RequestUserRegister();
        }else
        {
            // Each profile field is copied only if the reply has it, so a missing field keeps the
            // PlayerInfo value from before.
            if (jd.Contains("fullName"))
                PlayerInfo.Instance.fullName = jd["fullName"].ToString();
            if (jd.Contains("uid"))
                PlayerInfo.Instance.user_uid = jd["uid"].ToString();
            if (jd.Contains("uuid"))
                PlayerInfo.Instance.user_uuid = jd["uuid"].ToString();
            if (jd.Contains("phone"))
                PlayerInfo.Instance.userPhone = jd["phone"].ToString();
            if (jd.Contains("openId"))
                PlayerInfo.Instance.wxopenId = jd["openId"].ToString();
            if (jd.Contains("imgUrl"))
                PlayerInfo.Instance.wxImgUrl = jd["imgUrl"].ToString();
            // Both the found-user path and the registration path continue with RequestGetToken, so
            // both reach the same later steps.
            RequestGetToken();
        }
       
        
    }

    /// <summary>
    /// Logs only: there is no retry and no user-facing message, so login stops at this step.
    /// </summary>
    private void RequestUserFindFailed(int code, string error, string url ,Dictionary<string, string> data)
    {
        Debug.Log("RequestUserFindFailed");
    }

    /// <summary>
    /// Called by RequestUserFindSuccess when the lookup says the device ID is unknown.
    /// </summary>
    public void RequestUserRegister()
    {
        // Takes the last eight digits of the current UTC tick count. For example, ticks
        // 638000000012345678 give "12345678".
        string str = DateTime.UtcNow.Ticks.ToString();
        str = str.Substring(str.Length - 8, 8);
        Dictionary<string, string> dic = new Dictionary<string, string>();

        dic["userName"] = PlayerInfo.Instance.divceID;
        // The device ID is both user name and password. RequestGetToken sends the same pair, so
        // the two requests must keep using the same value.
        dic["password"] = PlayerInfo.Instance.divceID;
        // The display name is a fixed prefix followed by the eight-digit suffix computed above.
        dic["fullName"] = "游客" + str;
        string url = HttpURLManager.Instance.GetHttpURL("user_register");
        Debug.Log("url:" + url);
        
        HttpDriver.Instance.Request(HttpRequestType.Post, url, RequestUserRegisterSuccess, RequestUserRegisterFailed, dic);
    }

    private void RequestUserRegisterSuccess(string jsonStr)
    {
        JsonData jd = JsonMapper.ToObject(jsonStr);
        Debug.Log("RequestUserRegisterSuccess:" + jsonStr);
        // Only name, uid and uuid are read from the registration reply. Phone and WeChat fields
        // are not in this path.
        if (jd.Contains("fullName"))  
            PlayerInfo.Instance.fullName = jd["fullName"].ToString();
        if (jd.Contains("uid"))
            PlayerInfo.Instance.user_uid = jd["uid"].ToString();
        if (jd.Contains("uuid"))
            PlayerInfo.Instance.user_uuid = jd["uuid"].ToString();
        // isRegister true makes RequestGameInfoSuccess skip RequestGamePropList for this session.
        PlayerInfo.Instance.isRegister = true;
        RequestGetToken();
    }

    private void RequestUserRegisterFailed(int code, string error, string url, Dictionary<string, string> data)
    {
        Debug.Log("RequestUserRegisterFailed");
    }

    /// <summary>
    /// Token step of the login chain, reached after either the lookup or the registration succeeds.
    /// </summary>
    public void RequestGetToken()
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        // The key here is lower-case "username", while the lookup and registration use "userName".
        // Each endpoint gets the spelling written here.
        dic["username"] = PlayerInfo.Instance.divceID;
        dic["password"] = PlayerInfo.Instance.divceID;
        dic["grant_type"] = "password";
        string url = HttpURLManager.Instance.GetHttpURL("user_token");
        Debug.Log("url:" + url);
        
        HttpDriver.Instance.Request(HttpRequestType.Post, url, RequestGetTokenSuccess, RequestGetTokenFailed, dic);
    }

    private void RequestGetTokenSuccess(string jsonStr)
    {
        JsonData jd = JsonMapper.ToObject(jsonStr);
        Debug.Log("RequestGetTokenSuccess");
        // Without access_token the chain stops after logging an account-error message, and tokenId
        // keeps its earlier value.
        if (jd.Contains("access_token"))
        {
            PlayerInfo.Instance.tokenId = jd["access_token"].ToString();
            // tokenId must be stored before RequestUserAuth, since that method reads it when
            // building its body.
            RequestUserAuth();
        }else
        {
            Debug.Log("账户异常！！！");
        }
    }

    private void RequestGetTokenFailed(int code, string error, string url, Dictionary<string, string> data)
    {
        Debug.Log("RequestGetTokenFailed");
    }

    public void RequestUserAuth()
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        // The token goes in the form body, not in a header. The game-info and ping requests send
        // it the same way.
        dic["access_token"] = PlayerInfo.Instance.tokenId;
        string url = HttpURLManager.Instance.GetHttpURL("user_auth");
        Debug.Log("url:" + url);
        
        HttpDriver.Instance.Request(HttpRequestType.Post, url, RequestUserAuthSuccess, RequestUserAuthFailed, dic);
    }

    private void RequestUserAuthSuccess(string jsonStr)
    {
        // The body of the auth reply is only logged. Any reply that reaches this handler moves on
        // to game info.
        Debug.Log("RequestUserAuthSuccess:" + jsonStr);
        RequestGameInfo();
    }

    private void RequestUserAuthFailed(int code, string error, string url, Dictionary<string, string> data)
    {
        Debug.Log("RequestUserAuthFailed");
    }

    /// <summary>
    /// Binding request: sends the session token together with the WeChat identifiers held by
    /// WeChatManager. The login chain does not call it.
    /// </summary>
    public void RequestUserInfo()
    {
        JsonData send_data = new JsonData();
        send_data["access_token"] = PlayerInfo.Instance.tokenId;
        // openId, unionId and the WeChat access token are read from WeChatManager when the request
        // is built, so they must be set before this call.
        send_data["openId"] = WeChatManager.Instance.wxopenId;
        send_data["unionId"] = WeChatManager.Instance.wxunionid;
        send_data["wx_access_token"] = WeChatManager.Instance.wx_access_token;
        string url = HttpURLManager.Instance.GetHttpURL("user_info");

        Debug.Log("url:" + url);
        
        HttpDriver.Instance.JsonDataRequest(HttpRequestType.Post, url, RequestUserInfoSuccess, RequestUserInfoFailed, send_data);
    }

    private void RequestUserInfoSuccess(string jsonStr)
    {
        Debug.Log("RequestUserInfoSuccess:" + jsonStr);
        JsonData jd = JsonMapper.ToObject(jsonStr);
        
        // Any error_code shows a tip. Code 208 gets its own message saying the WeChat account is
        // already bound to another account; -1 and every other code get the same binding-failed
        // tip. int.Parse throws if the code is not an integer.
        if (jd.Contains("error_code"))
        {
            int err_code = int.Parse(jd["error_code"].ToString());
            if(err_code == -1)
            {
                AlertManager.Instance.ShowTips("微信绑定失败！");
            }else if(err_code == 208)
            {
                AlertManager.Instance.ShowTips("已绑定过其他账号，请更换微信重新绑定！");
            }
            else
            {
                AlertManager.Instance.ShowTips("微信绑定失败！");
            }
        }
        else
        {
            // On success, the name, openId and image URL present in the reply are copied into
            // PlayerInfo.
            if (jd.Contains("fullName"))
                PlayerInfo.Instance.fullName = jd["fullName"].ToString();
            if (jd.Contains("openId"))
                PlayerInfo.Instance.wxopenId = jd["openId"].ToString();
            if (jd.Contains("imgUrl"))
                PlayerInfo.Instance.wxImgUrl = jd["imgUrl"].ToString();
            AlertManager.Instance.ShowTips("微信绑定成功！");
            // WeiXinBindSuccess is sent after PlayerInfo is updated, so listeners read the new
            // profile values.
            QMsgDispatcher.SendLogicMsg(this, QMsgType.WeiXinBindSuccess);
        }
    }

    private void RequestUserInfoFailed(int code, string error, string url, JsonData data)
    {
        Debug.Log("RequestUserInfoFailed");
    }

    /// <summary>
    /// Keep-alive call that carries only the current token. userPing repeats it.
    /// </summary>
    public void RequestUserPing()
    {
        JsonData send_data = new JsonData();
        send_data["access_token"] = PlayerInfo.Instance.tokenId;
        string url = HttpURLManager.Instance.GetHttpURL("user_ping");

        Debug.Log("url:" + url);
        
        HttpDriver.Instance.JsonDataRequest(HttpRequestType.Post, url, RequestUserPingSuccess, RequestUserPingFailed, send_data);
    }

    private void RequestUserPingSuccess(string jsonStr)
    {
        Debug.Log("RequestUserPingSuccess:" + jsonStr);
    }

    private void RequestUserPingFailed(int code, string error, string url, JsonData data)
    {
        Debug.Log("RequestUserPingFailed");
    }

    /// <summary>
    /// Last step of the login chain. It needs the token stored by RequestGetTokenSuccess.
    /// </summary>
    public void RequestGameInfo()
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic["access_token"] = PlayerInfo.Instance.tokenId;
        string url = HttpURLManager.Instance.GetHttpURL("game_info");
        Debug.Log("url:" + url);
        
        HttpDriver.Instance.Request(HttpRequestType.Post, url, RequestGameInfoSuccess, RequestGameInfoFailed, dic);
    }

    private void RequestGameInfoSuccess(string jsonStr)
    {
        Debug.Log("RequestGameInfoSuccess:" + jsonStr);
        JsonData jd = JsonMapper.ToObject(jsonStr);
        // The whole data node is kept in PlayerInfo.userInfo. income is optional, but reward is
        // required: reading a missing key or parsing a non-integer throws and skips everything
        // after it, including the follow-up requests.
        PlayerInfo.Instance.userInfo = jd["data"];
        if (jd["data"].Contains("income"))
            PlayerInfo.Instance.gold = float.Parse(jd["data"]["income"].ToString());
        PlayerInfo.Instance.vitality = int.Parse(jd["data"]["reward"].ToString());
        // The current time, converted by ConvertDateTimeToInt, is stored as the last vitality add
        // time, which starts that timer from the moment game info arrives.
        int timeint = StaticFunction.Instance.ConvertDateTimeToInt(DateTime.Now);
        PlayerInfo.Instance.lastAddVitlityTime = timeint;
        // RefreshVitality and RefreshMoney go out after both values are written, so listeners see
        // the new numbers.
        QMsgDispatcher.SendLogicMsg(this, QMsgType.RefreshVitality);
        QMsgDispatcher.SendLogicMsg(this, QMsgType.RefreshMoney);

        // The follow-up requests are sent one after another without waiting for replies, so their
        // handlers may run in any order.
        RequestGameConfig();
        // The prop list is requested only when isRegister is false, that is, when this session did
        // not just register the account.
        if (!PlayerInfo.Instance.isRegister)
            RequestGamePropList();
        RequestProfitTaskDetail();
        // Page 1 with page size 1. RequestBattleListSuccess fills stageServerInfoDic from whatever
        // entries come back.
        RequestBattleList(1,1);
        RequestSingleBattleList();
        // Starts the keep-alive loop. The first ping is sent immediately.
        userPing();
        
    }

    /// <summary>
    /// Sends a ping now and schedules itself again after 300 seconds, so pings repeat every five
    /// minutes while this object lives. Each call starts its own loop, so calling it a second time
    /// runs two loops side by side.
    /// </summary>
    void userPing()
    {
        vp_Timer.Handle Timer = new vp_Timer.Handle();
        // vp_Timer.In runs the delegate once after 300 seconds. Inside it, the handle is cancelled
        // before the recursive call creates a new one.
        vp_Timer.In(300f, delegate
        {
            Timer.Cancel();
            userPing();
        }, Timer);

        RequestUserPing();
    }

    private void RequestGameInfoFailed(int code, string error, string url, Dictionary<string, string> data)
    {
        Debug.Log("RequestGameInfoFailed");
    }

    /// <summary>
    /// Sends the vitality amount with a time-based seed. The server's reply decides the resulting
    /// value.
    /// </summary>
    public void RequestAddVitality(int vitality)
    {
        JsonData send_data = new JsonData();

        send_data["reward"] = vitality;
        // seed carries the current time from ConvertDateTimeToInt, as in the other requests that
        // change rewards, props or tasks.
        send_data["seed"] = StaticFunction.Instance.ConvertDateTimeToInt(DateTime.Now);
        string url = HttpURLManager.Instance.GetHttpURL("update_vitality");

        Debug.Log("url:" + url);

        
        HttpDriver.Instance.JsonDataRequest(HttpRequestType.Post, url, RequestAddVitalitySuccess, RequestAddVitalityFailed, send_data);
    }

    private void RequestAddVitalitySuccess(string jsonStr)
    {
        Debug.Log("RequestAddVitalitySuccess:" + jsonStr);
        JsonData jd = JsonMapper.ToObject(jsonStr);
        // The server's reward value replaces local vitality rather than adding to it. A reply
        // without data.reward throws before any message goes out.
        PlayerInfo.Instance.vitality = int.Parse(jd["data"]["reward"].ToString());
        QMsgDispatcher.SendLogicMsg(this, QMsgType.RefreshVitality);
        // RefreshVitality updates the display, and RequestAddVitalitySuccess tells any waiting
        // caller that the call finished.
        QMsgDispatcher.SendLogicMsg(this, QMsgType.RequestAddVitalitySuccess);
    }

    private void RequestAddVitalityFailed(int code, string error, string url, JsonData data)
    {
        Debug.Log("RequestAddVitalityFailed");
    }

    /// <summary>
    /// Loads the game configuration. It is sent during game info loading.
    /// </summary>
    public void RequestGameConfig()
    {
        JsonData send_data = new JsonData();
        // SetJsonType(Object) makes an empty JsonData an empty JSON object. Every request below
        // without fields uses the same pattern.
        send_data.SetJsonType(JsonType.Object);
        string url = HttpURLManager.Instance.GetHttpURL("game_config");

        Debug.Log("url:" + url);
      
        HttpDriver.Instance.JsonDataRequest(HttpRequestType.Post, url, RequestGameConfigSuccess, RequestGameConfigFailed, send_data);
    }

    private void RequestGameConfigSuccess(string jsonStr)
    {
        // The outer reply is parsed and its data field is read as text and parsed again, so the
        // server must send the config as JSON text inside data. interval must be present and an
        // integer, or int.Parse throws after gameCfg is already stored.
        JsonData jd = JsonMapper.ToObject(JsonMapper.ToObject(jsonStr)["data"].ToString());
        PlayerInfo.Instance.gameCfg = jd;
        PlayerInfo.Instance.addVitalityInterval = int.Parse(jd["interval"].ToString());
        Debug.LogError("addVitalityInterval:"+ PlayerInfo.Instance.addVitalityInterval);
        Debug.Log("RequestGameConfigSuccess:" + jsonStr);
    }

    private void RequestGameConfigFailed(int code, string error, string url, JsonData data)
    {
        Debug.Log("RequestGameConfigFailed");
    }
    /// <summary>
    /// type 0 or below asks for the plain list. A positive type is added as a path segment: type 2
    /// gives the ad_list URL followed by "/2".
    /// </summary>
    public void RequestADList(int type = 0)
    {
        JsonData send_data = new JsonData();
        send_data.SetJsonType(JsonType.Object);
        string url = HttpURLManager.Instance.GetHttpURL("ad_list");
        if (type > 0)
        {
            url += "/" + type;
        }
        Debug.Log("url:" + url);
       
        HttpDriver.Instance.JsonDataRequest(HttpRequestType.Post, url, RequestADListSuccess, RequestADListFailed, send_data);
    }

    private void RequestADListSuccess(string jsonStr)
    {
        Debug.Log("RequestADListSuccess:" + jsonStr);
    }

    private void RequestADListFailed(int code, string error, string url, JsonData data)
    {
        Debug.Log("RequestADListFailed");
    }
    public void RequestADFinish()
    {
        JsonData send_data = new JsonData();
        send_data.SetJsonType(JsonType.Object);
        string url = HttpURLManager.Instance.GetHttpURL("ad_finish");
        
        Debug.Log("url:" + url);
       
        HttpDriver.Instance.JsonDataRequest(HttpRequestType.Post, url, RequestADFinishSuccess, RequestADFinishFailed, send_data);
    }

    private void RequestADFinishSuccess(string jsonStr)
    {
        Debug.Log("RequestADFinishSuccess:" + jsonStr);
    }

    private void RequestADFinishFailed(int code, string error, string url, JsonData data)
    {
        Debug.Log("RequestADFinishFailed");
    }

    public void RequestADH5()
    {
        JsonData send_data = new JsonData();
        send_data.SetJsonType(JsonType.Object);
        string url = HttpURLManager.Instance.GetHttpURL("ad_h5");
       
        Debug.Log("url:" + url);
       
        HttpDriver.Instance.JsonDataRequest(HttpRequestType.Post, url, RequestADH5Success, RequestADH5Failed, send_data);
    }

    private void RequestADH5Success(string jsonStr)
    {
        Debug.Log("RequestADH5Success:" + jsonStr);
    }

    private void RequestADH5Failed(int code, string error, string url, JsonData data)
    {
        Debug.Log("RequestADH5Failed");
    }

    /// <summary>
    /// The optional callback is handed to JsonDataRequest by name. When and with what it is called
    /// is decided inside HttpDriver.
    /// </summary>
    public void RequestWithDrawRecord(UnityAction<string> callback = null)
    {
        JsonData send_data = new JsonData();
        send_data.SetJsonType(JsonType.Object);
        string url = HttpURLManager.Instance.GetHttpURL("withdraw_list");
       
        Debug.Log("url:" + url);
     
        HttpDriver.Instance.JsonDataRequest(HttpRequestType.Post, url, RequestWithDrawRecordSuccess, RequestWithDrawRecordFailed, send_data, callback:callback);
    }

    private void RequestWithDrawRecordSuccess(string jsonStr)
    {
        Debug.Log("RequestWithDrawRecordSuccess:" + jsonStr);
    }

    private void RequestWithDrawRecordFailed(int code, string error, string url, JsonData data)
    {
        Debug.Log("RequestWithDrawRecordFailed");
    }

    /// <summary>
    /// Body has the chosen option, the amount and a time seed. The reply is only forwarded, in
    /// RequestCreateWithDrawApplySuccess.
    /// </summary>
    public void RequestCreateWithDrawApply(int chooseNum,float num)
    {
        JsonData send_data = new JsonData();
        send_data["choose"] = chooseNum;
        send_data["num"] = num;
        send_data["seed"] = StaticFunction.Instance.ConvertDateTimeToInt(DateTime.Now);
        string url = HttpURLManager.Instance.GetHttpURL("withdraw_create");

        Debug.Log("url:" + url);
    
        HttpDriver.Instance.JsonDataRequest(HttpRequestType.Post, url, RequestCreateWithDrawApplySuccess, RequestCreateWithDrawApplyFailed, send_data);
    }

    private void RequestCreateWithDrawApplySuccess(string jsonStr)
    {
        Debug.Log("RequestCreateWithDrawApplySuccess:" + jsonStr);
        JsonData jd = JsonMapper.ToObject(jsonStr);
        // The parsed reply goes out unchanged with withdraw_create. Listeners read its fields
        // themselves.
        QMsgDispatcher.SendLogicMsg(this, QMsgType.withdraw_create, jd);
    }

    private void RequestCreateWithDrawApplyFailed(int code, string error, string url, JsonData data)
    {
        Debug.Log("RequestCreateWithDrawApplyFailed");
    }

    /// <summary>
    /// Same body as RequestCreateWithDrawApply but sent to the findWithdraw key. The reply is
    /// broadcast as findWithdraw.
    /// </summary>
    public void RequestFindWithdraw(int chooseNum, float num)
    {
        JsonData send_data = new JsonData();
        send_data["choose"] = chooseNum;
        send_data["num"] = num;
        send_data["seed"] = StaticFunction.Instance.ConvertDateTimeToInt(DateTime.Now);
        string url = HttpURLManager.Instance.GetHttpURL("findWithdraw");

        Debug.Log("url:" + url);

        HttpDriver.Instance.JsonDataRequest(HttpRequestType.Post, url, RequestFindWithdrawSuccess, RequestFindWithdrawFailed, send_data);
    }

    private void RequestFindWithdrawSuccess(string jsonStr)
    {
        Debug.Log("RequestFindWithdrawSuccess:" + jsonStr);
        JsonData jd = JsonMapper.ToObject(jsonStr);
        QMsgDispatcher.SendLogicMsg(this, QMsgType.findWithdraw, jd);
    }

    private void RequestFindWithdrawFailed(int code, string error, string url, JsonData data)
    {
        Debug.Log("RequestFindWithdrawFailed");
    }

    /// <summary>
    /// Asks for the daily withdrawal list with an empty body. The parsed reply is forwarded as
    /// withdraw_withdrawDayList.
    /// </summary>
    public void RequestDrawApplyDailyTips()
    {
        JsonData send_data = new JsonData();
        send_data.SetJsonType(JsonType.Object);
        string url = HttpURLManager.Instance.GetHttpURL("withdraw_withdrawDayList");
      
        Debug.Log("url:" + url);

        HttpDriver.Instance.JsonDataRequest(HttpRequestType.Post, url, RequestDrawApplyDailyTipsSuccess, RequestDrawApplyDailyTipsFailed, send_data);
    }

    private void RequestDrawApplyDailyTipsSuccess(string jsonStr)
    {
        Debug.Log("RequestDrawApplyDailyTipsSuccess:" + jsonStr);
        JsonData jd = JsonMapper.ToObject(jsonStr);
        QMsgDispatcher.SendLogicMsg(this, QMsgType.withdraw_withdrawDayList, jd);
    }

    private void RequestDrawApplyDailyTipsFailed(int code, string error, string url, JsonData data)
    {
        Debug.Log("RequestDrawApplyDailyTipsFailed");
    }
    /// <summary>
    /// Fetches lottery prize information. The reply goes to listeners as prizeInfo.
    /// </summary>
    public void RequestLotteryRewardInfo()
    {
        JsonData send_data = new JsonData();
        send_data.SetJsonType(JsonType.Object);
        string url = HttpURLManager.Instance.GetHttpURL("prizeInfo_info");

        Debug.Log("url:" + url);
       
        HttpDriver.Instance.JsonDataRequest(HttpRequestType.Post, url, RequestLotteryRewardInfoSuccess, RequestLotteryRewardInfoFailed, send_data);
    }

    private void RequestLotteryRewardInfoSuccess(string jsonStr)
    {
        Debug.Log("RequestLotteryRewardInfoSuccess:" + jsonStr);
        JsonData jd = JsonMapper.ToObject(jsonStr);
        QMsgDispatcher.SendLogicMsg(this, QMsgType.prizeInfo, jd);
    }

    private void RequestLotteryRewardInfoFailed(int code, string error, string url, JsonData data)
    {
        Debug.Log("RequestLotteryRewardInfoFailed");
    }

    public void RequestLotteryResult()
    {
        JsonData send_data = new JsonData();
        send_data.SetJsonType(JsonType.Object);
        int timeint = StaticFunction.Instance.ConvertDateTimeToInt(DateTime.Now);
        // The time value is added straight after the URL text with no separator: a time value of
        // 12345 gives the prizewinning URL followed by "12345".
        string url = HttpURLManager.Instance.GetHttpURL("prizeInfo_prizewinning") + timeint;
        
        Debug.Log("url:" + url);
      
        HttpDriver.Instance.JsonDataRequest(HttpRequestType.Post, url, RequestLotteryResultSuccess, RequestLotteryResultFailed, send_data);
    }

    private void RequestLotteryResultSuccess(string jsonStr)
    {
        Debug.Log("RequestLotteryResultSuccess:" + jsonStr);
        JsonData jd = JsonMapper.ToObject(jsonStr);
        QMsgDispatcher.SendLogicMsg(this, QMsgType.prizewinning, jd);
    }

    private void RequestLotteryResultFailed(int code, string error, string url, JsonData data)
    {
        Debug.Log("RequestLotteryResultFailed");
    }

    /// <summary>
    /// Fetches the lottery record. The parsed reply goes out as prizeInfo_list.
    /// </summary>
    public void RequestLotteryRecord()
    {
        JsonData send_data = new JsonData();
        send_data.SetJsonType(JsonType.Object);
        string url = HttpURLManager.Instance.GetHttpURL("prizeInfo_list");
        
        Debug.Log("url:" + url);
      
        HttpDriver.Instance.JsonDataRequest(HttpRequestType.Post, url, RequestLotteryRecordSuccess, RequestLotteryRecordFailed, send_data);
    }

    private void RequestLotteryRecordSuccess(string jsonStr)
    {
        Debug.Log("RequestLotteryRecordSuccess:" + jsonStr);
        JsonData jd = JsonMapper.ToObject(jsonStr);
        QMsgDispatcher.SendLogicMsg(this, QMsgType.prizeInfo_list, jd);
    }

    private void RequestLotteryRecordFailed(int code, string error, string url, JsonData data)
    {
        Debug.Log("RequestLotteryRecordFailed");
    }

    public void RequestLotteryGain(int lotteryID)
    {
        JsonData send_data = new JsonData();
        send_data.SetJsonType(JsonType.Object);
        // lotteryID is added directly after the prizeInfo_gain URL, so that URL text has to end
        // where the ID should start.
        string url = HttpURLManager.Instance.GetHttpURL("prizeInfo_gain") + lotteryID;
       
        Debug.Log("url:" + url);
      
        HttpDriver.Instance.JsonDataRequest(HttpRequestType.Post, url, RequestLotteryGainSuccess, RequestLotteryGainFailed, send_data);
    }

    private void RequestLotteryGainSuccess(string jsonStr)
    {
        Debug.Log("RequestLotteryGainSuccess:" + jsonStr);
        JsonData jd = JsonMapper.ToObject(jsonStr);
        QMsgDispatcher.SendLogicMsg(this, QMsgType.prizeInfo_gain, jd);
    }

    private void RequestLotteryGainFailed(int code, string error, string url, JsonData data)
    {
        Debug.Log("RequestLotteryGainFailed");
    }
    
    /// <summary>
    /// The reply is only logged: nothing is stored or broadcast from this list.
    /// </summary>
    public void RequestProfitTaskList()
    {
        JsonData send_data = new JsonData();
        send_data.SetJsonType(JsonType.Object);
        string url = HttpURLManager.Instance.GetHttpURL("profitTaskinfo_list");
        
        Debug.Log("url:" + url);
    
        HttpDriver.Instance.JsonDataRequest(HttpRequestType.Post, url, RequestProfitTaskListSuccess, RequestProfitTaskListFailed, send_data);
    }

    private void RequestProfitTaskListSuccess(string jsonStr)
    {
        Debug.Log("RequestProfitTaskListSuccess:" + jsonStr);
      
    }

    private void RequestProfitTaskListFailed(int code, string error, string url, JsonData data)
    {
        Debug.Log("RequestProfitTaskListFailed");
    }

    /// <summary>
    /// Fetches the current profit task. It is sent during game info loading and fills
    /// DataManager.currentRedEnvelopeInfo.
    /// </summary>
    public void RequestProfitTaskDetail(UnityAction<string> callback = null)
    {
        JsonData send_data = new JsonData();
        send_data.SetJsonType(JsonType.Object);
        string url = HttpURLManager.Instance.GetHttpURL("profitTaskinfo_detail");
      
        Debug.Log("url:" + url);
     
        HttpDriver.Instance.JsonDataRequest(HttpRequestType.Post, url, RequestProfitTaskDetailSuccess, RequestProfitTaskDetailFailed, send_data ,callback:callback);
    }

    private void RequestProfitTaskDetailSuccess(string jsonStr)
    {
        Debug.Log("RequestProfitTaskDetailSuccess:" + jsonStr);
        // A new RedEnvelopeInfo replaces the previous one before parsing starts. If parsing throws
        // halfway, DataManager keeps a partly filled object.
        DataManager.Instance.currentRedEnvelopeInfo = new RedEnvelopeInfo();
        JsonData jd = JsonMapper.ToObject(jsonStr);
        DataManager.Instance.currentRedEnvelopeInfo.redEnvelopeInfoID = int.Parse(jd["data"]["id"].ToString());
        // rewards is read as text and parsed again as JSON. Each entry needs an integer id for the
        // explicit cast and a numeric value for float.Parse.
        JsonData rewardjd = JsonMapper.ToObject(jd["data"]["rewards"].ToString());
        for (int i = 0; i < rewardjd.Count; i++)
        {
            RewardInfo rewardInfo = new RewardInfo();
            rewardInfo.rewardID = (int)rewardjd[i]["id"];
            rewardInfo.rewardNum = float.Parse(rewardjd[i]["value"].ToString());
            Debug.LogError("ID:" + DataManager.Instance.currentRedEnvelopeInfo.redEnvelopeInfoID + " RedEnvelopeRewardInfo ID:" + rewardInfo.rewardID + " Num:" + rewardInfo.rewardNum);
            DataManager.Instance.currentRedEnvelopeInfo.rewardList.Add(rewardInfo);
        }
        DataManager.Instance.currentRedEnvelopeInfo.redEnvelopeInfoID = int.Parse(jd["data"]["id"].ToString());
        // The message goes out only after every reward has been added.
        QMsgDispatcher.SendLogicMsg(this, QMsgType.RequestProfitTaskDetailSuccess);
    }

    private void RequestProfitTaskDetailFailed(int code, string error, string url, JsonData data)
    {
        Debug.Log("RequestProfitTaskDetailFailed");
    }

    /// <summary>
    /// chooseNum defaults to 1. It and the task ID go into the URL path, not the body.
    /// </summary>
    public void RequestProfitTaskGain(int profitTaskID, int chooseNum = 1, UnityAction<string> callback = null)
    {
        JsonData send_data = new JsonData();
        send_data.SetJsonType(JsonType.Object);
        // The URL is the base followed by the ID, a slash and the choice: ID 42 with the default
        // choice gives the base followed by "42/1".
        string url = HttpURLManager.Instance.GetHttpURL("profitTaskinfo_gain") + profitTaskID + "/"+ chooseNum;
       
        Debug.Log("url:" + url);
      
        HttpDriver.Instance.JsonDataRequest(HttpRequestType.Post, url, RequestProfitTaskGainSuccess, RequestProfitTaskGainFailed, send_data,callback:callback);
    }

    private void RequestProfitTaskGainSuccess(string jsonStr)
    {
        Debug.Log("RequestProfitTaskGainSuccess:" + jsonStr);
        JsonData jd = JsonMapper.ToObject(jsonStr);
        JsonData rewardjd = JsonMapper.ToObject(jd["data"]["rewards"].ToString());
        for(int i = 0; i < rewardjd.Count; i++)
        {
            RewardInfo rewardInfo = new RewardInfo();
            rewardInfo.rewardID = (int)rewardjd[i]["id"];
            rewardInfo.rewardNum = float.Parse(rewardjd[i]["value"].ToString());
            Debug.LogError("RedEnvelopeGainRewardInfo ID:" + rewardInfo.rewardID + " Num:" + rewardInfo.rewardNum);
            // Only the first reward's amount goes to PlayerInfo.setGold. Later entries are only
            // logged.
            if (i == 0)
            {
                PlayerInfo.Instance.setGold(rewardInfo.rewardNum);
            }
        }
        
    }

    private void RequestProfitTaskGainFailed(int code, string error, string url, JsonData data)
    {
        Debug.Log("RequestProfitTaskGainFailed");
    }

    /// <summary>
    /// Requested after login only for an account that was not registered in this session. The data
    /// node goes to PlayerInfo.setGameProp.
    /// </summary>
    public void RequestGamePropList()
    {
        JsonData send_data = new JsonData();
        send_data.SetJsonType(JsonType.Object);
        string url = HttpURLManager.Instance.GetHttpURL("game_prop");
        
        Debug.Log("url:" + url);
        
        HttpDriver.Instance.JsonDataRequest(HttpRequestType.Post, url, RequestGamePropListSuccess, RequestGamePropListFailed, send_data);
    }

    private void RequestGamePropListSuccess(string jsonStr)
    {
        Debug.Log("RequestGamePropListSuccess:" + jsonStr);
        JsonData jd = JsonMapper.ToObject(jsonStr);
        // The raw data node is passed on. A reply without data throws here.
        PlayerInfo.Instance.setGameProp(jd["data"]);
    }

    private void RequestGamePropListFailed(int code, string error, string url, JsonData data)
    {
        Debug.Log("RequestGamePropListFailed");
    }

    /// <summary>
    /// Fetches the user's props. The data node is both stored and broadcast.
    /// </summary>
    public void RequestUserProp()
    {
        JsonData send_data = new JsonData();
        send_data.SetJsonType(JsonType.Object);
        string url = HttpURLManager.Instance.GetHttpURL("user_prop");
     
        Debug.Log("url:" + url);
        
        HttpDriver.Instance.JsonDataRequest(HttpRequestType.Post, url, RequestUserPropSuccess, RequestUserPropFailed, send_data);
    }

    private void RequestUserPropSuccess(string jsonStr)
    {
        Debug.Log("RequestUserPropSuccess:" + jsonStr);
        JsonData jd = JsonMapper.ToObject(jsonStr);
        // PlayerInfo.SetUserProp runs before the user_prop message, so listeners see the stored
        // props.
        PlayerInfo.Instance.SetUserProp(jd["data"]);
        QMsgDispatcher.SendLogicMsg(this, QMsgType.user_prop, jd["data"]);
    }

    private void RequestUserPropFailed(int code, string error, string url, JsonData data)
    {
        Debug.Log("RequestUserPropFailed");
    }

    /// <summary>
    /// Every optional field defaults to -1 and is left out of the body unless it is zero or more.
    /// RequestCostProp(3, 2) sends propId 3, num 2 and the seed only; 0 counts as a real value and
    /// is sent.
    /// </summary>
    public void RequestCostProp(int propID = -1, int num = -1, int propPower = -1, int propStatus = -1, int income = -1, UnityAction<string> callback = null, int level = -1)
    {
        JsonData send_data = new JsonData();
        if (propID > -1)
            send_data["propId"] = propID;
        if (num > -1)
            send_data["num"] = num;
        if (propPower > -1)
            send_data["propPower"] = propPower;
        if (propStatus > -1)
            send_data["propStatus"] = propStatus;
        if (income > -1)
            send_data["income"] = income;
        if (level > -1)
            send_data["level"] = level;
        send_data["seed"] = StaticFunction.Instance.ConvertDateTimeToInt(DateTime.Now);
        string url = HttpURLManager.Instance.GetHttpURL("user_cost");

        Debug.Log("url:" + url);
  
        // The positional 10 and false go to JsonDataRequest before the callback, the same pair
        // most task requests pass.
        HttpDriver.Instance.JsonDataRequest(HttpRequestType.Post, url, RequestCostPropSuccess, RequestCostPropFailed, send_data, 10, false, callback);
    }

    private void RequestCostPropSuccess(string jsonStr)
    {
        Debug.Log("RequestCostPropSuccess:" + jsonStr);
    }

    private void RequestCostPropFailed(int code, string error, string url, JsonData data)
    {
        Debug.Log("RequestCostPropFailed");
    }

    /// <summary>
    /// Unlike RequestCostProp, propID is always sent. The other fields follow the same "-1 means
    /// leave out" rule, and there is no level field.
    /// </summary>
    public void RequestAddProp(int propID, int num = -1, int propPower = -1, int propStatus = -1, int income = -1, UnityAction<string> callback = null)
    {
        JsonData send_data = new JsonData();
        send_data["propId"] = propID;
        if (num > -1)
            send_data["num"] = num;
        if (propPower > -1)
            send_data["propPower"] = propPower;
        if (propStatus > -1)
            send_data["propStatus"] = propStatus;
        if (income > -1)
            send_data["income"] = income;
        send_data["seed"] = StaticFunction.Instance.ConvertDateTimeToInt(DateTime.Now);
        string url = HttpURLManager.Instance.GetHttpURL("user_add");
        Debug.Log("url:" + url);
        HttpDriver.Instance.JsonDataRequest(HttpRequestType.Post, url, RequestAddPropSuccess, RequestAddPropFailed, send_data ,callback:callback);
    }

    private void RequestAddPropSuccess(string jsonStr)
    {
        Debug.Log("RequestAddPropSuccess:" + jsonStr);
        // Only RequestAddPropSuccess is sent. Refreshed prop data has to be fetched separately,
        // for example with RequestUserProp.
        QMsgDispatcher.SendLogicMsg(this, QMsgType.RequestAddPropSuccess);
    }

    private void RequestAddPropFailed(int code, string error, string url, JsonData data)
    {
        Debug.Log("RequestAddPropFailed");
    }
    public void RequestUserPropCostNum(int propID)
    {
        JsonData send_data = new JsonData();
        send_data.SetJsonType(JsonType.Object);
        // propID is added directly after the user_costPropInfo URL. The reply's data node goes out
        // as user_costPropInfo.
        string url = HttpURLManager.Instance.GetHttpURL("user_costPropInfo") + propID;
      
        Debug.Log("url:" + url);

        HttpDriver.Instance.JsonDataRequest(HttpRequestType.Post, url, RequestUserPropCostNumSuccess, RequestUserPropCostNumFailed, send_data);
    }

    private void RequestUserPropCostNumSuccess(string jsonStr)
    {
        Debug.Log("RequestUserPropCostNumSuccess:" + jsonStr);
        JsonData jd = JsonMapper.ToObject(jsonStr);
        QMsgDispatcher.SendLogicMsg(this, QMsgType.user_costPropInfo, jd["data"]);
    }

    private void RequestUserPropCostNumFailed(int code, string error, string url, JsonData data)
    {
        Debug.Log("RequestUserPropCostNumFailed");
    }
    /// <summary>
    /// Loads the player's stage progress. With battleID 0, the default, no path segment is added
    /// and the general progress is requested.
    /// </summary>
    public void RequestSingleBattleList(int battleID = 0)
    {
        JsonData send_data = new JsonData();
        send_data.SetJsonType(JsonType.Object);
        string url = HttpURLManager.Instance.GetHttpURL("single_battleList");
        if (battleID > 0)
        {
            url += "/" + battleID;
        }
        Debug.Log("url:" + url);
    
        HttpDriver.Instance.JsonDataRequest(HttpRequestType.Post, url, RequestSingleBattleListSuccess, RequestSingleBattleListFailed, send_data);
    }

    private void RequestSingleBattleListSuccess(string jsonStr)
    {
        Debug.Log("RequestSingleBattleListSuccess:" + jsonStr);
        JsonData jd = JsonMapper.ToObject(jsonStr);
        // A reply without data means no stage is cleared yet. Progress and the fight indices reset
        // to stage 1, and the success message still goes out so listeners refresh.
        if (!jd.Contains("data"))
        {
            DataManager.Instance.lastFinishStageIndex = 0;
            DataManager.Instance.allStageClear = false;
            DataManager.Instance.currentUnLockStageIndex = 1;
            FightPlayerInfoManager.Instance.bigStageIndex = 1;
            FightPlayerInfoManager.Instance.littleStageIndex = 1;

            QMsgDispatcher.SendLogicMsg(this, QMsgType.RequestSingleBattleListSuccess);
            return;
        }
        // battleId is the last finished stage. Below maxStageCount the next one unlocks: battleId
        // 12 with 50 stages unlocks 13. At 50 or above, all stages are marked clear and the
        // unlocked index stays at 50.
        int battleID = int.Parse(jd["data"]["battleId"].ToString());
        DataManager.Instance.lastFinishStageIndex = battleID;
        if (battleID < DataManager.Instance.maxStageCount)
        {
            DataManager.Instance.allStageClear = false;
            DataManager.Instance.currentUnLockStageIndex = battleID + 1;
        }
        else
        {
            DataManager.Instance.allStageClear = true;
            DataManager.Instance.currentUnLockStageIndex = DataManager.Instance.maxStageCount;
        }

        // When the unlocked index is 1 or less, for example with battleId 0, the fight indices
        // return to stage 1. So does the main panel's selection, if that panel exists.
        if(DataManager.Instance.currentUnLockStageIndex <= 1)
        {
            FightPlayerInfoManager.Instance.bigStageIndex = 1;
            FightPlayerInfoManager.Instance.littleStageIndex = 1;

            if (MainPanelController.Instance != null)
            {
                MainPanelController.Instance.selectedBigStageIndex = 1;
                MainPanelController.Instance.selectedLittleStageIndex = 1;
            }
        }

        // Sent on both paths, after DataManager is fully updated.
        QMsgDispatcher.SendLogicMsg(this, QMsgType.RequestSingleBattleListSuccess);
    }

    private void RequestSingleBattleListFailed(int code, string error, string url, JsonData data)
    {
        Debug.Log("RequestSingleBattleListFailed");
    }

    public void RequestBattleTotal()
    {
        JsonData send_data = new JsonData();
        send_data.SetJsonType(JsonType.Object);
        string url = HttpURLManager.Instance.GetHttpURL("battle_total");
       
        Debug.Log("url:" + url);
      
        HttpDriver.Instance.JsonDataRequest(HttpRequestType.Post, url, RequestBattleTotalSuccess, RequestBattleTotalFailed, send_data);
    }

    private void RequestBattleTotalSuccess(string jsonStr)
    {
        Debug.Log("RequestBattleTotalSuccess:" + jsonStr);
    }

    private void RequestBattleTotalFailed(int code, string error, string url, JsonData data)
    {
        Debug.Log("RequestBattleTotalFailed");
    }

    /// <summary>
    /// Sends the page number and page size in the body. The login chain asks for page 1, size 1.
    /// </summary>
    public void RequestBattleList(int pageNo, int pageSize)
    {
        JsonData send_data = new JsonData();
        send_data["pageNo"] = pageNo;
        send_data["pageSize"] = pageSize;
        
        string url = HttpURLManager.Instance.GetHttpURL("battle_list");
        Debug.Log("url:" + url);
        HttpDriver.Instance.JsonDataRequest(HttpRequestType.Post, url, RequestBattleListSuccess, RequestBattleListFailed, send_data);
    }

    private void RequestBattleListSuccess(string jsonStr)
    {
        Debug.Log("RequestBattleListSuccess:" + jsonStr);
        // The dictionary is created on first use. Entries are keyed by stageID, so a later reply
        // overwrites a stage's entry instead of adding another.
        if(DataManager.Instance.stageServerInfoDic == null)
        {
            DataManager.Instance.stageServerInfoDic = new Dictionary<int, StageServerInfo>();
        }
        JsonData jd = JsonMapper.ToObject(jsonStr);
       
        for (int i = 0; i < jd["data"].Count; i++)
        {
            StageServerInfo ssi = new StageServerInfo();
            // id, level and mission must be JSON integers for the explicit casts, and remark must
            // be present. Any of these failing throws and leaves earlier entries in place.
            ssi.stageID = (int)jd["data"][i]["id"];
            ssi.level = (int)jd["data"][i]["level"];
            ssi.missionAward = (int)jd["data"][i]["mission"];
            ssi.remark = jd["data"][i]["remark"].ToString();
            
            ssi.rewardList = new List<RewardInfo>();
            // rewards is read as text and parsed again, the same way as in the profit task
            // handlers.
            JsonData jd1 = JsonMapper.ToObject(jd["data"][i]["rewards"].ToString());
            for (int j = 0; j < jd1.Count; j++)
            {
                RewardInfo ri = new RewardInfo();
                ri.rewardID = (int)jd1[j]["id"];
                ri.rewardNum = float.Parse(jd1[j]["value"].ToString());
                ssi.rewardList.Add(ri);
            }

            ssi.additionalRewardList = new List<RewardInfo>();
            // props is optional. Without it, additionalRewardList stays empty instead of null.
            if (jd["data"][i].Contains("props"))
            {
                JsonData jd1s = JsonMapper.ToObject(jd["data"][i]["props"].ToString());
                for (int j = 0; j < jd1s.Count; j++)
                {
                    RewardInfo ri = new RewardInfo();
                    ri.rewardID = (int)jd1s[j]["id"];
                    ri.rewardNum = float.Parse(jd1s[j]["value"].ToString());
                    ssi.additionalRewardList.Add(ri);
                }
            }
            
            DataManager.Instance.stageServerInfoDic[ssi.stageID] = ssi;
        }
        
    }

    private void RequestBattleListFailed(int code, string error, string url, JsonData data)
    {
        Debug.Log("RequestBattleListFailed");
    }

    /// <summary>
    /// Reports a stage result: battle ID, level, points, mission value and a count that defaults to
    /// 1. The reply is only logged.
    /// </summary>
    public void RequestBattleScoreUpdate(int battleID, int level, int point, int mission, int num = 1)
    {
        JsonData send_data = new JsonData();
        send_data["battleId"] = battleID;
        send_data["level"] = level;
        send_data["num"] = num;
        send_data["missionAward"] = mission;
        send_data["point"] = point;
        string url = HttpURLManager.Instance.GetHttpURL("battle_scoreUpdate");
       
        Debug.Log("url:" + url);
        
        HttpDriver.Instance.JsonDataRequest(HttpRequestType.Post, url, RequestBattleScoreUpdateSuccess, RequestBattleScoreUpdateFailed, send_data);
    }

    private void RequestBattleScoreUpdateSuccess(string jsonStr)
    {
        Debug.Log("RequestBattleScoreUpdateSuccess:" + jsonStr);
    }

    private void RequestBattleScoreUpdateFailed(int code, string error, string url, JsonData data)
    {
        Debug.Log("RequestBattleScoreUpdateFailed");
    }

    /// <summary>
    /// battleID is added directly after the battle_gain URL. The reply's propsAward entries are
    /// parsed but only logged.
    /// </summary>
    public void RequestBattleGain(int battleID)
    {
        JsonData send_data = new JsonData();
        send_data.SetJsonType(JsonType.Object);
        string url = HttpURLManager.Instance.GetHttpURL("battle_gain") + battleID;
       
        Debug.Log("url:" + url);
      
        HttpDriver.Instance.JsonDataRequest(HttpRequestType.Post, url, RequestBattleGainSuccess, RequestBattleGainFailed, send_data);
    }

    private void RequestBattleGainSuccess(string jsonStr)
    {
        Debug.Log("RequestBattleGainSuccess:" + jsonStr);
        JsonData jd = JsonMapper.ToObject(jsonStr);
        // propsAward is read as text and parsed again. Each reward is built and logged only, and
        // nothing reaches PlayerInfo here.
        JsonData jd1 = JsonMapper.ToObject(jd["data"]["propsAward"].ToString());
        for (int i = 0; i < jd1.Count; i++)
        {
            RewardInfo ri = new RewardInfo();
            ri.rewardID = (int)jd1[i]["id"];
            ri.rewardNum = float.Parse(jd1[i]["value"].ToString());
            Debug.LogError("StageGainRewardInfo ID:" + ri.rewardID + " Num:" + ri.rewardNum);
        }
    }

    private void RequestBattleGainFailed(int code, string error, string url, JsonData data)
    {
        Debug.Log("RequestBattleGainFailed");
    }
    /// <summary>
    /// Same pattern as RequestBattleGain but with the battle_gainProps key. The reply is read the
    /// same way.
    /// </summary>
    public void RequestBattleGainProps(int battleID)
    {
        JsonData send_data = new JsonData();
        send_data.SetJsonType(JsonType.Object);
        string url = HttpURLManager.Instance.GetHttpURL("battle_gainProps") + battleID;
      
        Debug.Log("url:" + url);
      
        HttpDriver.Instance.JsonDataRequest(HttpRequestType.Post, url, RequestBattleGainPropsSuccess, RequestBattleGainPropsFailed, send_data);
    }

    private void RequestBattleGainPropsSuccess(string jsonStr)
    {
        Debug.Log("RequestBattleGainPropsSuccess:" + jsonStr);
        JsonData jd = JsonMapper.ToObject(jsonStr);
        JsonData jd1 = JsonMapper.ToObject(jd["data"]["propsAward"].ToString());
        for (int i = 0; i < jd1.Count; i++)
        {
            RewardInfo ri = new RewardInfo();
            ri.rewardID = (int)jd1[i]["id"];
            ri.rewardNum = float.Parse(jd1[i]["value"].ToString());
            Debug.LogError("StageGainRewardInfo ID:" + ri.rewardID + " Num:" + ri.rewardNum);
        }
    }

    private void RequestBattleGainPropsFailed(int code, string error, string url, JsonData data)
    {
        Debug.Log("RequestBattleGainPropsFailed");
    }

    /// <summary>
    /// battleID is added directly after the battle_reset URL. On success, stage progress is
    /// reloaded.
    /// </summary>
    public void RequestBattleReset(int battleID)
    {
        JsonData send_data = new JsonData();
        send_data.SetJsonType(JsonType.Object);
        string url = HttpURLManager.Instance.GetHttpURL("battle_reset") + battleID;
       
        Debug.Log("url:" + url);
       
        HttpDriver.Instance.JsonDataRequest(HttpRequestType.Post, url, RequestBattleResetSuccess, RequestBattleResetFailed, send_data);
    }

    private void RequestBattleResetSuccess(string jsonStr)
    {
        Debug.Log("RequestBattleResetSuccess:" + jsonStr);
        // Reloads progress after the reset, with 0 so no stage segment is added.
        // RequestSingleBattleListSuccess then recomputes the unlocked stage.
        RequestSingleBattleList(0);
    }

    private void RequestBattleResetFailed(int code, string error, string url, JsonData data)
    {
        // Unlike most failure handlers here, this one shows a tip to the player as well as
        // logging.
        AlertManager.Instance.ShowTips("关卡重置失败！");
        Debug.Log("RequestBattleResetFailed");
    }

    /// <summary>
    /// Sends paging values and a list of type IDs. The reply itself reaches the caller through
    /// HttpDriver's callback handling.
    /// </summary>
    public void RequestTaskList(int pageNo, int pageSize, List<int> typeids,bool b,UnityAction<string> callback = null)
    {
        JsonData send_data = new JsonData();
        send_data["pageNo"] = pageNo;
        send_data["pageSize"] = pageSize;

        // The int list is converted to a JSON array by StaticFunction.GetJsonDataArrayFromList
        // before it is put in the body.
        send_data["typeids"] = StaticFunction.Instance.GetJsonDataArrayFromList(typeids);

        string url = HttpURLManager.Instance.GetHttpURL("task_list");
        
        Debug.Log("url:" + url);
       
        // b is passed straight through as the argument after the 10, where other task calls pass
        // false.
        HttpDriver.Instance.JsonDataRequest(HttpRequestType.Post, url, RequestTaskListSuccess, RequestTaskListFailed, send_data, 10, b, callback);
    }

    private void RequestTaskListSuccess(string jsonStr)
    {
        Debug.Log("RequestTaskListSuccess:" + jsonStr);
    }

    private void RequestTaskListFailed(int code, string error, string url, JsonData data)
    {
        Debug.Log("RequestTaskListFailed");
    }

    /// <summary>
    /// Same body as RequestTaskList, sent to the task_detail key instead.
    /// </summary>
    public void RequestTaskDetail(int pageNo, int pageSize, List<int> typeids, bool b, UnityAction<string> callback = null)
    {
        JsonData send_data = new JsonData();
        send_data["pageNo"] = pageNo;
        send_data["pageSize"] = pageSize;

        send_data["typeids"] = StaticFunction.Instance.GetJsonDataArrayFromList(typeids);

        string url = HttpURLManager.Instance.GetHttpURL("task_detail");
      
        Debug.Log("url:" + url);
       
        HttpDriver.Instance.JsonDataRequest(HttpRequestType.Post, url, RequestTaskDetailSuccess, RequestTaskDetailFailed, send_data, 10, b, callback);
    }

    private void RequestTaskDetailSuccess(string jsonStr)
    {
        Debug.Log("RequestTaskDetailSuccess:" + jsonStr);
    }

    private void RequestTaskDetailFailed(int code, string error, string url, JsonData data)
    {
        Debug.Log("RequestTaskDetailFailed");
    }

    public void RequestTaskGain(int taskID, int chooseNum = 0, UnityAction<string> callback = null)
    {
        JsonData send_data = new JsonData();
        send_data.SetJsonType(JsonType.Object);
        // chooseNum defaults to 0 here, unlike the 1 in RequestProfitTaskGain: task 5 gives the
        // base followed by "5/0".
        string url = HttpURLManager.Instance.GetHttpURL("task_gain") + taskID+"/"+chooseNum;
       
        Debug.Log("url:" + url);
       
        HttpDriver.Instance.JsonDataRequest(HttpRequestType.Post, url, RequestTaskGainSuccess, RequestTaskGainFailed, send_data, 10, false, callback);
    }

    private void RequestTaskGainSuccess(string jsonStr)
    {
        Debug.Log("RequestTaskGainSuccess:" + jsonStr);
    }

    private void RequestTaskGainFailed(int code, string error, string url, JsonData data)
    {
        Debug.Log("RequestTaskGainFailed");
    }
    public void RequestTaskUnGainNum(List<int> typeids = null, UnityAction<string> callback = null)
    {
        JsonData send_data = new JsonData();
        send_data.SetJsonType(JsonType.Object);

        // The type IDs are joined by StaticFunction.JoinListWithChar with ',' and added directly
        // after the URL, with no slash in between.
        string paramStr = StaticFunction.Instance.JoinListWithChar(typeids,',');
        
        string url = HttpURLManager.Instance.GetHttpURL("task_unGainNum") + paramStr;
       
        Debug.Log("url:" + url);
     
        HttpDriver.Instance.JsonDataRequest(HttpRequestType.Post, url, RequestTaskUnGainNumSuccess, RequestTaskUnGainNumFailed, send_data, 10, false, callback);
    }

    private void RequestTaskUnGainNumSuccess(string jsonStr)
    {
        Debug.Log("RequestTaskUnGainNumSuccess:" + jsonStr);
    }

    private void RequestTaskUnGainNumFailed(int code, string error, string url, JsonData data)
    {
        Debug.Log("RequestTaskUnGainNumFailed");
    }

    /// <summary>
    /// Reports progress on a task type with a count and a time seed. No callback is passed and the
    /// reply is only logged.
    /// </summary>
    public void RequestCheckFinishTask(int typeID, int num)
    {
        JsonData send_data = new JsonData();
        send_data["typeid"] = typeID;
        send_data["num"] = num;
        send_data["seed"] = StaticFunction.Instance.ConvertDateTimeToInt(DateTime.Now);
       
        string url = HttpURLManager.Instance.GetHttpURL("task_checkFinishTask");
     
        Debug.Log("url:" + url);
        
        HttpDriver.Instance.JsonDataRequest(HttpRequestType.Post, url, RequestCheckFinishTaskSuccess, RequestCheckFinishTaskFailed, send_data, 10, false);
    }

    private void RequestCheckFinishTaskSuccess(string jsonStr)
    {
        Debug.Log("RequestCheckFinishTaskSuccess:" + jsonStr);
    }

    private void RequestCheckFinishTaskFailed(int code, string error, string url, JsonData data)
    {
        Debug.Log("RequestCheckFinishTaskFailed");
    }

    /// <summary>
    /// Sends paging values. The parsed reply is forwarded unchanged as sign_list.
    /// </summary>
    public void RequestSignList(int pageNo,int pageSize)
    {
        JsonData send_data = new JsonData();
        send_data["pageNo"] = pageNo;
        send_data["pageSize"] = pageSize;
        
        string url = HttpURLManager.Instance.GetHttpURL("sign_list");
       
        Debug.Log("url:" + url);
    
        HttpDriver.Instance.JsonDataRequest(HttpRequestType.Post, url, RequestSignListSuccess, RequestSignListFailed, send_data, 10, false);
    }

    private void RequestSignListSuccess(string jsonStr)
    {
        Debug.Log("RequestSignListSuccess:" + jsonStr);
        JsonData jsonData = JsonMapper.ToObject(jsonStr);
        QMsgDispatcher.SendLogicMsg(this, QMsgType.sign_list, jsonData);
    }

    private void RequestSignListFailed(int code, string error, string url, JsonData data)
    {
        Debug.Log("RequestSignListFailed");
    }

    /// <summary>
    /// Claims the sign-in reward with an empty body. Its reply is only logged.
    /// </summary>
    public void RequestSignGain()
    {
        JsonData send_data = new JsonData();
        send_data.SetJsonType(JsonType.Object);
        
        string url = HttpURLManager.Instance.GetHttpURL("sign_gain");
       
        Debug.Log("url:" + url);
      
        HttpDriver.Instance.JsonDataRequest(HttpRequestType.Post, url, RequestSignGainSuccess, RequestSignGainFailed, send_data);
    }

    private void RequestSignGainSuccess(string jsonStr)
    {
        Debug.Log("RequestSignGainSuccess:" + jsonStr);
        JsonData jsonData = JsonMapper.ToObject(jsonStr);
     
    }

    private void RequestSignGainFailed(int code, string error, string url, JsonData data)
    {
        Debug.Log("RequestSignGainFailed");
    }
}
