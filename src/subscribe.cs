/*
 * Drives the reservation popup, which shows one of three panels: yyPanel (not yet reserved),
 * yycgPanel (reserved) or txPanel (PlayerInfo.isGetSubscribe set). The choice comes from the
 * PlayerPrefs key "appointTime" and that flag. When the flag is set, init chains two HTTP calls:
 * the task list of type 11, then task details of types 17 and 11. setTaskInfo merges the details
 * into the active tasks, fills one itemPanel row per task and picks selectInfo, then setInfo
 * writes that task's level and video conditions. onBtn checks those conditions and requests the
 * reward. getTaskAward switches the panel to its claimed layout. isClick keeps a second reward
 * request from going out while one is pending.
 */
using System.Collections.Generic;
using LitJson;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

public class subscribe : MonoBehaviour
{
    public Transform yyPanel;
    public Transform yycgPanel;
    public Transform txPanel;
    public Transform itemPanel;

    /// <summary>
    /// Filled from the "oneyuan" config. It is keyed by a task's row index as a string, and the
    /// value is parsed as the number of videos that row requires.
    /// </summary>
    private Dictionary<string, string> subscribeInfo = new Dictionary<string, string>();

    private string appointTime;
    private JsonData taskList;
    private JsonData selectInfo;

    /// <summary>
    /// Maps task id to its detail record. onBtn reads the record's own "id" from here for the
    /// reward request.
    /// </summary>
    private Dictionary<int, JsonData> taskState = new Dictionary<int, JsonData>();
    /// <summary>
    /// Maps task id string to its itemPanel row, so getTaskAward can mark the row returned by the
    /// server.
    /// </summary>
    private Dictionary<string, Transform> task_ui = new Dictionary<string, Transform>();
    /// <summary>
    /// Becomes true when a claimed task's ctime falls on today's date. Nothing in this class sets
    /// it back to false.
    /// </summary>
    private bool isGet;
    private bool isClick;
    /// <summary>
    /// Comes from the detail record whose taskId is not in the task list. If there are several such
    /// records, the last one wins.
    /// </summary>
    private int videoNum;

    // Start is called before the first frame update
    void Start()
    {
        init();
    }

    private void init() {
        yyPanel.gameObject.SetActive(false);
        yycgPanel.gameObject.SetActive(false);
        txPanel.gameObject.SetActive(false);

        string jsonStr = PlayerInfo.Instance.gameCfg["oneyuan"].ToString();
        subscribeInfo = PlayerInfo.Instance.getCfgData(jsonStr);


        // GetString returns an empty string when the key is missing, which means no reservation
        // has been made.
        appointTime = PlayerPrefs.GetString("appointTime");
        if (appointTime == "")
        {
            yyPanel.gameObject.SetActive(true);
        }
        else
        {
            // This local reads PlayerInfo's flag, not the isGet field.
            bool isGet = PlayerInfo.Instance.isGetSubscribe;
            if (isGet)
            {
                txPanel.gameObject.SetActive(true);
            }
            else
            {
                yycgPanel.gameObject.SetActive(true);
            }
        }

        // Without the flag no task data is requested, so setTaskInfo and setInfo never run and
        // selectInfo stays null.
        if (!PlayerInfo.Instance.isGetSubscribe)
        {
            return;
        }


        List<int> taskTypeList = new List<int>();
        taskTypeList.Add(11);
        HttpManager.Instance.RequestTaskList(0, 10, taskTypeList, true, getTaskInfo);

        // Reward clicks are allowed only once the task requests have been sent.
        isClick = true;
    }


    private void getTaskInfo(string jsonStr) {
        JsonData jb = JsonMapper.ToObject(jsonStr);
        // The task array must be stored before the detail request, because setTaskInfo, its
        // callback, reads it.
        taskList = jb["data"];

        List<int> taskTypeList = new List<int>();
        taskTypeList.Add(17); //预约奖励
        taskTypeList.Add(11); //大红包保底任务

        HttpManager.Instance.RequestTaskDetail(0, 10, taskTypeList, true, setTaskInfo);
    }

    private void setTaskInfo(string jsonStr) {
        JsonData jb = JsonMapper.ToObject(jsonStr);

        Dictionary<int, JsonData> record = new Dictionary<int, JsonData>();

        // 任务 + 视频
        Dictionary<string, bool> jsonData = new Dictionary<string, bool>();
        // Set of task ids, used to tell task detail records apart from the record that carries the
        // video count.
        for (int i = 0; i < taskList.Count; i++)
        {
            jsonData.Add(taskList[i]["id"].ToString(), true);
        }

        //设置任务状态 task = [ {{task} , { state } ] 
        for (int i = 0; i < jb["data"].Count; i++)
        {
            string taskid = jb["data"][i]["taskId"].ToString();
            if (jsonData.ContainsKey(taskid))
            {
                // Detail records are keyed by numeric task id; int.Parse fails on a non-numeric
                // id.
                record.Add(int.Parse(taskid), jb["data"][i]);
            }
            else {
                videoNum = int.Parse(jb["data"][i]["totalFinishNum"].ToString());
            }
        }

        taskState = record;

        List<JsonData> infos = new List<JsonData>();


        for (int i = 0; i < taskList.Count; i++)
        {
            // Only tasks with status 1 are shown. Each gets its progress fields copied from the
            // matching detail record, or zeros and hidden = false when no record exists.
            int ttype = int.Parse(taskList[i]["status"].ToString());
            if (ttype == 1)
            {
                int tid = int.Parse(taskList[i]["id"].ToString());
                if (record.ContainsKey(tid))
                {
                    taskList[i]["finish"] = record[tid]["finish"];
                    taskList[i]["rate"] = record[tid]["rate"];
                    taskList[i]["gain"] = record[tid]["gain"];
                    taskList[i]["hidden"] = record[tid]["hidden"];
                    taskList[i]["ctime"] = record[tid]["ctime"];
                }
                else
                {
                    taskList[i]["finish"] = 0;
                    taskList[i]["rate"] = 0;
                    taskList[i]["gain"] = 0;
                    taskList[i]["hidden"] = false;
                }

                infos.Add(taskList[i]);
            }
        }

        // 是否有预约余额
        bool uTxFlag = false;
        // Row i uses the child named "item" + i, so itemPanel needs one such child for each active
        // task, in list order.
        for (int i = 0; i < infos.Count; i++)
        {
            Transform item = itemPanel.GetChildByName("item" + i);

            Transform txt = item.GetChildByName("txt");
            Transform icon = item.GetChildByName("icon");
            Transform n1 = item.GetChildByName("n1");
            Transform n2 = item.GetChildByName("n2");
            Transform finish = item.GetChildByName("finish");
            // 配置文本
            txt.GetComponent<TextMeshProUGUI>().text = infos[i]["content"].ToString();
            // 设置n1 n2
            n1.GetComponent<TextMeshProUGUI>().text = (i + 1).ToString() + "天";
            n2.GetComponent<TextMeshProUGUI>().text = (i + 1).ToString() + "天";
            icon.gameObject.SetActive(false);
            n1.gameObject.SetActive(false);
            n2.gameObject.SetActive(false);

            bool hidden = (bool)infos[i]["hidden"];
            int gain = int.Parse(infos[i]["gain"].ToString());
            int finish1 = int.Parse(infos[i]["finish"].ToString());

            // Saves the row position so setInfo and onBtn can look up its video requirement in
            // subscribeInfo.
            infos[i]["index"] = i;
            task_ui.Add(infos[i]["id"].ToString(), item);
            // A hidden task shows as finished only once claimed, and becomes selected if it was
            // claimed today; otherwise it shows the n2 label.
            if (hidden)
            {
                if (finish1 == 1 && gain == 1)
                {
                    icon.gameObject.SetActive(true);
                    n1.gameObject.SetActive(true);
                    finish.gameObject.SetActive(true);
                    isGetRewards(infos[i]);
                    if (isGet)
                    {
                        selectInfo = infos[i];
                    }
                }
                else
                {
                    n2.gameObject.SetActive(true);
                }

            }
            else
            {
                // The first visible task that is finished but unclaimed becomes the selection, as
                // long as nothing was claimed today. For example, rows [finish 1, gain 0] and
                // [finish 0] select row 0, and row 1 then gets n2 because selectInfo is set.
                if (finish1 == 1 && gain == 0 && !uTxFlag && !isGet)
                {
                    icon.gameObject.SetActive(true);
                    n1.gameObject.SetActive(true);
                    selectInfo = infos[i];
                    uTxFlag = true;
                }
                else if (finish1 == 1 && gain == 1)
                {
                    // 已领取奖励
                    icon.gameObject.SetActive(true);
                    n1.gameObject.SetActive(true);
                    finish.gameObject.SetActive(true);
                    isGetRewards(infos[i]);
                }
                else if (isGet || selectInfo != null)
                {
                    n2.gameObject.SetActive(true);
                }
                else
                {
                    icon.gameObject.SetActive(true);
                    n1.gameObject.SetActive(true);
                }

                // If nothing has been picked yet, the current visible row is selected, whatever
                // its state.
                if (selectInfo == null)
                {
                    selectInfo = infos[i];
                }


            }

        }

        // Fallback when every row was hidden and none was claimed today.
        if (selectInfo == null && infos.Count > 0)
        {
            selectInfo = infos[0];
        }

        setInfo();
    }

    private void isGetRewards(JsonData info) {
        // Compares dates only, as yyyy-MM-dd strings, so any claim time earlier on the current day
        // sets isGet. ctime must be parseable by DateTime.Parse.
        string time1 = System.DateTime.Now.ToString("yyyy-MM-dd");
        System.DateTime cTime = System.DateTime.Parse(info["ctime"].ToString());
        string time2 = cTime.ToString("yyyy-MM-dd");

        if (time1 == time2) {
            isGet = true;
        }
    }

    private void setInfo() {

        if (!PlayerInfo.Instance.isGetSubscribe) {
            return; 
        }
        Transform c1 = txPanel.GetChildByName("condition").GetChildByName("txt1");
        Transform c2 = txPanel.GetChildByName("condition").GetChildByName("txt2");

        Transform n1 = txPanel.GetChildByName("condition").GetChildByName("num1");
        Transform n2 = txPanel.GetChildByName("condition").GetChildByName("num2");

        int level = int.Parse(PlayerInfo.Instance.getUserData("level"));
        // subTasks holds a JSON string, so it is parsed again; the first sub-task's value is the
        // required level.
        int level1 = int.Parse(JsonMapper.ToObject(selectInfo["subTasks"].ToString())[0]["value"].ToString());
        int video = int.Parse(subscribeInfo[selectInfo["index"].ToString()]);
     

        c1.GetComponent<TextMeshProUGUI>().text = "1.职称升到LV."+ level1;
        // Shows progress against the requirement, for example level 3 of 5 as "( 3 / 5 )".
        n1.GetComponent<TextMeshProUGUI>().text = "( " + level + " / " + level1 +" )";
        c2.GetComponent<TextMeshProUGUI>().text = "2.观看视频"+ video + "次";
        n2.GetComponent<TextMeshProUGUI>().text = "( "+videoNum+" / "+video+" )";
        // Applies the same post-claim layout that getTaskAward sets after a successful claim.
        if (isGet)
        {
            txPanel.GetChildByName("openWithdraw").gameObject.SetActive(true);
            txPanel.GetChildByName("up_btn").gameObject.SetActive(false);
            txPanel.GetChildByName("txt_1").gameObject.SetActive(true);
            txPanel.GetChildByName("condition").gameObject.SetActive(false);
            txPanel.GetChildByName("btn1").gameObject.SetActive(true);
            txPanel.GetChildByName("btn").gameObject.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
    }


    public void onAppoint()
    {
        // Any non-empty value marks the player as reserved for the next init.
        PlayerPrefs.SetString("appointTime", System.DateTime.Now.ToString());
        MainUIManager.Instance.ShowTips("预约成功！");
        MainPanelController.Instance.setSubscribe();

       
        var dic = new Dictionary<string, object>();
        dic.Add("redenvelope_appointment", 1);
        BIManager.Instance.Track(BIEventName.redenvelope_appointment.ToString(), dic);



        // During the new-player guide the popup closes and the guide flag is cleared; otherwise
        // the view switches to the reserved panel.
        if (PlayerInfo.Instance.isNewGuide)
        {
            onClose();
            PlayerInfo.Instance.isNewGuide = false;
        }
        else
        {
            yyPanel.gameObject.SetActive(false);
            yycgPanel.gameObject.SetActive(true);
        }
    }

    public void onBtn()
    {
        int level = int.Parse(PlayerInfo.Instance.getUserData("level"));
        int level1 = int.Parse(JsonMapper.ToObject(selectInfo["subTasks"].ToString())[0]["value"].ToString());

        int video = int.Parse(subscribeInfo[selectInfo["index"].ToString()]);
        int gain1 = int.Parse(selectInfo["gain"].ToString());
        int finish1 = int.Parse(selectInfo["finish"].ToString());
        // Checks run in order: finish and gain state, bound WeChat id, level, video count, then
        // the pending-click guard. Each failed check shows a tip and stops.
        if (finish1 != 1 && gain1 == 0)
        {
            MainUIManager.Instance.ShowTips("未达成领取条件哦！");
            return;
        }

        if (finish1 == 1 && gain1 == 1)
        {
            MainUIManager.Instance.ShowTips("提现申请已经提交，等待处理！");
            return;
        }

        if (PlayerInfo.Instance.wxopenId == "") {
            MainUIManager.Instance.ShowTips("需要绑定微信哦！");
            // Opening the withdraw popup also destroys this popup.
            onPpenWithdraw();
            return;
        }

        if (level < level1)
        {
            MainUIManager.Instance.ShowTips("等级需要达到" + level1 + "级");
            return;
        }
        if (video > videoNum)
        {
            MainUIManager.Instance.ShowTips("需要观看视频" + video + "次");
            return;
        }

        if (!isClick)
        {
            MainUIManager.Instance.ShowTips("点击过快！");
            return;
        }



        int taskId = int.Parse(selectInfo["id"].ToString());
        // The reward request uses the detail record's id, not the task id.
        int tid = int.Parse(taskState[taskId]["id"].ToString());

        // Stays false until getTaskAward runs, so repeated clicks meanwhile only show a tip.
        isClick = false;
        HttpManager.Instance.RequestTaskGain(tid, 0, getTaskAward);
    }

    private void getTaskAward(string jsonStr)
    {
        JsonData jb = JsonMapper.ToObject(jsonStr);
        int taskInfo = int.Parse(jb["data"]["taskId"].ToString());

        // The response's taskId picks the row to mark as finished.
        Transform item = task_ui[taskInfo.ToString()];


        item.GetChildByName("finish").gameObject.SetActive(true);

        txPanel.GetChildByName("openWithdraw").gameObject.SetActive(true);
        txPanel.GetChildByName("up_btn").gameObject.SetActive(false);
        txPanel.GetChildByName("txt_1").gameObject.SetActive(true);
        txPanel.GetChildByName("condition").gameObject.SetActive(false);
        txPanel.GetChildByName("btn1").gameObject.SetActive(true);
        txPanel.GetChildByName("btn").gameObject.SetActive(false);


        MainUIManager.Instance.ShowTips("提现成功，极速审批中！");
        isClick = true;
    }

    public void onUpBtn()
    {
        GameObject upPrefab = (GameObject)Instantiate(Resources.Load("Prefabs/MainUI/subscribe/UIUpLvel"));
        // Parented to this popup, so it is destroyed together with it.
        upPrefab.transform.SetParent(transform, false);
        upPrefab.transform.localPosition = new Vector3(0, 0, 0);
        upPrefab.transform.localScale = new Vector3(1, 1, 1);
    }

    public void onPpenWithdraw()
    {
        GameObject backPrefab = (GameObject)Resources.Load("Prefabs/MainUI/withdraw/UIWithdraw");
        // The withdraw popup is added before this popup destroys itself.
        MainUIManager.Instance.addPopupPanel(backPrefab);
        onClose();
    }
    


    public void onClose()
    {
        // Destroying the GameObject also removes any child popups created by onUpBtn.
        Destroy(gameObject);
    }

    private void OnDestroy()
    {

    }
}
