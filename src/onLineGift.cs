/*
 * Drives an online-time reward box that counts down while the game is open and pays out a cash
 * reward when claimed. Start reads income, wait-time and initial prop tables from the game config
 * and asks the server how many claims remain. The reply builds or reloads a per-day record of
 * remaining claims, seconds left and date, kept in PlayerPrefs as JSON. runTime removes one second
 * per call through Invoke and saves the record on each tick. A claim spends prop 6 on the server,
 * sets the next wait from the time table, then requests the profit-task reward and shows it in the
 * award panel after a rewarded video.
 */
using System;
using System.Collections.Generic;
using QFramework;
using LitJson;
using TMPro;
using UnityEngine;

public class onLineGift : MonoBehaviour, IMsgReceiver
{
    Dictionary<string, string> incomeList = new Dictionary<string, string>();
    Dictionary<string, string> timeList = new Dictionary<string, string>();
    Dictionary<string, string> onLineInfo = new Dictionary<string, string>();
    private int maxTimes;
    private int times;

    bool clickBox;
    public Transform timeLbl;
    private void Awake()
    {
        QMsgDispatcher.RegisterLogicMsg(this, QMsgType.user_costPropInfo, getOnLineInfo);
    }
    void Start()
    {
        init();
    }
    private void init()
    {
        //获取cfg的在线时长红包配置
        string inCome = PlayerInfo.Instance.gameCfg["user_box_income"].ToString();
        incomeList = PlayerInfo.Instance.getCfgData(inCome);
        string time = PlayerInfo.Instance.gameCfg["user_box_time"].ToString();
        timeList = PlayerInfo.Instance.getCfgData(time);
        //createinitprop
        string initProp = PlayerInfo.Instance.gameCfg["create_init_prop_num"].ToString();
        Dictionary<string, string> initList = new Dictionary<string, string>();
        initList = PlayerInfo.Instance.getCfgData(initProp);


        // Key 6 matches the prop id 6 used in the server requests; its value is the total claim
        // count used to turn remaining claims into a claim number.
        maxTimes = int.Parse(initList["6"].ToString());
        times = 0;

        HttpManager.Instance.RequestUserPropCostNum(6);
        clickBox = false;

        // Starts hidden; getOnLineInfo decides whether to show it.
        gameObject.SetActive(false);
    }
    /// <summary>
    /// 请求在线时长红包信息返回
    /// </summary>
    /// <param name="paramList"></param>
    private void getOnLineInfo(params object[] paramList)
    {

        int num = int.Parse(((JsonData)paramList[0])["num"].ToString());
        times = num;
        string onlineBoxInfo = PlayerPrefs.GetString("onlineBoxInfo");
        // The first wait is key 1 of the time table in minutes, e.g. 5 becomes 300 seconds.
        int allTime = int.Parse(timeList["1"]) * 60;
        onLineInfo.Add("times", times.ToString());
        onLineInfo.Add("time", allTime.ToString());
        onLineInfo.Add("date", DateTime.Now.ToString("yyyy-MM-dd"));
        // With no stored record the fresh one is saved; otherwise the stored one is used, keeping
        // seconds already counted down today.
        if (onlineBoxInfo == "")
        {
            string onlineInfoStr = JsonMapper.ToJson(onLineInfo);
            PlayerPrefs.SetString("onlineBoxInfo", onlineInfoStr);
        }
        else
        {
            onLineInfo = LitJson.JsonMapper.ToObject<Dictionary<string, string>>(onlineBoxInfo);

            // A stored record from another day is reset to the server count and the first wait.
            if (onLineInfo["date"] != DateTime.Now.ToString("yyyy-MM-dd"))
            {
                //初始化数据
                onLineInfo["times"] = times.ToString();
                onLineInfo["time"] = allTime.ToString();
                onLineInfo["date"] = DateTime.Now.ToString("yyyy-MM-dd");
                string onlineInfoStr = JsonMapper.ToJson(onLineInfo);
                PlayerPrefs.SetString("onlineBoxInfo", onlineInfoStr);
            }
        }
        gameObject.SetActive(false);
        // The box is shown and starts ticking only while claims remain; the label branches below
        // run with the object hidden.
        if (int.Parse(onLineInfo["times"]) > 0)
        {
            gameObject.SetActive(true);
            Invoke("runTime", 1.0f);
        }
        else if (int.Parse(onLineInfo["time"]) <= 0)
        {
            timeLbl.GetComponent<TextMeshProUGUI>().text = "可领取";
        }
        else
        {
            string strTime = getS(int.Parse(onLineInfo["time"]));
            timeLbl.GetComponent<TextMeshProUGUI>().text = strTime;
        }

    }
    private void runTime()
    {
        // Each call removes one second and, while time remains, schedules the next call one second
        // later through Invoke by name.
        int lastTime = int.Parse(onLineInfo["time"]);

        onLineInfo["time"] = (lastTime - 1).ToString();
        int time = int.Parse(onLineInfo["time"]);
        // At zero no further Invoke is scheduled, so the countdown stops and the label switches to
        // the claimable text.
        if (time <= 0)
        {
            timeLbl.GetComponent<TextMeshProUGUI>().text = "可领取";
        }
        else
        {
            string strTime = getS(time);
            timeLbl.GetComponent<TextMeshProUGUI>().text = strTime;
            Invoke("runTime", 1.0f);
            //保存本次玩游戏时长
            string onlineInfoStr = JsonMapper.ToJson(onLineInfo);
            PlayerPrefs.SetString("onlineBoxInfo", onlineInfoStr);
        }

    }
    //获取次数对应的秒数
    private string getS(int time)
    {
        // time / 60 is already integer division, e.g. 125 seconds gives 2 minutes and 5 seconds;
        // below one minute the minute part is omitted.
        int m = Mathf.FloorToInt(time / 60);
        string strM = "";
        if (m > 0)
        {
            strM = m + "分";
        }
        else
        {
            strM = "";
        }
        int s = time % 60;
        string strS = s + "秒";
        return strM + strS + "可领取";
    }
    //领取按钮回调
    public void onBtn()
    {
        if (int.Parse(onLineInfo["time"]) <= 0)
        {
            getGift();
        }
        else
        {
            MainUIManager.Instance.ShowTips("未到领取时间！");
        }

    }
    private void getGift()
    {
        int t = maxTimes - int.Parse(onLineInfo["times"]) + 1;//领取次数
        int gold = int.Parse(incomeList[t.ToString()]);
        clickBox = true;
        HttpManager.Instance.RequestCostProp(6, 1, -1, -1, 0, gfitBack);
    }
    private void gfitBack(string jsonStr)
    {
        JsonData jsonData = JsonMapper.ToObject(jsonStr);
        JsonData data = jsonData["data"];
        // The claim number comes from the remaining count before it is updated, e.g. maxTimes 5
        // with 5 remaining gives claim 1, so the next wait uses time table key 2.
        int t = maxTimes - int.Parse(onLineInfo["times"]) + 1;//领取次数
        times = int.Parse(data["num"].ToString());

        onLineInfo["times"] = times.ToString();
        // The time table needs an entry for each claim number plus one; a missing key throws.
        onLineInfo["time"] = (int.Parse(timeList[(t + 1).ToString()]) * 60).ToString();
        string onlineInfoStr = JsonMapper.ToJson(onLineInfo);
        PlayerPrefs.SetString("onlineBoxInfo", onlineInfoStr);
        //剩余次数大于0
        if (times > 0)
        {
            // Calling runTime directly removes one second at once and restarts the Invoke chain.
            runTime();
        }
        else
        {
            gameObject.SetActive(false);
        }

        clickBox = false;
        //在线时长广告
        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict.Add("online_reward_ad", 1);
        BIManager.Instance.Track(BIEventName.online_reward_ad.ToString(), dict);

        HttpManager.Instance.RequestProfitTaskGain(PlayerInfo.Instance.profitTaskID, -1, profitTaskGain);

    }
    private float gold;
    void profitTaskGain(string jsonStr)
    {
        JsonData jsonData = JsonMapper.ToObject(jsonStr);
        if (!jsonData.ContainsKey("data"))
        {
            MainUIManager.Instance.ShowTips("红包领取失败！");
            return;
        }
        JsonData data = jsonData["data"];
        // rewards is a JSON array string; only the first element's value becomes the gold shown.
        JsonData rewards = JsonMapper.ToObject(data["rewards"].ToString())[0];
        gold = float.Parse(rewards["value"].ToString());
        MainPanelController.Instance.updateGold();
        // The award panel appears only through this video's callback.
        NBMediationManager.Instance.ShowRewardedVideo(ShowRewardedVideoType.None, videoOver);
    }
    void videoOver()
    {
        MainUIManager.Instance.ShowAwardPanel(gold);
    }
    void Update()
    {

    }
    void OnDestroy()
    {
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.user_costPropInfo, getOnLineInfo);
    }
}
