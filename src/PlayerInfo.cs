using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using QFramework;

/// <summary>
/// Lazily created singleton holding the signed-in player's state for the session: the account and
/// token from the login chain, balance and energy from game_info, the game config, the prop lists,
/// and the flags the main menu's guides pass between panels.
/// </summary>
public class PlayerInfo : IMsgSender
{
    /// <summary>
    /// Task types whose progress the update* methods report to the server: goal tasks on the
    /// player's level (targetTask lists type 10), stage clears toward a withdrawal (type 31, whose
    /// script counts eventDayCloseBattle), watched videos toward a withdrawal (type 37, counting
    /// eventDayCloseProp) and rescued helper girls (no panel in the files lists them by type).
    /// </summary>
    public const int TASK_TYPE_LEVEL = 10;
    public const int TASK_TYPE_STAGE = 31;
    public const int TASK_TYPE_VIDEO = 37;
    public const int TASK_TYPE_WORKER = 4;

    private static PlayerInfo instance;
    public static PlayerInfo Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new PlayerInfo();
            }
            return instance;
        }
    }

    // account
    public string divceID = "";
    public string tokenId = "";
    public string fullName = "";
    public string user_uid = "";
    public string user_uuid = "";
    public string userPhone = "";
    /// <summary>
    /// "" until a WeChat account is bound; the withdraw panel checks it against "".
    /// </summary>
    public string wxopenId = "";
    public string wxImgUrl = "";
    /// <summary>
    /// True when this session registered the account, so game_prop is asked for after the first
    /// clear instead of at login.
    /// </summary>
    public bool isRegister;

    /// <summary>
    /// game_info's data: "level", "iswithdraw" and the rest, read through getUserData.
    /// </summary>
    public JsonData userInfo;
    /// <summary>
    /// game_config's data. Its map entries are JSON text inside strings; getCfgData reads them.
    /// </summary>
    public JsonData gameCfg;

    /// <summary>
    /// Cash balance in yuan.
    /// </summary>
    public float gold;

    // energy
    public int vitality;
    public int maxVitality = 30;
    /// <summary>
    /// Minutes per regained point (game_config "interval").
    /// </summary>
    public int addVitalityInterval;
    /// <summary>
    /// Seconds timestamp (StaticFunction.ConvertDateTimeToInt) from which the next point counts.
    /// </summary>
    public int lastAddVitlityTime;

    /// <summary>
    /// Gift boxes from fight red envelopes, kept in PlayerPrefs.
    /// </summary>
    public int boxCount;
    /// <summary>
    /// id of the red envelope task that profitTaskinfo_gain claims.
    /// </summary>
    public int profitTaskID;

    // main menu guides
    /// <summary>
    /// Withdraw guide step: -1 none running, 1 to 4 the steps (see withdraw.isNewGuide).
    /// </summary>
    public int newGuideIndex = -1;
    public bool isNewGuide;
    /// <summary>
    /// The hand over the reservation red packet shows until the packet is first opened.
    /// </summary>
    public bool isShowHand = true;
    public bool isShowSubscribe;
    public bool isGetSubscribe;

    public PlaneModelDressInfo playerPlaneModelDressInfo;

    private Dictionary<int, JsonData> gamePropDic;
    private Dictionary<int, JsonData> userPropDic;

    private PlayerInfo()
    {
        playerPlaneModelDressInfo = new PlaneModelDressInfo();
        gamePropDic = new Dictionary<int, JsonData>();
        userPropDic = new Dictionary<int, JsonData>();
    }

    /// <summary>
    /// Reads a game_config map entry, JSON text such as {"1":"0.3","2":"1"}, into key -> value text.
    /// Strings come back as they are, numbers as their text.
    /// </summary>
    public Dictionary<string, string> getCfgData(string str)
    {
        Dictionary<string, string> data = new Dictionary<string, string>();
        JsonData jd = JsonMapper.ToObject(str);
        foreach (string key in jd.Keys)
        {
            data[key] = jd[key].ToString();
        }
        return data;
    }

    public string getUserData(string key)
    {
        return userInfo[key].ToString();
    }

    /// <summary>
    /// Like setGold, a number is added to the number kept under the key ("level" goes up by the
    /// value); any other value replaces it.
    /// </summary>
    public void setUserData(string key, object value)
    {
        if (value is int && userInfo.ContainsKey(key))
        {
            userInfo[key] = int.Parse(userInfo[key].ToString()) + (int)value;
        }
        else
        {
            userInfo[key] = new JsonData(value);
        }
    }

    /// <summary>
    /// Adds a reward to the balance; a withdrawal passes a negative amount. Kept to whole cents.
    /// </summary>
    public void setGold(float value)
    {
        gold = (float)Math.Round((double)gold + value, 2);
    }

    /// <summary>
    /// game_prop's list: every prop the game has (online box, helper girls), keyed by "id".
    /// </summary>
    public void setGameProp(JsonData data)
    {
        IndexProps(gamePropDic, data, "id");
    }

    public JsonData getGameProp(int propId)
    {
        JsonData prop;
        gamePropDic.TryGetValue(propId, out prop);
        return prop;
    }

    /// <summary>
    /// user_prop's list: the props the player owns, keyed by "propId". GetUserProp gives null for
    /// one not owned.
    /// </summary>
    public void SetUserProp(JsonData data)
    {
        IndexProps(userPropDic, data, "propId");
    }

    private static void IndexProps(Dictionary<int, JsonData> dic, JsonData data, string idKey)
    {
        dic.Clear();
        for (int i = 0; i < data.Count; i++)
        {
            dic[int.Parse(data[i][idKey].ToString())] = data[i];
        }
    }

    public JsonData GetUserProp(int propId)
    {
        JsonData prop;
        userPropDic.TryGetValue(propId, out prop);
        return prop;
    }

    /// <summary>
    /// Regains one point per full interval since lastAddVitlityTime, up to maxVitality, and moves
    /// lastAddVitlityTime on by the intervals used, so the countdown keeps the part already run.
    /// At the cap the countdown starts again from now. The server regains energy by the same rule;
    /// its next energy reply replaces this count.
    /// </summary>
    public void CalculateVitality()
    {
        if (addVitalityInterval <= 0)
        {
            return;
        }
        int nowTime = StaticFunction.Instance.ConvertDateTimeToInt(DateTime.Now);
        int interval = addVitalityInterval * 60;
        int count = (nowTime - lastAddVitlityTime) / interval;
        if (vitality + count >= maxVitality)
        {
            vitality = Math.Max(vitality, maxVitality);
            lastAddVitlityTime = nowTime;
        }
        else if (count > 0)
        {
            vitality += count;
            lastAddVitlityTime += count * interval;
        }
        this.SendLogicMsg(QMsgType.RefreshVitality);
    }

    public void LoadBoxCount()
    {
        boxCount = PlayerPrefs.GetInt("boxCount");
    }

    public void SaveBoxCount()
    {
        PlayerPrefs.SetInt("boxCount", boxCount);
    }

    /// <summary>
    /// Number appended to the Android id to sign in as another account (bumped from the profile
    /// panel); 0 when never set.
    /// </summary>
    public int LoadSecretDeviceID()
    {
        return PlayerPrefs.GetInt("secretDeviceID");
    }

    public void SaveSecretDeviceID(int num)
    {
        PlayerPrefs.SetInt("secretDeviceID", num);
    }

    // progress for the server's tasks, one more of each per call

    public void updateLevel()
    {
        HttpManager.Instance.RequestCheckFinishTask(TASK_TYPE_LEVEL, 1);
    }

    public void updateStageNum()
    {
        HttpManager.Instance.RequestCheckFinishTask(TASK_TYPE_STAGE, 1);
    }

    public void updateVideoNum()
    {
        HttpManager.Instance.RequestCheckFinishTask(TASK_TYPE_VIDEO, 1);
    }

    public void updateWorkerNum()
    {
        HttpManager.Instance.RequestCheckFinishTask(TASK_TYPE_WORKER, 1);
    }
}
