/*
 * Drives a withdrawal panel: it shows the player's balance and account-binding state, builds four
 * withdrawal tiers and a subscription card ("item6") from config tables and server task data, and
 * submits withdrawal requests. Setup is a chain of HTTP callbacks started by init. Each callback
 * fills a dictionary that the next one reads, and the last ones paint the UI, so the painting
 * methods assume those dictionaries are already full. A submit runs through onBtn,
 * RequestFindWithdraw, the findWithdraw message, an optional task gain, RequestCreateWithDrawApply
 * and finally the withdraw_create message handled by success. isClose blocks a second submit while
 * one is in flight, and isNewGuide steps a tutorial kept in PlayerInfo.newGuideIndex.
 */
using LitJson;
using QFramework;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class withdraw : MonoBehaviour,IMsgReceiver
{
    public Transform myPanel;
    public Transform wxPanel;
    public Transform itemPanel;
    public Transform logPanel;
    public Transform logItem;
    public Transform logContent;
    public Transform newGuide;
    public Button buttonService;
    public Button buttonPolicy;
    /// <summary>
    /// Maps a tier number as a string ("1".."4") to the tier price, parsed as a float and compared
    /// directly with PlayerInfo.gold; a value of "0.3" gives a tier labelled 0.3元 that needs gold
    /// of at least 0.3.
    /// </summary>
    Dictionary<string, string> withdrawList=new Dictionary<string, string>();
    /// <summary>
    /// Maps a tier number to the minimum user level; setWithdrawList and onBtn compare it with the
    /// "level" user data.
    /// </summary>
    Dictionary<string, string> withdrawLevel = new Dictionary<string, string>();
    /// <summary>
    /// Maps a tier number to a limit; isCheakLog treats -1 as repeatable and any other value as
    /// usable once a record exists for that tier.
    /// </summary>
    Dictionary<string, string> withdraw_limit = new Dictionary<string, string>();
    /// <summary>
    /// Filled only when the subscription is active; maps an active subscription task's "index" (its
    /// position set by setTaskInfo) to the number of videos it requires.
    /// </summary>
    Dictionary<string, string> subscribeInfo = new Dictionary<string, string>();
    /// <summary>
    /// Maps a task id to another tier number; onBtn submits under that tier while lastSelectIndex
    /// keeps the tier that was pressed.
    /// </summary>
    Dictionary<string, string> taskId_withdraw = new Dictionary<string, string>();
    /// <summary>
    /// Task details keyed by "taskId", filled by setVideoNum and setStageInfo; getNowTaskId,
    /// setWithdrawList and the submit path index it directly, so a task id listed in withdrawTask
    /// but absent here throws KeyNotFoundException.
    /// </summary>
    Dictionary<string, JsonData> withdrawTaskInfo = new Dictionary<string, JsonData>();
    /// <summary>
    /// Task list entries keyed by "id"; setWithdrawList reads their "title" and "content" to
    /// relabel a task-bound tier.
    /// </summary>
    Dictionary<string, JsonData> withdrawTaskList = new Dictionary<string, JsonData>();
    /// <summary>
    /// Maps a tier number to a string of task ids that getArr parses, such as "[101-102]"; a key
    /// here makes the tier task-bound.
    /// </summary>
    Dictionary<string, string> withdrawTask = new Dictionary<string, string>();

    /// <summary>
    /// Subscription task details keyed by list id, rebuilt by setTaskInfo; getReward maps
    /// selectInfo's id through it to the detail id sent to the server.
    /// </summary>
    Dictionary<int, JsonData> taskState = new Dictionary<int, JsonData>();
    /// <summary>
    /// Tier being submitted; 10000 marks the subscription path from onClickFast and -1 means no
    /// tier chosen.
    /// </summary>
    int selectIndex = -1;
    /// <summary>
    /// Holds the pressed tier when onBtn remaps selectIndex through taskId_withdraw, else -1.
    /// findWithdraw uses it so the pressed tier's task is gained while the apply goes out under the
    /// remapped tier.
    /// </summary>
    int lastSelectIndex = -1;
    /// <summary>
    /// True while no submit is pending; onBtn sets it false before sending, and findWithdraw (on
    /// error) or success sets it back.
    /// </summary>
    bool isClose;
    /// <summary>
    /// Withdrawal records from the server; null until getLogList runs, and isCheakLog and onOpenLog
    /// read it.
    /// </summary>
    LitJson.JsonData logInfo;
    /// <summary>
    /// Multiplier applied to a subscription reward before onBtn compares it with the balance.
    /// </summary>
    int price_scale;
    JsonData taskList;
    /// <summary>
    /// "totalFinishNum" of the first entry of the first detail request; compared with the video
    /// count the subscription card requires.
    /// </summary>
    int videoNum;
    /// <summary>
    /// Set once a hidden, finished and gained subscription task shows today's ctime; nothing here
    /// clears it, so it stays set while the panel lives.
    /// </summary>
    bool isGet;
    /// <summary>
    /// Subscription task that the card shows and onClickFast submits; chosen by setTaskInfo and
    /// null when no active task qualifies.
    /// </summary>
    JsonData selectInfo;
    private void Awake()
    {
        // Registering in Awake puts the handlers in place before Start begins sending requests;
        // OnDestroy removes the same three.
        QMsgDispatcher.RegisterLogicMsg(this, QMsgType.withdraw_create, success);
        QMsgDispatcher.RegisterLogicMsg(this, QMsgType.WeiXinBindSuccess, WeiXinBindSuccess);
        QMsgDispatcher.RegisterLogicMsg(this, QMsgType.findWithdraw, findWithdraw);
    }
    // Start is called before the first frame update
    void Start()
    {
        // init fills only the balance and binding text right away; everything else is painted
        // later by the callbacks it starts.
        init();
        buttonService.onClick.AddListener(OnButtonServiceClick);
        buttonPolicy.onClick.AddListener(OnButtonPolicyClick);
    }

    void init()
    {
        setMoney();
        updateWxState();
        // Each config value is a string that getCfgData turns into a string-to-string dictionary;
        // a missing gameCfg key throws here and stops the rest of init.
        string str = PlayerInfo.Instance.gameCfg["user_withdraw_value"].ToString();
        withdrawList = PlayerInfo.Instance.getCfgData(str);
        string str1 = PlayerInfo.Instance.gameCfg["user_withdraw_level"].ToString();
        withdrawLevel = PlayerInfo.Instance.getCfgData(str1);
        string str2 = PlayerInfo.Instance.gameCfg["TaskId_withdraw"].ToString();
        taskId_withdraw = PlayerInfo.Instance.getCfgData(str2);
        price_scale = int.Parse(PlayerInfo.Instance.gameCfg["price_scale"].ToString());
        string str3 = PlayerInfo.Instance.gameCfg["withdrawTask"].ToString();
        withdrawTask = PlayerInfo.Instance.getCfgData(str3);
        string str4 = PlayerInfo.Instance.gameCfg["user_withdraw_limit"].ToString();
        withdraw_limit = PlayerInfo.Instance.getCfgData(str4);
        // Allows the first submit; onBtn clears it while a request is pending.
        isClose = true;
        List<int> TaskTypeIds = new List<int>();
        TaskTypeIds.Add(17);      
        TaskTypeIds.Add(37);

        // First link of the tier chain: setVideoNum, setStageInfo, setWithdrawTask,
        // RequestWithDrawRecord, getLogList and then setWithdrawList. It starts whether or not the
        // subscription is active.
        HttpManager.Instance.RequestTaskDetail(0, 20, TaskTypeIds, true, setVideoNum);
        // Without an active subscription, the card is painted at once from local state and the
        // subscription task requests are skipped.
        if (!PlayerInfo.Instance.isGetSubscribe)
        {
            setInfo();
            return;
        }
        List<int> TaskTypeIds1 = new List<int>();
        TaskTypeIds1.Add(11);
        // Second chain, for the subscription card: getTaskInfo, setTaskInfo and then setInfo.
        HttpManager.Instance.RequestTaskList(0, 10, TaskTypeIds1, true, getTaskInfo);
        string str5 = PlayerInfo.Instance.gameCfg["oneyuan"].ToString();
        // subscribeInfo is assigned after the request is issued; setInfo and onBtn read it by the
        // task's "index".
        subscribeInfo = PlayerInfo.Instance.getCfgData(str5);
    }
    void updateWxState()
    {
        // The text and the bind button follow whether PlayerInfo.wxopenId is empty;
        // WeiXinBindSuccess calls this again after a bind.
        var text_txt = wxPanel.GetChildByName("txt");
        if (PlayerInfo.Instance.wxopenId != "")
        {
            text_txt.GetComponent<TMPro.TextMeshProUGUI>().text = "已绑定提现账户";
            wxPanel.GetChildByName("bind_btn").gameObject.SetActive(false);
        }
        else
        {
            text_txt.GetComponent<TMPro.TextMeshProUGUI>().text = "您尚未绑定提现账户";
            wxPanel.GetChildByName("bind_btn").gameObject.SetActive(true);
        }
       
    }
    void setVideoNum(string jsonStr)
    {
        JsonData jd = LitJson.JsonMapper.ToObject(jsonStr);
        // videoNum comes from the first entry only, so an empty "data" array throws here before
        // any detail is stored.
        videoNum = int.Parse(jd["data"][0]["totalFinishNum"].ToString());
        for(int i=0; i < jd["data"].Count; i++)
        {
            string key = jd["data"][i]["taskId"].ToString();
            // Dictionary.Add throws ArgumentException on a taskId already present, including one
            // that setStageInfo adds a second time.
            withdrawTaskInfo.Add(key, jd["data"][i]);
        }
        List<int> TaskTypeIds1 = new List<int>();        
        TaskTypeIds1.Add(31);
        // Requested only after the video details are stored, so stage details join the same map
        // next.
        HttpManager.Instance.RequestTaskDetail(0, 20, TaskTypeIds1, true, setStageInfo);
    }
    void setStageInfo(string jsonStr)
    {
        JsonData jd = LitJson.JsonMapper.ToObject(jsonStr);
        for (int i = 0; i < jd["data"].Count; i++)
        {
            string key = jd["data"][i]["taskId"].ToString();
            withdrawTaskInfo.Add(key, jd["data"][i]);
        }
        List<int> TaskTypeIds1 = new List<int>();
        TaskTypeIds1.Add(17);        
        TaskTypeIds1.Add(31);
        TaskTypeIds1.Add(37);
        // Fetches list entries for all three task types, so setWithdrawList can look up titles by
        // the taskId that getNowTaskId returns.
        HttpManager.Instance.RequestTaskList(0, 50, TaskTypeIds1, true, setWithdrawTask);
    }
    void setWithdrawTask(string jsonStr)
    {
        JsonData jd = LitJson.JsonMapper.ToObject(jsonStr);
        for (int i = 0; i < jd["data"].Count; i++)
        {
            string key = jd["data"][i]["id"].ToString();
            // Keyed by the entry's "id", which matches the "taskId" keys of withdrawTaskInfo used
            // in the lookups.
            withdrawTaskList.Add(key, jd["data"][i]);
        }
        // The record request ends the chain; its callback paints the tiers once both task maps are
        // complete.
        HttpManager.Instance.RequestWithDrawRecord(getLogList);
    }
    void getTaskInfo(string jsonStr)
    {
        JsonData jd = LitJson.JsonMapper.ToObject(jsonStr);
        // Keeps the raw subscription list with "id" and "status"; setTaskInfo later joins it with
        // the detail records.
        taskList = jd["data"];
        List<int> TaskTypeIds = new List<int>();
        TaskTypeIds.Add(11);     
        HttpManager.Instance.RequestTaskDetail(0, 10, TaskTypeIds, true, setTaskInfo);
    }
    void setTaskInfo(string jsonStr)
    {
        JsonData jd = LitJson.JsonMapper.ToObject(jsonStr);
        // Joins list entries with detail records by id, keeps active (status 1) tasks in list
        // order, numbers them by "index" and picks selectInfo before painting the card.
        Dictionary<int, JsonData> temp = new Dictionary<int, JsonData>();
        Dictionary<string, bool> isCheak = new Dictionary<string, bool>();
        for (int i=0; i < taskList.Count; i++)
        {
            // Lookup set of list ids; a repeated id in the list throws on Add.
            isCheak.Add(taskList[i]["id"].ToString(), true);
        }
        for (int i = 0; i < jd["data"].Count; i++)
        {
    
            string key = jd["data"][i]["taskId"].ToString();
            if (isCheak.ContainsKey(key))
            {
                // Detail records whose taskId is not in the list are dropped.
                temp.Add(int.Parse(key), jd["data"][i]);
            }
            
        }
        taskState = temp;
        List<JsonData> temp1 = new List<JsonData>();
        for (int i = 0; i < taskList.Count; i++)
        {
            if (int.Parse(taskList[i]["status"].ToString())==1)
            {
                int id = int.Parse(taskList[i]["id"].ToString());
                if (temp.ContainsKey(id))
                {
                    // Copies progress fields onto the list entry so later code reads one object; a
                    // task without a detail record gets zero progress and visible, but no "ctime".
                    taskList[i]["finish"] = temp[id]["finish"];
                    taskList[i]["rate"] = temp[id]["rate"];
                    taskList[i]["gain"] = temp[id]["gain"];
                    taskList[i]["hidden"] = temp[id]["hidden"];
                    taskList[i]["ctime"] = temp[id]["ctime"];
                }
                else
                {
                    taskList[i]["finish"] =0;
                    taskList[i]["rate"] = 0;
                    taskList[i]["gain"] = 0;
                    taskList[i]["hidden"] = false;
                }
                // The position in temp1 becomes "index", which is the key into subscribeInfo.
                temp1.Add(taskList[i]);
            }
        }
        // Among visible tasks, the first finished-but-not-gained one wins while isGet is false,
        // otherwise the first visible task. Example: A visible and unfinished, B visible, finished
        // and ungained. A is taken as the fallback at j=0, then B replaces it at j=1 because
        // select is still false.
        bool select = false;
        selectInfo = null;
        for(int j=0;j<temp1.Count;j++)
        {
            temp1[j]["index"] = j;
            bool hidden = (bool)temp1[j]["hidden"];
            int gain = int.Parse(temp1[j]["gain"].ToString());
            int finish = int.Parse(temp1[j]["finish"].ToString());
           if (!hidden)
            {
                if (finish == 1 && gain == 0 && !isGet&& !select)
                {
                    selectInfo = temp1[j];
                    select = true;
                }
                if (selectInfo == null) selectInfo = temp1[j];
            }
            else
            {
                if (finish == 1 && gain == 1)
                {
                    // isGetRewards only sets isGet. A hidden task gained today replaces the choice
                    // when isGet is true, and isGet may already be true from an earlier task.
                    isGetRewards(temp1[j]);
                    if (isGet)
                    selectInfo = temp1[j];
                }
            }
        }
        setInfo();
    }
    void isGetRewards(JsonData info)
    {
        // Compares "yyyy-MM-dd" strings, so only the local calendar day matters; DateTime.Parse
        // reads ctime with the current culture.
        string now = System.DateTime.Now.ToString("yyyy-MM-dd");
        System.DateTime afterDT = System.DateTime.Parse(info["ctime"].ToString());
        string gain = afterDT.ToString("yyyy-MM-dd");
        if (now == gain)
        {
            isGet = true;
        }
    }
    void setInfo()
    {
        // Three card states: child1 when no "appointTime" is stored, child2 when not subscribed,
        // and child3 with progress and reward when subscribed and selectInfo exists.
        if (!PlayerInfo.Instance.isShowSubscribe) return;
        Transform item = itemPanel.GetChildByName("item6");
        if (PlayerPrefs.GetString("appointTime") == "")
        {
            item.GetChildByName("child1").gameObject.SetActive(true);
        }
        else
        {
            if (!PlayerInfo.Instance.isGetSubscribe)
            {
                item.GetChildByName("child2").gameObject.SetActive(true);
            }
            else
            {
                // Leaves child3 hidden when setTaskInfo found no task to show.
                if (selectInfo == null) return;
                item.GetChildByName("child3").gameObject.SetActive(true);
                int num = int.Parse(selectInfo["gain"].ToString());
                int num1 = int.Parse(selectInfo["finish"].ToString());
                // All three markers are cleared first so that one shows: ytx when finished and
                // gained, tx when finished only, qwc otherwise.
                item.GetChildByName("child3").GetChildByName("tx").gameObject.SetActive(false);
                item.GetChildByName("child3").GetChildByName("ytx").gameObject.SetActive(false);
                item.GetChildByName("child3").GetChildByName("qwc").gameObject.SetActive(false);
                if (num1 == 1 && num == 1)
                {
                    item.GetChildByName("child3").GetChildByName("ytx").gameObject.SetActive(true);
                }
                else if(num1 == 1)
                {
                    item.GetChildByName("child3").GetChildByName("tx").gameObject.SetActive(true);
                }
                else
                {
                    item.GetChildByName("child3").GetChildByName("qwc").gameObject.SetActive(true);
                }
              
                if (!PlayerInfo.Instance.isGetSubscribe) return;
                var txt1 = item.GetChildByName("txt1");
                var txt2 = item.GetChildByName("txt2");

                int level = int.Parse(PlayerInfo.Instance.getUserData("level"));
                // "subTasks" and "rewards" hold JSON text and are parsed again; the first subtask
                // value is the required level. Example: value 5 at level 3 shows "(3/5)".
                int index1 = int.Parse(LitJson.JsonMapper.ToObject(selectInfo["subTasks"].ToString())[0]["value"].ToString());
                int lessVideo = int.Parse(subscribeInfo[selectInfo["index"].ToString()]);//视频
                txt1.GetComponent<TMPro.TextMeshProUGUI>().text = "1.职称升到LV." + index1 + "(" + level + "/" + index1 + ")";
                txt2.GetComponent<TMPro.TextMeshProUGUI>().text = "2.观看视频" + lessVideo + "次(" + videoNum + "/" + lessVideo + ")";

                // The first reward value is shown as the card's amount.
                float gold = float.Parse(LitJson.JsonMapper.ToObject(selectInfo["rewards"].ToString())[0]["value"].ToString());              
                item.GetChildByName("gold").GetComponent<TMPro.TextMeshProUGUI>().text = gold + "元";

            }
            

        }
    }
    void getLogList(string jsonStr)
    {        
        JsonData jd = LitJson.JsonMapper.ToObject(jsonStr);
        // Last step of the tier chain; withdrawTaskInfo and withdrawTaskList are complete when
        // setWithdrawList runs.
        logInfo = jd["data"];     
        setWithdrawList();       
    }
    bool isCheakLog(int choose)
    {     
        // Returns true if any record has this "choose" and the tier's withdraw_limit is not -1.
        // Example: limit "2"→"1" with a record of choose 2 gives true, and "-1" gives false. With
        // no records it returns false without reading withdraw_limit.
        for(int i=0;i< logInfo.Count; i++)
        {
            JsonData item = logInfo[i];
            int limit = int.Parse(withdraw_limit[choose.ToString()]);
            if (int.Parse(item["choose"].ToString()) == choose&&limit!=-1)
            {
                return true;
            }
        }
        return false;
    }
    void setMoney()//设置金币数量
    {
      // PlayerInfo.gold is shown to two decimals with the 元 suffix.
      myPanel.GetChildByName("txt").GetComponent<TMPro.TextMeshProUGUI>().text=StaticFunction.Instance.FormatFloatDot2(PlayerInfo.Instance.gold)+"元";
    }
    void setWithdrawList()//初始化提现档位
    {
        int level = int.Parse(PlayerInfo.Instance.getUserData("level"));
       
        // Tiers 1 to 4 map to children "item1".."item4" and use the same string key in
        // withdrawList, withdrawLevel and withdraw_limit, so every table needs all four keys.
        for (int i = 1; i <= 4; i++)
        {
            Transform item = itemPanel.GetChildByName("item"+ i);//提现档位item
            float gold = float.Parse(withdrawList[i.ToString()]);//档位价格
            item.GetChildByName("icon").GetChildByName("txt").GetComponent<TMPro.TextMeshProUGUI>().text=gold + "元";
            bool isLog = isCheakLog(i);//是否只能领取一次        
            // print false paints the tier as already withdrawn: its task chain has no current task
            // ("-1") or the current task is gained.
            bool print = true;
            JsonData taskInfo = null;
            JsonData taskInfo1 = null;
            if (withdrawTask.ContainsKey(i.ToString()))
            {
             // Picks the current task of the tier's chain; its list entry relabels the tier with
             // "title" and "content".
             string taskId=   getNowTaskId(withdrawTask[i.ToString()]);
                if (i == 5 && taskId == "-1")
                {
                    item.gameObject.SetActive(false);
                    continue;
                }
                if (taskId == "-1")
                {
                    print = false;
                }
                else
                {
                taskInfo = withdrawTaskInfo[taskId];
                if (i == 5)
                {
                    bool hidden = (bool)taskInfo["hidden"];
                    int gainState = int.Parse(taskInfo["gain"].ToString());
                    if (hidden||gainState==1)
                    {
                        item.gameObject.SetActive(false);
                        continue;

                    }
                }
                taskInfo1 = withdrawTaskList[taskId];
                int gain = int.Parse(taskInfo["gain"].ToString());
                if (gain==1) print = false;
                item.GetChildByName("txt2").GetComponent<TMPro.TextMeshProUGUI>().text = taskInfo1["title"].ToString();
                item.GetChildByName("icon").GetChildByName("txt").GetComponent<TMPro.TextMeshProUGUI>().text = taskInfo1["content"].ToString()+"元";
                }

            }
            // All four state markers are cleared so that at most one is turned on below.
            item.GetChildByName("tx").gameObject.SetActive(false);
            item.GetChildByName("ytx").gameObject.SetActive(false);
            item.GetChildByName("wmz").gameObject.SetActive(false);
            item.GetChildByName("qwc").gameObject.SetActive(false);
            int limitLevel = int.Parse(withdrawLevel[i.ToString()]);//档位提现等级
            // The balance is checked against the tier price from withdrawList, not against the
            // relabelled task amount.
            if (PlayerInfo.Instance.gold >= gold)
            {
                // Used one-time tiers and finished chains show ytx; tier 1 keeps its bar as it is.
                if (isLog||!print)
                                {
                    item.GetChildByName("ytx").gameObject.SetActive(true);
                    if (i != 1)
                    {
                        item.GetChildByName("bar").GetComponent<Scrollbar>().size = 1;
                        item.GetChildByName("num").GetComponent<TMPro.TextMeshProUGUI>().text = "100%";
                    }
                }
                else
                {              
                        if (withdrawTask.ContainsKey(i.ToString()))
                        {
                            // Same taskId as above, since nothing changes in between, so info and
                            // taskInfo are the same record.
                            string taskId = getNowTaskId(withdrawTask[i.ToString()]);
                            JsonData info = withdrawTaskInfo[taskId];
                            int num = int.Parse(info["finish"].ToString());
                            int num1 = int.Parse(info["gain"].ToString());
                            // tx needs the task finished, not gained and the level reached. The
                            // bar shows "rate" as a fraction: rate 45 gives size 0.45 and "45%".
                            if (num == 1 && num1 == 0 && level >= limitLevel)
                            {
                                item.GetChildByName("tx").gameObject.SetActive(true);
                                item.GetChildByName("bar").GetComponent<Scrollbar>().size = 1;
                                item.GetChildByName("num").GetComponent<TMPro.TextMeshProUGUI>().text = "100%";
                            }
                            else if (num1 == 1)
                            {
                                item.GetChildByName("ytx").gameObject.SetActive(true);
                                item.GetChildByName("bar").GetComponent<Scrollbar>().size = 1;
                                item.GetChildByName("num").GetComponent<TMPro.TextMeshProUGUI>().text = "100%";
                            }
                            else
                            {
                                if (level >= limitLevel)
                                {
                                    item.GetChildByName("qwc").gameObject.SetActive(true);
                                   item.GetChildByName("bar").GetComponent<Scrollbar>().size = int.Parse(taskInfo["rate"].ToString()) / 100.0f;
                                     item.GetChildByName("num").GetComponent<TMPro.TextMeshProUGUI>().text = taskInfo["rate"].ToString() + "%";
                                    
                                }
                                else
                                {
                                    item.GetChildByName("qwc").gameObject.SetActive(true);
                                    // Below the tier level, the bar and the level hint txt3 change
                                    // only when limitLevel is above 1.
                                    if (limitLevel > 1)
                                    {
                              item.GetChildByName("bar").GetComponent<Scrollbar>().size = int.Parse(taskInfo["rate"].ToString()) / 100.0f;
                                        item.GetChildByName("num").GetComponent<TMPro.TextMeshProUGUI>().text = taskInfo["rate"].ToString() + "%";
                                        
                              item.GetChildByName("txt3").GetComponent<TMPro.TextMeshProUGUI>().text = "需等级达到" + limitLevel + "级(" + level + "/" + limitLevel + ")";
                                    }
                                }

                            }
                        }
                        else
                        {
                            // A tier without tasks depends on level alone.
                            if (level >= limitLevel)
                            {
                                item.GetChildByName("tx").gameObject.SetActive(true);
                            }
                            else
                            {
                                item.GetChildByName("qwc").gameObject.SetActive(true);
                            }
                        }
                  
                }
            }
            else
            {
                // With too little balance, progress and txt2 are hidden and txt1 with wmz is
                // shown.
                item.GetChildByName("bar").gameObject.SetActive(false);
                item.GetChildByName("num").gameObject.SetActive(false);
                item.GetChildByName("txt2").gameObject.SetActive(false);
                item.GetChildByName("txt1").gameObject.SetActive(true);
                item.GetChildByName("wmz").gameObject.SetActive(true);
            }

        }
        // isNewGuide runs here only when the subscription card is shown; otherwise the method
        // returns first.
        if (PlayerInfo.Instance.isShowSubscribe)
        {
            itemPanel.GetChildByName("item6").gameObject.SetActive(true);
        }
        else
        {
            itemPanel.GetChildByName("item6").gameObject.SetActive(false);
            return;
        }
        isNewGuide();
    }
    public void onOpenVideo()
    {
        // Records a BI event, destroys this panel through onClose (which may finish guide step 4)
        // and then plays a rewarded video.
        Dictionary<string, object> param = new Dictionary<string, object> { { "daily_withdraw_2", (object)1 } };
        BIManager.Instance.Track(BIEventName.daily_withdraw_2.ToString(), param);
        onClose();
        NBMediationManager.Instance.ShowRewardedVideo(ShowRewardedVideoType.None, null);
    }
    /// <summary>
    /// 极速提现
    /// </summary>
    public void onClickFast()
    {
        // 10000 is the value that sends onBtn down the subscription path.
        selectIndex = 10000;
        onBtn();
    }
    public void onClickWithdraw(int index)
    {
        // Pre-checks a tier click and stops with a tip on any of these: tier 1 for an account that
        // already withdrew, a logged one-time tier, a chain with no current task or a gained task,
        // or an unfinished task. At guide step 3 the guide advances before any check.
        if (PlayerInfo.Instance.newGuideIndex == 3)
        {
            isNewGuide();
        }
        if (bool.Parse(PlayerInfo.Instance.getUserData("iswithdraw")) && index == 1)
        {
            MainUIManager.Instance.ShowTips("只限新人可提取哦！");
            return;
        }
        if (isCheakLog(index))
        {
            MainUIManager.Instance.ShowTips("只能提取一次哦！");
            return;
        }
        // Set before the task checks, so a rejected click still leaves this tier selected.
        selectIndex = index;
        if (withdrawTask.ContainsKey(index.ToString()))
        {
            string taskId= getNowTaskId(withdrawTask[index.ToString()]);
            if (taskId == "-1")
            {
                MainUIManager.Instance.ShowTips("当前档位已提现！");
                return;
            }
            JsonData info = withdrawTaskInfo[taskId];
            int gain = int.Parse(info["gain"].ToString());
            int finish = int.Parse(info["finish"].ToString());
            if (gain == 1)
            {
                MainUIManager.Instance.ShowTips("当前档位已提现！");
                return;
            }
            if (finish == 0)
            {
                MainUIManager.Instance.ShowTips("条件未满足！");
                return;
            }
            
        }
        // onBtn repeats the balance, level and log checks, possibly on a remapped tier.
        onBtn();
    }
    public void onUpBtn()
    {
        // Loads the prefab from Resources and parents it under this panel with worldPositionStays
        // false, then resets position and scale.
        GameObject up = Instantiate(Resources.Load("Prefabs/MainUI/subscribe/UIUpLvel") as GameObject);
        up.transform.SetParent(transform, false);
        up.transform.localPosition = new Vector3(0, 0, 0);
        up.transform.localScale = new Vector3(1, 1, 1);
    }
    public void onWinxinBtn()
    {
        // At guide step 2, pressing bind advances the guide first.
        if (PlayerInfo.Instance.newGuideIndex == 2)
        {
            isNewGuide();
        }
        if (PlayerInfo.Instance.wxopenId != "")
        {
            AlertManager.Instance.ShowTips("您已绑定过微信！");
            return;
        }
        // The bind result arrives through the WeiXinBindSuccess message, not as a return value.
        WeChatManager.Instance.WeChatLogin();
    }

    void getReward()
    {
        // selectInfo's "id" is a list id; taskState maps it to the detail record whose own "id"
        // RequestTaskGain takes. A task with no detail record throws KeyNotFoundException.
        int taskType = int.Parse(selectInfo["id"].ToString());
        int taskId = int.Parse(taskState[taskType]["id"].ToString());
        HttpManager.Instance.RequestTaskGain(taskId, 0, getTaskAward);
    }
    void getTaskAward(string jsonStr)
    {
        // The response is parsed but not read, and the card is not repainted after the tip.
        LitJson.JsonMapper.ToObject(jsonStr);
        MainUIManager.Instance.ShowTips("提现成功，极速审批中！");
      
    }
    public void onOpenLog()//点击记录
    {
        // logInfo is null until getLogList has run.
        if (logInfo.Count < 1)
        {
            MainUIManager.Instance.ShowTips("暂无提现记录！");
            return;
        }
        logPanel.gameObject.SetActive(true);        
        // Destroy takes effect only at the end of the frame, so childCount stays fixed in the
        // loop. DetachChildren then removes the old rows from logContent at once, so they are not
        // laid out beside the new ones.
        for (int i = 0; i < logContent.childCount; i++)
        {
            Destroy(logContent.GetChild(i).gameObject);
        }
        logContent.DetachChildren();
        for (int i = 0; i < logInfo.Count; i++)
        {
            JsonData jd = logInfo[i];
            // Each row is a clone of logItem, activated after parenting.
            Transform newitem = GameObject.Instantiate(logItem);
            newitem.transform.SetParent(logContent);
            newitem.transform.localPosition = new Vector3(0, 0, 0);
            newitem.transform.localScale = new Vector3(1, 1, 1);
            newitem.gameObject.SetActive(true);
            var time_txt = newitem.GetChildByName("time");
            var num_txt = newitem.GetChildByName("num");
            var state_txt = newitem.GetChildByName("state");
            time_txt.GetComponent<TMPro.TextMeshProUGUI>().text = jd["createTime"].ToString();
            num_txt.GetComponent<TMPro.TextMeshProUGUI>().text = jd["totalAmount"] + "元";
            // payState 0 shows unprocessed. Otherwise a record with an "errorCode" key shows its
            // "errorMsg" in place of processed; JsonData is cast to IDictionary to test for the
            // key.
            if (int.Parse(jd["payState"].ToString()) != 0)
            {
                if (((IDictionary)jd).Contains("errorCode"))
                {
                    state_txt.GetComponent<TMPro.TextMeshProUGUI>().text = jd["errorMsg"].ToString();
                }
                else
                {
                    state_txt.GetComponent<TMPro.TextMeshProUGUI>().text = "已处理";
                }
            }
            else
            {
                state_txt.GetComponent<TMPro.TextMeshProUGUI>().text = "未处理";
            }

        }
    }
    public void onBtn()
    {
        // isClose false means a submit is still waiting on findWithdraw or success.
        if (!isClose)
        {
            MainUIManager.Instance.ShowTips("申请已提交！");
            return;
        }
        int level = int.Parse(PlayerInfo.Instance.getUserData("level"));
        float gold = PlayerInfo.Instance.gold; 
        if (PlayerInfo.Instance.wxopenId == "")
        {
            MainUIManager.Instance.ShowTips("需要绑定微信哦！");
            return;
        }
        if (selectIndex == 10000)
        {
            // The reward is multiplied by price_scale before the balance check: a reward of 0.3
            // with price_scale 100 needs gold of at least 30.
            float num1 =float.Parse(LitJson.JsonMapper.ToObject(selectInfo["rewards"].ToString())[0]["value"].ToString()) ;
            num1 = price_scale * num1;
            int limit = int.Parse(LitJson.JsonMapper.ToObject(selectInfo["subTasks"].ToString())[0]["value"].ToString());
            int lessVideo = int.Parse(subscribeInfo[selectInfo["index"].ToString()]);//视频
            int gain = int.Parse(selectInfo["gain"].ToString());
            int finish = int.Parse(selectInfo["finish"].ToString());
            // Checks run in order: balance, videos watched, level, unfinished, already gained.
            // Only then does getReward send the gain.
            if (num1 > gold)
            {
                MainUIManager.Instance.ShowTips("余额不足，无法提现！");
                return;
            }
            if (lessVideo > videoNum)
            {
                MainUIManager.Instance.ShowTips("视频观看次数不足！");
                return;
            }
            if (limit > level)
            {
                MainUIManager.Instance.ShowTips("没有达到提现等级！");
                return;
            }
            if (finish != 1&&gain==0)
            {
                MainUIManager.Instance.ShowTips("未达成领取条件哦！");
                return;
            }
            if (finish == 1 && gain == 1)
            {
                MainUIManager.Instance.ShowTips("提现申请已经提交，等待处理！");
                return;
            }
            getReward();
            return;

        }
        bool withdraw = bool.Parse(PlayerInfo.Instance.getUserData("iswithdraw"));
        float chooseMoney = float.Parse(withdrawList[selectIndex.ToString()]);//消耗
        // Reset so that a remap from an earlier submit does not reach findWithdraw.
        lastSelectIndex = -1;
        if (withdrawTask.ContainsKey(selectIndex.ToString()))
        {
            string taskId= getNowTaskId(withdrawTask[selectIndex.ToString()]);
            // Example: tier 3's current task "102" with taskId_withdraw "102"→"6" gives
            // lastSelectIndex 3, selectIndex 6 and price withdrawList["6"]. The checks below then
            // apply to tier 6.
            if (taskId_withdraw.ContainsKey(taskId))
            {
                lastSelectIndex = selectIndex;
                selectIndex = int.Parse(taskId_withdraw[taskId]);
                chooseMoney = float.Parse(withdrawList[selectIndex.ToString()]);
            }

        }
        Debug.Log(chooseMoney + "+++++++++++++" + lastSelectIndex);
        if (withdraw && selectIndex == 1)
        {
            MainUIManager.Instance.ShowTips("只限新人可提取哦！");
            return;
        }
        if (isCheakLog(selectIndex))
        {
            MainUIManager.Instance.ShowTips("只能提取一次哦！");
            return;
        }
        if (selectIndex == -1)
        {
            MainUIManager.Instance.ShowTips("请选择提现额度！");
            return;
        }
        if (gold < chooseMoney)
        {
            MainUIManager.Instance.ShowTips("余额不足！");
            return;
        }
        int limitLevel = int.Parse(withdrawLevel[selectIndex.ToString()]);
        if (limitLevel > level)
        {
            MainUIManager.Instance.ShowTips("达到" + limitLevel + "级才可以提现哦！");
            return;
        }
        // Blocks further submits until findWithdraw or success sets the flag back.
        isClose = false;       
        HttpManager.Instance.RequestFindWithdraw(selectIndex,chooseMoney);
    }
    void findWithdraw(params object[] paramList)
    {
        // Handles the server's answer to RequestFindWithdraw. A non-200 code releases the submit
        // guard and shows the server's "msg".
        LitJson.JsonData jd = (LitJson.JsonData)paramList[0];
        if (int.Parse(jd["code"].ToString()) != 200)
        {
            isClose = true;
            MainUIManager.Instance.ShowTips(jd["msg"].ToString());
            return;
        }
        int choose = selectIndex;
        // The pressed tier decides whether a task is gained first. A task-bound tier gains its
        // current task and taskGain creates the apply, while a plain tier applies at once. The
        // apply always uses selectIndex and its price.
        if (lastSelectIndex != -1) choose = lastSelectIndex;
        if (withdrawTask.ContainsKey(choose.ToString()))
        {
            string taskId= getNowTaskId(withdrawTask[choose.ToString()]);
         JsonData info= withdrawTaskInfo[taskId];
         
            HttpManager.Instance.RequestTaskGain(int.Parse(info["id"].ToString()),0,taskGain);
        }
        else
        {
            float chooseMoney = float.Parse(withdrawList[selectIndex.ToString()]);
            HttpManager.Instance.RequestCreateWithDrawApply(selectIndex, chooseMoney);
        }
    }
    void taskGain(string jsonStr)
    {
        // The gain response is not read; the apply is created for the selected, possibly remapped,
        // tier.
        float chooseMoney = float.Parse(withdrawList[selectIndex.ToString()]);
        HttpManager.Instance.RequestCreateWithDrawApply(selectIndex, chooseMoney);
    }
    void success(params object[] paramList)
    {
        LitJson.JsonData info = (LitJson.JsonData)paramList[0];
        int code = int.Parse(info["code"].ToString());
        // The guard is released for any code. -1 shows the server's message and 1001 the level
        // tip; other failures show nothing.
        isClose = true;
        if (code != 200)
        {
            if (code == -1)
            {
                MainUIManager.Instance.ShowTips(info["msg"].ToString());
            }
            else if (code == 1001)
            {
                MainUIManager.Instance.ShowTips("等级不足");
            }
            return;
        }
        // Deducts the amount the server returns in data.num, not the local tier price.
        PlayerInfo.Instance.setGold(-float.Parse(info["data"]["num"].ToString()));
        setMoney();
        if (selectIndex == 1)
        {
            MainUIManager.Instance.ShowTips("提现成功！");
            // Marks the account as having withdrawn, which blocks tier 1 in onClickWithdraw and
            // onBtn.
            PlayerInfo.Instance.userInfo["iswithdraw"] = true;
        }
        else
        {
            MainUIManager.Instance.ShowTips("提现成功，极速审批中！");
        }
        // Only the gold display is refreshed; the tiers are not repainted.
        MainPanelController.Instance.updateGold();//刷新金币
    }
  
    void WeiXinBindSuccess(params object[] paramList)
    {
        // Repaints the bind state from the now-set wxopenId and refreshes the head icon.
        updateWxState();
        MainPanelController.Instance.updateHeadIcon();
    }
    void isNewGuide()
    {
        // Steps PlayerInfo.newGuideIndex by one per call. -1 is done. 1 goes to 3 with the
        // withdraw tip if already bound, else to 2 with the bind tip. 2 goes to 3. 3 goes to 4
        // with the subscription tip when the card shows and no appointTime is stored, else
        // finishes. 4 finishes.
        if (PlayerInfo.Instance.newGuideIndex != -1)
        {
            newGuide.gameObject.SetActive(true);
        }
        else
        {
            newGuide.gameObject.SetActive(false);
            return;
        }
         Transform wxTip = newGuide.GetChildByName("wx1");
        Transform withdrawTip = newGuide.GetChildByName("itemPanel1").GetChildByName("ScrollView").GetChildByName("Viewport").GetChildByName("Content").GetChildByName("item1").GetChildByName("item");
        Transform subscribeTip = newGuide.GetChildByName("itemPanel1").GetChildByName("ScrollView").GetChildByName("Viewport").GetChildByName("Content").GetChildByName("item6").GetChildByName("item");
        // All three tips are hidden so that at most one shows.
        wxTip.gameObject.SetActive(false);
        withdrawTip.gameObject.SetActive(false);
        subscribeTip.gameObject.SetActive(false);
        if (PlayerInfo.Instance.newGuideIndex == 1)
        {
            if (PlayerInfo.Instance.wxopenId != "")
            {
                PlayerInfo.Instance.newGuideIndex = 3;
                withdrawTip.gameObject.SetActive(true);
            }
            else
            {  
                PlayerInfo.Instance.newGuideIndex = 2;
                wxTip.gameObject.SetActive(true);
            }
        }
        else if (PlayerInfo.Instance.newGuideIndex == 2)
        {
            wxTip.gameObject.SetActive(false);
            withdrawTip.gameObject.SetActive(true);
            PlayerInfo.Instance.newGuideIndex = 3;
        }
        else if(PlayerInfo.Instance.newGuideIndex == 3)
        {
            if (!PlayerInfo.Instance.isShowSubscribe)
            {
                PlayerInfo.Instance.newGuideIndex = -1;
                // Finishing stores "isNewGuide"=1 in PlayerPrefs and hides the overlay.
                PlayerPrefs.SetInt("isNewGuide", 1);
                newGuide.gameObject.SetActive(false);
            }
            else
            {
                if (PlayerPrefs.GetString("appointTime") == "")
                {
                    withdrawTip.gameObject.SetActive(false);
                    subscribeTip.gameObject.SetActive(true);
                    PlayerInfo.Instance.newGuideIndex = 4;
                }
                else
                {
                    PlayerInfo.Instance.newGuideIndex = -1;
                    PlayerPrefs.SetInt("isNewGuide", 1);
                    newGuide.gameObject.SetActive(false);
                }
            }
        }else if (PlayerInfo.Instance.newGuideIndex == 4)
        {
            PlayerInfo.Instance.newGuideIndex = -1;
            PlayerPrefs.SetInt("isNewGuide", 1);
            newGuide.gameObject.SetActive(false);
        }
    }
    string getNowTaskId(string s)
    {
        // Walks the ids in order and returns the first current one: visible and not gained, or
        // finished and gained today (visible or hidden). Example "[101-102]": 101 gained yesterday
        // is skipped and 102, not gained, is returned. Returns "-1" when none qualifies; every id
        // must be a key in withdrawTaskInfo.
        string chooseId = "-1";
        List<int> temp = getArr(s, '-');
       
        for (int i = 0; i < temp.Count; i++)
        {
            Debug.Log("******11****"+temp[i]);
            JsonData info = withdrawTaskInfo[temp[i].ToString()];
            bool hidden = (bool)info["hidden"];
            int gain = int.Parse(info["gain"].ToString());
            int finish = int.Parse(info["finish"].ToString());
            bool isGetMoney = isGain(info);
            if (!hidden)
            {
                if (finish == 1 && gain == 1  && isGetMoney)
                {
                    return info["taskId"].ToString();
                }
                else if (gain != 1)
                {
                    return info["taskId"].ToString();
                }
            }
            else
            {
                if (finish == 1 && gain == 1 && isGetMoney)
                {
                    return info["taskId"].ToString();
                }
            }
        }
        return chooseId;
    }
    bool isGain(JsonData info)
    {
        // Same day test as isGetRewards, but it returns the result instead of setting isGet.
        string now = System.DateTime.Now.ToString("yyyy-MM-dd");

        System.DateTime afterDT = System.DateTime.Parse(info["ctime"].ToString());
        string result = afterDT.ToString("yyyy-MM-dd");
        if (now == result)
        {
            return true;

        }
        return false;
    }
    List<int> getArr(string s, char s1 = ',')
    {
        // Drops the first and last characters, splits on s1 and parses each piece: "[101-102]"
        // with '-' gives 101 and 102. An empty or non-numeric piece throws FormatException, and a
        // string under two characters throws from Remove.
        List<int> idArr = new List<int>();
        string newS = s.Remove(0, 1);
        string[] arr = newS.Remove(newS.Length - 1, 1).Split(s1);
        for (int i = 0; i < arr.Length; i++)
        {
            idArr.Add(int.Parse(arr[i]));
        }
        return idArr;
    }
    public void goToStage()
    {
        // Records a BI event and starts the game through MainPanelController; the panel is not
        // closed here.
        Dictionary<string, object> param = new Dictionary<string, object> { { "daily_withdraw_3", (object)1 } };
        BIManager.Instance.Track(BIEventName.daily_withdraw_3.ToString(), param);
        MainPanelController.Instance.OnButtonStartClick();
    }
    // Update is called once per frame
    void Update()
    {
    }
    public void onCloseLog()
    {
        logPanel.gameObject.SetActive(false);
    }
    public void onClose()//关闭自己
    {
        // At guide step 4, closing finishes the guide and sets PlayerInfo.isNewGuide.
        if (PlayerInfo.Instance.newGuideIndex == 4)
        {
            isNewGuide();
            PlayerInfo.Instance.isNewGuide = true;
        }     
        Destroy(this.gameObject);
    }
    private void OnButtonServiceClick()
    {
        MainPanelController.Instance.ShowServicePanel();
    }
    private void OnButtonPolicyClick()
    {
        MainPanelController.Instance.ShowPolicyPanel();
    }
    private void OnDestroy()
    {
        // Removes the handlers registered in Awake and the listeners added in Start, so a
        // destroyed panel gets no further messages or clicks.
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.withdraw_create, success);
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.WeiXinBindSuccess, WeiXinBindSuccess);
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.findWithdraw, findWithdraw);
        buttonService.onClick.RemoveListener(OnButtonServiceClick);
        buttonPolicy.onClick.RemoveListener(OnButtonPolicyClick);
    }
}
