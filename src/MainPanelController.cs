/*
 * Runs the game's main menu panel. It wires three buttons and shows gold, rank, vitality and a
 * countdown until the next vitality point, and it polls the server through HttpManager for
 * sign-in, task and withdraw-task progress that drives red-dot badges and a cash progress bar.
 * Replies arrive as JSON strings in callbacks that fill this class's dictionaries and JsonData
 * fields, and some requests are chained because a later callback reads what an earlier one stored.
 * Starting a stage runs several checks, asks the server to deduct one vitality, and loads the
 * fight scene only when the matching success message arrives while isReduceVitality is set.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using QFramework;
using LitJson;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Events;

/// <summary>
/// The static Instance is set in Awake. IMsgReceiver lets the class register its handlers with
/// QMsgDispatcher, and every handler registered here is unregistered in OnDisable or OnDestroy,
/// matching where it was added.
/// </summary>
public class MainPanelController : BasePanelController, IMsgReceiver
{
    public Button buttonStart;
    public Button buttonSelect;
    public Button buttonChangeColor;

    public Transform topPanel;
    public Transform MiddlePanel;
    public Transform newGuide;
    public Transform CashProgress;
    public Image imageVitalityTimeBG;
    public TMP_Text textVitality;
    public TMP_Text textVitalityTime;

    /// <summary>
    /// Task type ids parsed in Start from the day_task config string by getArr. setTaskState also
    /// uses their joined form as the key it looks up in the server reply.
    /// </summary>
    private List<int> day_task = new List<int>();
    /// <summary>
    /// Task type ids parsed from the target_task config string, used like day_task but for the
    /// second chained request in updateTaskState.
    /// </summary>
    private List<int> target_task = new List<int>();

    /// <summary>
    /// Set in Awake, so it refers to the most recently awoken instance.
    /// </summary>
    public static MainPanelController Instance;

    /// <summary>
    /// Seconds left on the red packet countdown. setSubscribe sets it and runTime decrements it
    /// once per second.
    /// </summary>
    private int subscribeTime;
    /// <summary>
    /// The "data" object of the first chained unclaimed-count reply, stored by getTargetState
    /// before the target request is sent.
    /// </summary>
    public JsonData dayTaskState;
    /// <summary>
    /// The "data" object of the second chained reply. setTaskState reads it together with
    /// dayTaskState, so it is always written after dayTaskState in one refresh.
    /// </summary>
    public JsonData targetTaskState;
    public Image imageRedEnvelope;
    /// <summary>
    /// One-based stage selection. Show overwrites both indices from the unlocked stage, and
    /// ButtonStartClickHandler combines them into a level number with seven little stages per big
    /// stage.
    /// </summary>
    public int selectedBigStageIndex = 1;
    public int selectedLittleStageIndex = 1;
    /// <summary>
    /// Per-task progress records keyed by taskId string. setVideoNum and setStageInfo fill it, and
    /// getNowTask indexes it directly, so every id in the withdraw config lists must be present
    /// before updateTxt runs.
    /// </summary>
    private Dictionary<string,JsonData> withdrawTaskInfo = new Dictionary<string, JsonData>();
    /// <summary>
    /// Task definitions keyed by id, filled by setWithdrawTask. Once it holds anything, setVideoNum
    /// skips the request chain and only calls updateTxt.
    /// </summary>
    private Dictionary<string,JsonData> withdrawTaskList = new Dictionary<string, JsonData>();
    /// <summary>
    /// Config map from the keys "2", "3" and "5" to a bracketed, '-'-separated list of task ids,
    /// which updateTxt parses with getArr.
    /// </summary>
    private Dictionary<string, string> withdrawTask = new Dictionary<string, string>();
    /// <summary>
    /// Handle of the pending getVideo poll. Reusing one handle lets Cancel drop the previous
    /// schedule, and OnDisable cancels it to stop polling while hidden.
    /// </summary>
    private vp_Timer.Handle videoTimer = new vp_Timer.Handle();

    void Awake()
    {
        // Registered once in Awake and removed in OnDestroy, so sign-in list and vitality refresh
        // messages are still handled while the panel is disabled.
        Instance = this;
        QMsgDispatcher.RegisterLogicMsg(this, QMsgType.sign_list, this.setSing);
        QMsgDispatcher.RegisterLogicMsg(this, QMsgType.RefreshVitality, Refresh);

    }

    /// <summary>
    /// Set just before the one-vitality deduction that starts a stage. OnAddVitalitySuccess
    /// proceeds only while it is set and clears it, so other vitality changes do not load the fight
    /// scene.
    /// </summary>
    bool isReduceVitality;

    // Use this for initialization
    void Start()
    {
        // Added once here and removed in OnDestroy, so re-enabling the panel never adds the
        // listeners twice.
        buttonStart.onClick.AddListener(OnButtonStartClick);
        buttonSelect.onClick.AddListener(OnButtonSelectClick);
        buttonChangeColor.onClick.AddListener(OnButtonChangeColorClick);

        // getArr drops the first and last character, then splits on commas; "[1,2]" becomes [1,
        // 2]. Unity runs Start before the 1.5 s Invoke of updateTaskState queued in OnEnable
        // fires, so both lists are filled by then.
        day_task = getArr(PlayerInfo.Instance.gameCfg["day_task"].ToString());
        target_task = getArr(PlayerInfo.Instance.gameCfg["target_task"].ToString());


        // The callback stores the profit task id when the reply has "data", and shows a tip
        // otherwise.
        HttpManager.Instance.RequestProfitTaskDetail(setProfitTaskDetail);

        string wt = PlayerInfo.Instance.gameCfg["withdrawTask"].ToString();

        // updateTxt later reads the keys "2", "3" and "5" from this map.
        withdrawTask = PlayerInfo.Instance.getCfgData(wt);

        Refresh();
    }

  
    void OnEnable()
    {
        // Recomputes the selected stage from the unlocked stage on every enable.
        Show();

        updateGold();

        // The delayed calls fire in the order sign at 1 s, updateTaskState at 1.5 s,
        // updateSingState at 2 s and updateTargetState at 2.5 s.
        Invoke("sign", 1f);

        Invoke("updateSingState", 2f);

        Invoke("updateTargetState", 2.5f);

        Invoke("updateTaskState", 1.5f);

        updateuser();

        // Requests task details for type 11, page 0 with size 10. getTaskInfo uses them to decide
        // whether the red packet button stays visible.
        List<int> l = new List<int>();
        l.Add(11);
        HttpManager.Instance.RequestTaskDetail(0, 10, l, false, getTaskInfo);


        isNewGuide();
        updateHeadIcon();
        updateGiftbox();
        getVideo();

        // Registered on every enable and removed in OnDisable, so the start-stage flow only reacts
        // while the panel is active.
        QMsgDispatcher.RegisterLogicMsg(this, QMsgType.RequestAddVitalitySuccess, OnAddVitalitySuccess);
        QMsgDispatcher.RegisterLogicMsg(this, QMsgType.RewardedVideoClosed, OnRewardedVideoClosed);
    }

    /// <summary>
    /// Polls video task progress every 20 seconds while the panel is enabled. Each call cancels
    /// the pending poll and schedules the next one, so only one polling chain runs.
    /// </summary>
    void getVideo()
    {
        // Requests details for task types 37 and 17. setVideoNum merges them into
        // withdrawTaskInfo.
        List<int> l = new List<int>();
        l.Add(37);
        l.Add(17);
        HttpManager.Instance.RequestTaskDetail(0, 20, l, false, setVideoNum);

        videoTimer.Cancel();

        vp_Timer.In(20f, delegate ()
        {
            getVideo();
        }, videoTimer);
    }

    /// <summary>
    /// Stores the id from data.id when the reply has a "data" key, and shows a tip otherwise.
    /// </summary>
    void setProfitTaskDetail(string jsonStr)
    {
        JsonData jo = JsonMapper.ToObject(jsonStr);

        if (((IDictionary)jo).Contains("data"))
        {
            PlayerInfo.Instance.profitTaskID = int.Parse(jo["data"]["id"].ToString());
        }
        else
        {
            MainUIManager.Instance.ShowTips("无红包可领取，谢谢！");
        }

    }

    /// <summary>
    /// Resets the gift box count once per calendar day. The date of the last reset is stored under
    /// giftBox_time as yyyy-MM-dd. On a new day boxCount is zeroed, saved and the date is updated;
    /// the first run only stores the date. LoadBoxCount runs first, so the reset overrides the
    /// loaded value.
    /// </summary>
    void updateGiftbox()
    {

        string lastTime = PlayerPrefs.GetString("giftBox_time");
        string nowTime = DateTime.Now.ToString("yyyy-MM-dd");


        PlayerInfo.Instance.LoadBoxCount();

        if (PlayerPrefs.HasKey("giftBox_time"))
        {
            if (nowTime != lastTime)
            {
                PlayerInfo.Instance.boxCount = 0;
                PlayerInfo.Instance.SaveBoxCount();
                PlayerPrefs.SetString("giftBox_time", nowTime);
            }
        }
        else
        {
            PlayerPrefs.SetString("giftBox_time", nowTime);
        }

        giftBoxTime.Instance.init();
    }

    /// <summary>
    /// The int timestamps are compared against addVitalityInterval * 60. For example, with an
    /// interval of 5 and 120 elapsed since lastAddVitlityTime, the countdown shows 300 - 120 = 180.
    /// </summary>
    void Update()
    {
        int nowTime = StaticFunction.Instance.ConvertDateTimeToInt(System.DateTime.Now);

        // CalculateVitality runs only once more than a full interval has passed since
        // lastAddVitlityTime.
        if ((nowTime - PlayerInfo.Instance.lastAddVitlityTime) > (PlayerInfo.Instance.addVitalityInterval * 60))
        {
            PlayerInfo.Instance.CalculateVitality();
        }

        // At or above maxVitality the countdown widgets are hidden, and the method returns before
        // any remaining time is computed.
        if(PlayerInfo.Instance.vitality >= PlayerInfo.Instance.maxVitality)
        {
            textVitalityTime.gameObject.SetActive(false);
            imageVitalityTimeBG.gameObject.SetActive(false);
            return;
        }

        textVitalityTime.gameObject.SetActive(true);
        imageVitalityTimeBG.gameObject.SetActive(true);

        int remainTime = PlayerInfo.Instance.addVitalityInterval * 60 - (nowTime - PlayerInfo.Instance.lastAddVitlityTime);

        textVitalityTime.text = StaticFunction.Instance.GetRemainTimeString(remainTime);
    }

    /// <summary>
    /// Writes the gold value with two decimals and a currency suffix into both the top panel and
    /// the guide overlay, so the two copies stay in step.
    /// </summary>
    public void updateGold()
    {
        TextMeshProUGUI tGold = CustomExtendMethod.GetChildByName(CustomExtendMethod.GetChildByName(topPanel, "Diamond"), "TextDiamond").GetComponent<TextMeshProUGUI>();
        tGold.text = StaticFunction.Instance.FormatFloatDot2(PlayerInfo.Instance.gold) + "元";

        TextMeshProUGUI tGold2 = CustomExtendMethod.GetChildByName(CustomExtendMethod.GetChildByName(newGuide, "Diamond"), "TextDiamond").GetComponent<TextMeshProUGUI>();
        tGold2.text = StaticFunction.Instance.FormatFloatDot2(PlayerInfo.Instance.gold) + "元";
    }

    public void updateuser()
    {
        Transform textRank = CustomExtendMethod.GetChildByName(CustomExtendMethod.GetChildByName(topPanel, "Rank"), "TextRank");


        // The level string is used as the key into the level_name config map.
        string userlv = PlayerInfo.Instance.getUserData("level");

        string ln = PlayerInfo.Instance.gameCfg["level_name"].ToString();

        Dictionary<string, string> level_name = PlayerInfo.Instance.getCfgData(ln);

        if (level_name.ContainsKey(userlv))
        {
            // Drops the first and last character of the configured name and keeps the text between
            // them, which is appended after "Lv." and the level.
            string s = level_name[userlv].Remove(0, 1);
            string s1 = s.Remove((s.Length - 1), 1);
            textRank.GetComponent<TextMeshProUGUI>().text = "Lv." + userlv + s1;
        }
        else
        {
            // A level missing from the table gets a fixed suffix instead of a configured name.
            textRank.GetComponent<TextMeshProUGUI>().text = "Lv." + userlv + "超神";
        }

    }

    public void updateHeadIcon()
    {
        StartCoroutine(DownSprite());
    }

    /// <summary>
    /// Downloads the avatar from wxImgUrl and, unless a network error occurs, shows it in
    /// Photo/mask/ImagePhoto.
    /// </summary>
    IEnumerator DownSprite()
    {
        UnityWebRequest wr = new UnityWebRequest(PlayerInfo.Instance.wxImgUrl);
        DownloadHandlerTexture texD1 = new DownloadHandlerTexture(true);
        wr.downloadHandler = texD1;
        yield return wr.SendWebRequest();
        int iCutWidth = 1920;
        int iCutHeight = 1080;

        if (!wr.isNetworkError)
        {
            Texture2D pngTexture = new Texture2D(iCutWidth, iCutHeight);
            pngTexture = texD1.texture;
            // The sprite covers the whole downloaded texture, with a centred pivot.
            Sprite sprite = Sprite.Create(pngTexture, new Rect(0, 0, pngTexture.width, pngTexture.height), new Vector2(0.5f, 0.5f));
            Image img = CustomExtendMethod.GetChildByName(CustomExtendMethod.GetChildByName(CustomExtendMethod.GetChildByName(topPanel, "Photo"), "mask"), "ImagePhoto").GetComponent<Image>();
            img.sprite = sprite;
        }
    }

    /// <summary>
    /// Keeps the red packet button if any returned record is unfinished (finish 0) or unclaimed
    /// (gain 0). In that case it sets up the countdown and shows the pointing hand either on the
    /// button or through worker. If every record is finished and claimed, the button is hidden.
    /// </summary>
    void getTaskInfo(string jsonStr)
    {

        JsonData json = JsonMapper.ToObject(jsonStr)["data"];

        bool isShow = false;

        // Cleared before the scan; only setSubscribe can set it back to true.
        PlayerInfo.Instance.isGetSubscribe = false;

        for (int i = 0; i < json.Count; i++)
        {
            var gain = int.Parse(json[i]["gain"].ToString());

            // A record with finish 1 and gain 0, meaning finished but not yet claimed, also keeps
            // the button shown.
            if (int.Parse(json[i]["finish"].ToString()) == 0 || gain == 0)
            {
                isShow = true;
                break;
            }
        }

        if (isShow)
        {
            setSubscribe();
            if (PlayerInfo.Instance.isShowHand)
            {
                CustomExtendMethod.GetChildByName(CustomExtendMethod.GetChildByName(MiddlePanel, "ButtonRedPacket"), "hand").gameObject.SetActive(true);
            }
            else
            {
                worker.Instance.showHand();
            }

        }
        else
        {
            PlayerInfo.Instance.isShowSubscribe = false;
            CustomExtendMethod.GetChildByName(MiddlePanel, "ButtonRedPacket").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// When a timestamp is stored under appointTime and falls on today's day of the month, the
    /// countdown runs from the current time to 23:59 the same day. Any other stored day allows claiming at
    /// once. With nothing stored, the claim flag keeps the false value that getTaskInfo set.
    /// </summary>
    public void setSubscribe()
    {
        string lasttime = PlayerPrefs.GetString("appointTime");


        // Set as soon as the button is kept, whatever appointTime holds.
        PlayerInfo.Instance.isShowSubscribe = true;

        if (lasttime != "")
        {
            var last = DateTime.Parse(lasttime);

            if (last.Day == System.DateTime.Now.Day)
            {
                // At 23:00 the countdown has 59 minutes left, so subscribeTime becomes 3540 seconds.
                DateTime last_t = new DateTime(last.Year, last.Month, last.Day, 23, 59, 0);
                TimeSpan ts2 = last_t - System.DateTime.Now;

                subscribeTime = (int)ts2.TotalSeconds;

                // The countdown starts only with more than 2 seconds left; otherwise claiming is
                // allowed at once.
                if (subscribeTime > 2)
                {
                    PlayerInfo.Instance.isGetSubscribe = false;
                    runTime();
                }
                else
                {
                    PlayerInfo.Instance.isGetSubscribe = true;
                }
                return;
            }
            else
            {
                PlayerInfo.Instance.isGetSubscribe = true;
            }
        }
    }

    /// <summary>
    /// A one-second tick that re-queues itself with Invoke. It writes the formatted remaining time
    /// under Middle/ButtonRedPacket/txt, and when the count reaches zero it clears the text, allows
    /// claiming and stops.
    /// </summary>
    void runTime()
    {
        Transform remind = CustomExtendMethod.GetChildByName(CustomExtendMethod.GetChildByName(CustomExtendMethod.GetChildByName(transform, "Middle"), "ButtonRedPacket"), "txt");

        subscribeTime -= 1;
        if (subscribeTime <= 0)
        {
            PlayerInfo.Instance.isGetSubscribe = true;
            remind.GetComponent<TextMeshProUGUI>().text = "";
            return;
        }
        string str = getS(subscribeTime);
        remind.GetComponent<TextMeshProUGUI>().text = str;

        Invoke("runTime", 1);
    }

    /// <summary>
    /// Splits seconds into zero-padded hh:mm:ss and appends a suffix. For 3725: hour = 1, minute =
    /// 62 - 60 = 2, second = 3725 - 120 - 3600 = 5, giving "01:02:05".
    /// </summary>
    string getS(int time)
    {
        int hour = (int)Mathf.FloorToInt(time / 3600);
        int minute = (int)Mathf.FloorToInt((time / 60) - (hour * 60));
        int secone = (int)time - minute * 60 - hour * 3600;

        string hourStr = hour.ToString();
        string minuteStr = minute.ToString();
        string seconeStr = secone.ToString();
        if (hour < 10)
        {
            hourStr = "0" + hourStr;
        }
        if (minute < 10)
        {
            minuteStr = "0" + minuteStr;
        }
        if (secone < 10)
        {
            seconeStr = "0" + seconeStr;
        }

        string s = hourStr + ":" + minuteStr + ":" + seconeStr + "后提现";

        return s;
    }

    /// <summary>
    /// Requests up to 7 sign records from page 0 with no callback; setSing is the handler
    /// registered for sign_list messages.
    /// </summary>
    void sign()
    {
        HttpManager.Instance.RequestSignList(0, 7);
    }

    /// <summary>
    /// Checks up to seven slots and clears flag if any listed record falls on today's date. At the
    /// first slot past the end of the list, it requests the sign reward only when no record is from
    /// today, then returns. For example, with 3 records and none from today, the request is sent at
    /// i = 3. A list of 7 or more records ends the loop without a request.
    /// </summary>
    void setSing(params object[] paramList)
    {
        JsonData data = (JsonData)paramList[0];
        DateTime nowDate = System.DateTime.Now;
        int year = nowDate.Year;
        int month = nowDate.Month;
        int day = nowDate.Day;
        bool flag = true;
        for (int i = 0; i < 7; i++)
        {
            if (i < data["data"].Count)
            {
                DateTime sdata = DateTime.Parse(data["data"][i]["time"].ToString());
                int syear = sdata.Year;
                int smonth = sdata.Month;
                int sday = sdata.Day;
                if (syear == year & smonth == month & day == sday)
                {
                    flag = false;
                }
            }
            else
            {
                if (flag)
                {
                    HttpManager.Instance.RequestSignGain();
                }
                return;
            }
        }
    }

    /// <summary>
    /// Loads the prefab from Resources and hands it to MainUIManager as a popup; the next few
    /// openers follow the same pattern with other prefabs.
    /// </summary>
    public void onClickPrize()
    {
        GameObject obj = (GameObject)Resources.Load("Prefabs/MainUI/prize/UIPrize");

        MainUIManager.Instance.addPopupPanel(obj);
    }

    public void onClickWelfare()
    {
        GameObject obj = (GameObject)Resources.Load("Prefabs/MainUI/dailyWelfare/UIdailyWelfare");

        MainUIManager.Instance.addPopupPanel(obj);
    }

    public void onClickUserInfo()
    {
        GameObject obj = (GameObject)Resources.Load("Prefabs/MainUI/userInfo/UIUserInfo");

        MainUIManager.Instance.addPopupPanel(obj);
    }

    /// <summary>
    /// Besides opening the popup, it hides the hand on the red packet button, clears isShowHand and
    /// lets worker show its hand instead.
    /// </summary>
    public void onClicSubscribe()
    {
        GameObject obj = (GameObject)Resources.Load("Prefabs/MainUI/subscribe/UISubscribe");

        MainUIManager.Instance.addPopupPanel(obj);

        CustomExtendMethod.GetChildByName(CustomExtendMethod.GetChildByName(MiddlePanel, "ButtonRedPacket"), "hand").gameObject.SetActive(false);

        PlayerInfo.Instance.isShowHand = false;

        worker.Instance.showHand();
    }

    /// <summary>
    /// Opens the gift box only when at least one box is counted; otherwise it shows a tip.
    /// </summary>
    public void onClickBox()
    {
        if(PlayerInfo.Instance.boxCount < 1)
        {
            MainUIManager.Instance.ShowTips("无红包可领");
            return;
        }

        GameObject obj = (GameObject)Resources.Load("Prefabs/MainUI/giftBox/giftBox");

        MainUIManager.Instance.addPopupPanel(obj);
    }

  

    /// <summary>
    /// Guide step 1 is set by isNewGuide, and opening the withdraw popup hides that overlay.
    /// </summary>
    public void onClickWithdraw()
    {
        if (PlayerInfo.Instance.newGuideIndex == 1)
        {
            newGuide.gameObject.SetActive(false);
        }



        GameObject obj = (GameObject)Resources.Load("Prefabs/MainUI/withdraw/UIWithdraw");

        MainUIManager.Instance.addPopupPanel(obj);
    }

    public void onTargetTask()
    {
        GameObject obj = (GameObject)Resources.Load("Prefabs/MainUI/targetTask/UITargetTask");

        MainUIManager.Instance.addPopupPanel(obj);
    }

    public void onTask()
    {
        GameObject obj = (GameObject)Resources.Load("Prefabs/MainUI/task/UITask");

        MainUIManager.Instance.addPopupPanel(obj);
    }

    void OnButtonSelectClick()
    {
        MainUIManager.Instance.ShowBasePanel(MainBasePanelType.Stage);
    }

    /// <summary>
    /// These openers take the panel from PoolManager and use AddPopup, unlike the Resources.Load
    /// openers above.
    /// </summary>
    void OnButtonChangeColorClick()
    {
        GameObject panel = PoolManager.Instance.GetObject("Prefabs/MainUI/changeColor/UIChangeColor");

        MainUIManager.Instance.AddPopup(panel);
    }

    public void ShowServicePanel()
    {
        GameObject panel = PoolManager.Instance.GetObject("Prefabs/MainUI/policy/UIService");

        MainUIManager.Instance.AddPopup(panel);
    }

    public void ShowPolicyPanel()
    {
        GameObject panel = PoolManager.Instance.GetObject("Prefabs/MainUI/policy/UIPolicy");

        MainUIManager.Instance.AddPopup(panel);
    }

    public void ShowServiceAndPolicyPanel()
    {
        GameObject panel = PoolManager.Instance.GetObject("Prefabs/MainUI/policy/UIServiceAndPolicy");

        MainUIManager.Instance.AddPopup(panel);
    }

    /// <summary>
    /// Checks run in a fixed order. The first start on a new calendar day with more than stage 1
    /// unlocked shows the reset panel, and so does clearing all stages. No vitality offers a
    /// rewarded video. Otherwise the stage starts. Cancelling the reset panel still starts the
    /// stage through ResetStageHander.
    /// </summary>
    public void OnButtonStartClick()
    {
        DateTime now = System.DateTime.Now;

        DateTime last = StaticFunction.Instance.ConvertIntToDateTime(DataManager.Instance.lastFightTime);

        // Any difference in day, month or year counts as a new day. For example, a fight at 23:50
        // followed by a click at 00:10 qualifies.
        if(last.Day != now.Day || last.Month != now.Month || last.Year != now.Year)
        {
            if(DataManager.Instance.currentUnLockStageIndex > 1)
            {
                ShowResetStagePanel(ResetStageHander);
                return;
            }
        }

        if (DataManager.Instance.allStageClear)
        {
            ShowResetStagePanel(ResetStageHander);
            return;
        }

        // 体力不足，观看视频增加体力
        if (PlayerInfo.Instance.vitality <= 0)
        {
            AlertManager.Instance.ShowAlert("所需体力不足！观看视频可以继续闯关，确定观看？", AlertType.OkCancel, OkAlertHander);
            return;
        }

        ButtonStartClickHandler();
    }
    /// <summary>
    /// Logs the BI event and then shows an AddVitality rewarded video; OnRewardedVideoClosed
    /// continues the start when it closes.
    /// </summary>
    void OkAlertHander()
    {
        Dictionary<string, object> param = new Dictionary<string, object>
        {
            { "vitality_ad", 1}
        };
        BIManager.Instance.Track(BIEventName.vitality_ad.ToString(), param);

        NBMediationManager.Instance.ShowRewardedVideo(ShowRewardedVideoType.AddVitality);
    }
    /// <summary>
    /// Passed to the reset panel as its cancel callback, so cancelling keeps the current selection
    /// and starts.
    /// </summary>
    void ResetStageHander()
    {
        ButtonStartClickHandler();
    }
    void ButtonStartClickHandler()
    {
        //Save last fight time
        DataManager.Instance.lastFightTime = StaticFunction.Instance.ConvertDateTimeToInt(DateTime.Now);
        // Saving it now means the next start today passes the new-day check in OnButtonStartClick.
        DataManager.Instance.SaveLastFightTime();

        Dictionary<string, object> param = new Dictionary<string, object>
        {
            { "start_stage", 1}
        };
        BIManager.Instance.Track(BIEventName.start_stage.ToString(), param);

        HttpManager.Instance.RequestProfitTaskDetail();

        // With big 2 and little 3: (2 - 1) * 7 + 3 = 10.
        int level = (selectedBigStageIndex - 1) * 7 + selectedLittleStageIndex;

        if (DataManager.Instance.GetStageServerInfo(level) == null)
        {
            // Battle info is paged five per page, so level 10 lies on page (10 - 1) / 5 + 1 = 2.
            int pageNum = (level - 1) / 5 + 1;
            HttpManager.Instance.RequestBattleList(pageNum, 5);
        }

        // The flag must be set before the request, because the scene loads from
        // OnAddVitalitySuccess and not here.
        isReduceVitality = true;
        HttpManager.Instance.RequestAddVitality(-1);
    }

    /// <summary>
    /// Stores today's fight time before opening, so the new-day check does not reopen this panel
    /// later the same day. The callback becomes the panel's cancel callback.
    /// </summary>
    void ShowResetStagePanel(ResetStageCallBack callBack = null)
    {
        //Save last fight time
        DataManager.Instance.lastFightTime = StaticFunction.Instance.ConvertDateTimeToInt(DateTime.Now);
        DataManager.Instance.SaveLastFightTime();

        GameObject panel = PoolManager.Instance.GetObject("Prefabs/MainUI/resetStage/UIResetStage");
        ResetStageController controller = panel.GetComponent<ResetStageController>();
        controller.cancelCallBack = callBack;
        MainUIManager.Instance.AddPopup(panel);
    }

    void OnRewardedVideoClosed(params object[] paramList)
    {
        // Compares type names as strings; only an AddVitality video continues the start flow,
        // through ButtonStartClickHandler.
        if (paramList[0].ToString() == ShowRewardedVideoType.AddVitality.ToString())
        {
            ButtonStartClickHandler();
        }
    }

    /// <summary>
    /// Copies the selected stage into FightPlayerInfoManager before loading FightScene.
    /// </summary>
    void OnAddVitalitySuccess(params object[] paramList)
    {
        if(!isReduceVitality)
        {
            return;
        }

        isReduceVitality = false;

        FightPlayerInfoManager.Instance.bigStageIndex = selectedBigStageIndex;
        FightPlayerInfoManager.Instance.littleStageIndex = selectedLittleStageIndex;

        SceneLoadManager.Instance.LoadScene("FightScene");
    }


    public void updateSingState()
    {
        List<int> l = new List<int>();
        l.Add(1);
        // Asks for the unclaimed count of task type 1; setSingState reads it under data["1"].
        HttpManager.Instance.RequestTaskUnGainNum(l, setSingState);
    }

    /// <summary>
    /// Pauses the icon tween and resets its rotation first, so the icon is idle when nothing is
    /// claimable. A count above 0 under "1" shows the red dot, tilts the icon to -20 degrees and
    /// restarts the tween; a missing key or 0 hides the dot.
    /// </summary>
    void setSingState(string jsonStr)
    {
        JsonData json = JsonMapper.ToObject(jsonStr);

        Transform icon = CustomExtendMethod.GetChildByName(CustomExtendMethod.GetChildByName(MiddlePanel, "ButtonNewbieGift"), "icon");

        icon.GetComponent<DOTweenAnimation>().DOPause();

        icon.GetComponent<RectTransform>().localEulerAngles = new Vector3(0, 0, 0);

        if(((IDictionary)json["data"]).Contains("1"))
        {
            if(int.Parse(json["data"]["1"].ToString()) > 0)
            {
                CustomExtendMethod.GetChildByName(CustomExtendMethod.GetChildByName(MiddlePanel, "ButtonNewbieGift"), "red").gameObject.SetActive(true);
                icon.GetComponent<RectTransform>().localEulerAngles = new Vector3(0, 0, -20);
                icon.GetComponent<DOTweenAnimation>().DORestart();
            }else
            {
                CustomExtendMethod.GetChildByName(CustomExtendMethod.GetChildByName(MiddlePanel, "ButtonNewbieGift"), "red").gameObject.SetActive(false);
            }
        }else
        {
            CustomExtendMethod.GetChildByName(CustomExtendMethod.GetChildByName(MiddlePanel, "ButtonNewbieGift"), "red").gameObject.SetActive(false);
        }
    }

    //target
    public void updateTargetState()
    {
        List<int> l = new List<int>();
        l.Add(10);
        // Asks for the unclaimed count of type 10; setTargetState toggles the red dot under
        // TopMiddle/ButtonRankUpGrade.
        HttpManager.Instance.RequestTaskUnGainNum(l, setTargetState);
    }

    void setTargetState(string jsonStr)
    {
        JsonData json = JsonMapper.ToObject(jsonStr);

        if(((IDictionary)json["data"]).Contains("10"))
        {
            if(int.Parse(json["data"]["10"].ToString()) > 0)
            {
                CustomExtendMethod.GetChildByName(CustomExtendMethod.GetChildByName(CustomExtendMethod.GetChildByName(topPanel, "TopMiddle"), "ButtonRankUpGrade"), "red").gameObject.SetActive(true);
            }else
            {
                CustomExtendMethod.GetChildByName(CustomExtendMethod.GetChildByName(CustomExtendMethod.GetChildByName(topPanel, "TopMiddle"), "ButtonRankUpGrade"), "red").gameObject.SetActive(false);
            }
        }else
        {
            CustomExtendMethod.GetChildByName(CustomExtendMethod.GetChildByName(CustomExtendMethod.GetChildByName(topPanel, "TopMiddle"), "ButtonRankUpGrade"), "red").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Starts a two-step chain: getTargetState stores the daily counts and then requests the target
    /// counts, and setTaskState runs only after both have arrived.
    /// </summary>
    public void updateTaskState()
    {
        HttpManager.Instance.RequestTaskUnGainNum(day_task, getTargetState);
    }

    void getTargetState(string jsonStr)
    {

        JsonData json = JsonMapper.ToObject(jsonStr);

        dayTaskState = json["data"];

        HttpManager.Instance.RequestTaskUnGainNum(target_task, setTaskState);
    }

    void setTaskState(string jsonStr)
    {
        JsonData json = JsonMapper.ToObject(jsonStr);

        targetTaskState = json["data"];


        // The replies are keyed by the string JoinListWithChar builds from each id list with ','.
        string day_task_str = StaticFunction.Instance.JoinListWithChar(day_task, ',');
        string target_task_str = StaticFunction.Instance.JoinListWithChar(target_task, ',');

        Transform icon = CustomExtendMethod.GetChildByName(CustomExtendMethod.GetChildByName(MiddlePanel, "ButtonDaily"), "icon");

        icon.GetComponent<DOTweenAnimation>().DOPause();

        icon.GetComponent<RectTransform>().localEulerAngles = new Vector3(0, 0, 0);


        // A daily count above 0 wins. Otherwise the target count decides, and a missing key hides
        // the dot just like a zero count.
        if (((IDictionary)dayTaskState).Contains(day_task_str) && int.Parse(dayTaskState[day_task_str].ToString()) > 0)
        {


            CustomExtendMethod.GetChildByName(CustomExtendMethod.GetChildByName(MiddlePanel, "ButtonDaily"), "red").gameObject.SetActive(true);

            icon.GetComponent<RectTransform>().localEulerAngles = new Vector3(0, 0, -20);
            icon.GetComponent<DOTweenAnimation>().DORestart();
        }
        else
        {
            if (((IDictionary)targetTaskState).Contains(target_task_str))
            {
                if (int.Parse(targetTaskState[target_task_str].ToString()) > 0)
                {
                    icon.GetComponent<RectTransform>().localEulerAngles = new Vector3(0, 0, -20);
                    icon.GetComponent<DOTweenAnimation>().DORestart();
                    CustomExtendMethod.GetChildByName(CustomExtendMethod.GetChildByName(MiddlePanel, "ButtonDaily"), "red").gameObject.SetActive(true);
                }
                else
                {
                    CustomExtendMethod.GetChildByName(CustomExtendMethod.GetChildByName(MiddlePanel, "ButtonDaily"), "red").gameObject.SetActive(false);
                }
            }
            else
            {
                CustomExtendMethod.GetChildByName(CustomExtendMethod.GetChildByName(MiddlePanel, "ButtonDaily"), "red").gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Refreshes the task detail map each poll with the records it got, keeping the first record per
    /// taskId; the others (the stage records setStageInfo added) stay.
    /// The task list is fetched only once; later polls only refresh the text.
    /// </summary>
    void setVideoNum(string jsonStr)
    {

        JsonData json = JsonMapper.ToObject(jsonStr);

        // Removing every returned id first lets the fresh records replace older ones.
        // Dictionary.Add throws on an existing key, so the re-add loop checks ContainsKey.
        for (int i = 0; i < json["data"].Count; i++)
        {
            withdrawTaskInfo.Remove(json["data"][i]["taskId"].ToString());
        }
        for(int i = 0; i < json["data"].Count; i++)
        {
            var idx = json["data"][i]["taskId"].ToString();
            if(!withdrawTaskInfo.ContainsKey(idx))
            {
                withdrawTaskInfo.Add(idx,json["data"][i]);
            }
        }



        // updateTxt needs withdrawTaskList. The first poll therefore starts the chain
        // setStageInfo, then setWithdrawTask, then updateTxt.
        if (withdrawTaskList.Count > 0)
        {
            updateTxt();
        }
        else
        {
            List<int> l = new List<int>();
            l.Add(31);
            HttpManager.Instance.RequestTaskDetail(0, 20, l, false, setStageInfo);
        }


    }

    /// <summary>
    /// Adds type 31 records without replacing existing entries, then requests definitions for types
    /// 17, 37 and 31 with a page size of 50.
    /// </summary>
    void setStageInfo(string jsonStr)
    {
        JsonData json = JsonMapper.ToObject(jsonStr);

        for (int i = 0; i < json["data"].Count; i++)
        {
            var idx = json["data"][i]["taskId"].ToString();
            if (!withdrawTaskInfo.ContainsKey(idx))
            {
                withdrawTaskInfo.Add(idx, json["data"][i]);
            }
        }

        List<int> l = new List<int>();
        l.Add(17);
        l.Add(37);
        l.Add(31);

        HttpManager.Instance.RequestTaskList(0, 50, l, false, setWithdrawTask);
    }

    /// <summary>
    /// Stores definitions by id, keeping the first copy of each, then draws the progress bar.
    /// </summary>
    void setWithdrawTask(string jsonStr)
    {
        JsonData json = JsonMapper.ToObject(jsonStr);

        for(int i = 0;i < json["data"].Count;i++)
        {
            var idx = json["data"][i]["id"].ToString();
            if(!withdrawTaskList.ContainsKey(idx))
            {
                withdrawTaskList.Add(idx, json["data"][i]);
            }
        }

        updateTxt();
    }

    /// <summary>
    /// Chooses one withdraw task to show by trying the config lists "2", "3" and "5" in turn. The
    /// first list whose current task exists and is unclaimed (gain 0) is drawn; list "5" also
    /// requires the task not to be hidden. If none qualifies, the bar is hidden.
    /// </summary>
    private void updateTxt()
    {
        string t1 = withdrawTask["2"];

        List<int> l1 = getArr(t1, '-');

        JsonData nt1 = getNowTask(l1);

        // The definition is found by the record's taskId; its content is the amount shown on both
        // envelopes.
        JsonData c1 = nt1 == null ? null : withdrawTaskList[nt1["taskId"].ToString()];


        Transform cp = CustomExtendMethod.GetChildByName(CashProgress, "TextTaskDes");

        // A finished task, or one whose finishNum has reached the threshold in the definition's
        // script JSON, fills the bar to 500 wide and shows the claim text.
        if (nt1 != null && int.Parse(nt1["gain"].ToString()) == 0)
        {
            CashProgress.gameObject.SetActive(true);

            CustomExtendMethod.GetChildByName(CustomExtendMethod.GetChildByName(CashProgress, "ImageRightRedEnvelope"), "TextRightCash").GetComponent<TextMeshProUGUI>().text = c1["content"] + "元";
            CustomExtendMethod.GetChildByName(CustomExtendMethod.GetChildByName(CashProgress, "ImageLeftRedEnvelope"), "TextLeftCash").GetComponent<TextMeshProUGUI>().text = c1["content"] + "元";

            if (int.Parse(nt1["finish"].ToString()) == 1)
            {
                cp.GetComponent<TextMeshProUGUI>().text = "可以提现" + c1["content"] + "元啦";

                CustomExtendMethod.GetChildByName(CashProgress, "ImageCashProgressMask").GetComponent<RectTransform>().sizeDelta = new Vector2(500, 39);
            }
            else
            {
                // The script field is itself a JSON string; lists "2" and "5" read
                // eventDayCloseProp as the threshold.
                int c1t = int.Parse(JsonMapper.ToObject(c1["script"].ToString())["eventDayCloseProp"].ToString());

                int c1c = int.Parse(nt1["finishNum"].ToString());

                if (c1c >= c1t)
                {
                    cp.GetComponent<TextMeshProUGUI>().text = "可以提现" + c1["content"] + "元啦";

                    CustomExtendMethod.GetChildByName(CashProgress, "ImageCashProgressMask").GetComponent<RectTransform>().sizeDelta = new Vector2(500, 39);
                }
                else
                {
                    // Bar width scales with rate out of 100: a rate of 40 gives 500 * 0.4 = 200.
                    CustomExtendMethod.GetChildByName(CashProgress, "ImageCashProgressMask").GetComponent<RectTransform>().sizeDelta = new Vector2(500 * (float.Parse(nt1["rate"].ToString())/100), 39);

                    // For example, with a threshold of 5 and finishNum 3, the text asks for 2
                    // more.
                    cp.GetComponent<TextMeshProUGUI>().text = "再观看" + (c1t - c1c) + "次视频又可提现啦";
                }
            }

            return;
        }

        // The second tier uses the same drawing steps, but its threshold is eventDayCloseBattle
        // and its text counts stage clears.
        t1 = withdrawTask["3"];

        l1 = getArr(t1, '-');

        nt1 = getNowTask(l1);

        c1 = nt1 == null ? null : withdrawTaskList[nt1["taskId"].ToString()];

        if (nt1 != null && int.Parse(nt1["gain"].ToString()) == 0)
        {
            CashProgress.gameObject.SetActive(true);

            CustomExtendMethod.GetChildByName(CustomExtendMethod.GetChildByName(CashProgress, "ImageRightRedEnvelope"), "TextRightCash").GetComponent<TextMeshProUGUI>().text = c1["content"] + "元";
            CustomExtendMethod.GetChildByName(CustomExtendMethod.GetChildByName(CashProgress, "ImageLeftRedEnvelope"), "TextLeftCash").GetComponent<TextMeshProUGUI>().text = c1["content"] + "元";

            if (int.Parse(nt1["finish"].ToString()) == 1)
            {
                cp.GetComponent<TextMeshProUGUI>().text = "可以提现" + c1["content"] + "元啦";

                CustomExtendMethod.GetChildByName(CashProgress, "ImageCashProgressMask").GetComponent<RectTransform>().sizeDelta = new Vector2(500, 39);
            }
            else
            {
                int c1t = int.Parse(JsonMapper.ToObject(c1["script"].ToString())["eventDayCloseBattle"].ToString());

                int c1c = int.Parse(nt1["finishNum"].ToString());

                if (c1c >= c1t)
                {
                    cp.GetComponent<TextMeshProUGUI>().text = "可以提现" + c1["content"] + "元啦";

                    CustomExtendMethod.GetChildByName(CashProgress, "ImageCashProgressMask").GetComponent<RectTransform>().sizeDelta = new Vector2(500, 39);
                }
                else
                {
                    CustomExtendMethod.GetChildByName(CashProgress, "ImageCashProgressMask").GetComponent<RectTransform>().sizeDelta = new Vector2(500 * (float.Parse(nt1["rate"].ToString())/100), 39);

                    cp.GetComponent<TextMeshProUGUI>().text = "再闯关" + (c1t - c1c) + "次又可提现啦";
                }
            }

            return;
        }

        // The last tier has no fallback. A null task clears the text and hides the bar right away.
        t1 = withdrawTask["5"];

        l1 = getArr(t1, '-');

        nt1 = getNowTask(l1);

        if (nt1 == null)
        {
            cp.GetComponent<TextMeshProUGUI>().text = "";
            CashProgress.gameObject.SetActive(false);
            return;
        }

        c1 = withdrawTaskList[nt1["taskId"].ToString()];

        // The last tier also requires the record not to be hidden before it draws.
        bool h1 = (bool)nt1["hidden"];
        

        if (int.Parse(nt1["gain"].ToString()) == 0 && !h1)
        {
            CashProgress.gameObject.SetActive(true);

            CustomExtendMethod.GetChildByName(CustomExtendMethod.GetChildByName(CashProgress, "ImageRightRedEnvelope"), "TextRightCash").GetComponent<TextMeshProUGUI>().text = c1["content"] + "元";
            CustomExtendMethod.GetChildByName(CustomExtendMethod.GetChildByName(CashProgress, "ImageLeftRedEnvelope"), "TextLeftCash").GetComponent<TextMeshProUGUI>().text = c1["content"] + "元";

            if (int.Parse(nt1["finish"].ToString()) == 1)
            {
                cp.GetComponent<TextMeshProUGUI>().text = "可以提现" + c1["content"] + "元啦";

                CustomExtendMethod.GetChildByName(CashProgress, "ImageCashProgressMask").GetComponent<RectTransform>().sizeDelta = new Vector2(500, 39);
            }
            else
            {
                int c1t = int.Parse(JsonMapper.ToObject(c1["script"].ToString())["eventDayCloseProp"].ToString());

                int c1c = int.Parse(nt1["finishNum"].ToString());

                if (c1c >= c1t)
                {
                    cp.GetComponent<TextMeshProUGUI>().text = "可以提现" + c1["content"] + "元啦";

                    CustomExtendMethod.GetChildByName(CashProgress, "ImageCashProgressMask").GetComponent<RectTransform>().sizeDelta = new Vector2(500, 39);
                }
                else
                {
                    CustomExtendMethod.GetChildByName(CashProgress, "ImageCashProgressMask").GetComponent<RectTransform>().sizeDelta = new Vector2(500 * (float.Parse(nt1["rate"].ToString())/100), 39);

                    cp.GetComponent<TextMeshProUGUI>().text = "再观看" + (c1t - c1c) + "次视频又可提现啦";
                }
            }

            return;
        }

        // Reached when the last tier's task is claimed or hidden.
        cp.GetComponent<TextMeshProUGUI>().text = "";

        CashProgress.gameObject.SetActive(false);
    }

    /// <summary>
    /// Returns the first record, in list order, that is either visible and not claimed (gain not
    /// 1), or finished, claimed and created today whatever its visibility. Returns null when none
    /// match. A task claimed today stops the search here, yet updateTxt then moves to the next tier
    /// because its gain is not 0.
    /// </summary>
    private JsonData getNowTask(List<int> list)
    {
        JsonData c = null;

        for (int i = 0;i < list.Count;i++)
        {
            JsonData c1 = withdrawTaskInfo[list[i].ToString()];

            bool h1 = (bool)c1["hidden"];

            int g1 = int.Parse(c1["gain"].ToString());

            int f1 = int.Parse(c1["finish"].ToString());

            bool g2 = isGetRewards(c1);

            if (h1 == false)
            {
                if (f1 == 1 && g1 == 1 && g2)
                {
                    c = c1;
                    break;
                }else if(g1 != 1)
                {
                    c = c1;
                    break;
                }
            }
            else
            {
                if (f1 == 1 && g1 == 1 && g2)
                {
                    c = c1;
                    break;
                }
            }
        }

        return c;
    }

    /// <summary>
    /// Compares the local-time dates of ctime and now as yyyy-MM-dd strings, so any time on the
    /// same calendar day counts.
    /// </summary>
    private bool isGetRewards(JsonData info)
    {
        string today = System.DateTime.Now.ToString("yyyy-MM-dd");

        var tmpData = System.DateTime.Parse(info["ctime"].ToString());

        string taskCtime = tmpData.ToString("yyyy-MM-dd");
        if (today == taskCtime)
        {
            return true;
        }


        return false;
    }

    /// <summary>
    /// Drops the first and last character and splits on the separator. "[3-7-9]" with '-' gives [3,
    /// 7, 9]. int.Parse throws a FormatException for any piece that is not an integer.
    /// </summary>
    List<int> getArr(string s,char s1 = ',')
    {
        List<int> l = new List<int>();

        string s2 = s.Remove(0, 1);

        string[] arr = s2.Remove(s2.Length - 1, 1).Split(s1);

        for (int i = 0; i < arr.Length; i++)
        {
            l.Add(int.Parse(arr[i]));
        }
        return l;
    }

    /// <summary>
    /// Shows the guide overlay only when the isNewGuide pref is 0 (GetInt returns 0 when the key is
    /// missing), the user has not withdrawn and gold is at least the value under "1" in
    /// user_withdraw_value. It sets newGuideIndex to 1, which onClickWithdraw checks. The pref is
    /// not written here.
    /// </summary>
    private void isNewGuide()
    {
        int isGuide = PlayerPrefs.GetInt("isNewGuide");

        bool iswithdraw = bool.Parse(PlayerInfo.Instance.getUserData("iswithdraw"));

        string s = PlayerInfo.Instance.gameCfg["user_withdraw_value"].ToString();

        Dictionary<string, string> nowwithdraw = new Dictionary<string, string>();

        nowwithdraw = PlayerInfo.Instance.getCfgData(s);

        float gold = PlayerInfo.Instance.gold;

        if(isGuide == 0)
        {
            if(!iswithdraw && gold >= float.Parse(nowwithdraw["1"].ToString()))
            {
                PlayerInfo.Instance.newGuideIndex = 1;

                newGuide.gameObject.SetActive(true);
            }

        }
    }

    /// <summary>
    /// Shared by Start and the RefreshVitality message, so the params are ignored; the text shows
    /// vitality against a fixed 30.
    /// </summary>
    private void Refresh(params object[] paramList)
    {
        textVitality.text = PlayerInfo.Instance.vitality + "/30";
    }

    public override void Show()
    {
        // This is the inverse of the level formula in ButtonStartClickHandler. Unlocked stage 10
        // gives big (10 - 1) / 7 + 1 = 2 and little 10 - 7 = 3.
        int bigStageIndex = (DataManager.Instance.currentUnLockStageIndex - 1) / 7 + 1;
        int littleStageIndex = DataManager.Instance.currentUnLockStageIndex - (bigStageIndex - 1) * 7;

        FightPlayerInfoManager.Instance.bigStageIndex = bigStageIndex;
        FightPlayerInfoManager.Instance.littleStageIndex = littleStageIndex;

        selectedBigStageIndex = FightPlayerInfoManager.Instance.bigStageIndex;
        selectedLittleStageIndex = FightPlayerInfoManager.Instance.littleStageIndex;
    }

    public Vector2 GetRedEnvelopeScreenPosition()
    {
        // Converts the envelope image's world position to screen coordinates through
        // MainUIManager's UICamera.
        Vector2 v = RectTransformUtility.WorldToScreenPoint(MainUIManager.Instance.UICamera, imageRedEnvelope.transform.position);

        return v;
    }

    public override void Hide()
    {
    }

    /// <summary>
    /// Undoes the OnEnable registrations and cancels the pending getVideo poll, so no server
    /// polling runs while the panel is hidden.
    /// </summary>
    void OnDisable()
    {
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.RequestAddVitalitySuccess, OnAddVitalitySuccess);
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.RewardedVideoClosed, OnRewardedVideoClosed);
        videoTimer.Cancel();
        Hide();
    }

    /// <summary>
    /// Removes the button listeners from Start and the message handlers from Awake.
    /// </summary>
    void OnDestroy()
    {
        buttonStart.onClick.RemoveListener(OnButtonStartClick);
        buttonSelect.onClick.RemoveListener(OnButtonSelectClick);
        buttonChangeColor.onClick.RemoveListener(OnButtonChangeColorClick);
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.sign_list, this.setSing);
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.RefreshVitality, Refresh);
    }
}
