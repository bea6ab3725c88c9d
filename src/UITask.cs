/*
 * Shows a task panel with two tabs: tab 1 is the day tasks and tab 2 is the target tasks, each
 * with its own task ids from the game config. Selecting a tab requests that tab's task list once,
 * then chains a detail request. The two replies are merged into one row per active task, sorted so
 * claimable rows come first. Claiming a row sends a gain request, then a profit request, then
 * shows a rewarded video; the closed-video message opens an award panel with the stored amount.
 * lastIndex is shared by all handlers, and runForTab pins it to the requesting tab while a reply
 * is handled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using LitJson;
using QFramework;

public class UITask : MonoBehaviour, IMsgReceiver
{
    /// <summary>
    /// Template row, cloned once per task row in setTask and parented under Content1 or Content2.
    /// </summary>
    public Transform item;
    public Transform Content1;
    public Transform Content2;
    /// <summary>
    /// Holds the tab buttons rw_0/rw_1 (tab 1) and cj_0/cj_1 (tab 2), each with a "red" badge
    /// child. One of each pair is shown at a time, so badges are always set on both.
    /// </summary>
    public Transform topPanel;
    /// <summary>
    /// Raw "data" arrays from the list and detail replies. A non-null list means that tab's request
    /// has already been sent and answered.
    /// </summary>
    private JsonData dayTaskList;
    private JsonData targetTaskList;
    private JsonData dayTaskInfo;
    private JsonData targetTaskInfo;
    /// <summary>
    /// lastIndex records the selected tab, which claims belong to. List and detail replies are
    /// handled for the tab that requested them.
    /// </summary>
    private int lastIndex;//1-日常 2-目标
    /// <summary>
    /// Detail entries keyed by taskId, rebuilt by setTask. onBtn uses them to find the id sent to
    /// the server, and taskGain sets their "gain" to 1.
    /// </summary>
    private Dictionary<int, JsonData> dayKeyInfo = new Dictionary<int, JsonData>();
    private Dictionary<int, JsonData> targetKeyInfo = new Dictionary<int, JsonData>();

    /// <summary>
    /// Task ids parsed from the config strings; they are sent with every list and detail request
    /// for their tab.
    /// </summary>
    private List<int> day_task = new List<int>();
    private List<int> target_task = new List<int>();

    /// <summary>
    /// Rendered rows keyed by the list entry's id as a string, so taskGain can find the row a reply
    /// refers to.
    /// </summary>
    Dictionary<string, Transform> day_ui = new Dictionary<string, Transform>();
    Dictionary<string, Transform> target_ui = new Dictionary<string, Transform>();
    /// <summary>
    /// Tab number to the count of rows rendered as claimable. setTask increments it, taskGain
    /// decrements it, and it decides whether the red badges stay on.
    /// </summary>
    Dictionary<int, int> taskState = new Dictionary<int, int>();

	void Start ()
    {
        // Paired with the unregister in OnDestroy; videoOver relies on gold having been set by
        // profitTaskGain before the video closes.
        QMsgDispatcher.RegisterLogicMsg(this, QMsgType.RewardedVideoClosed, videoOver);
        init();
    }

    private void init()
    {
        day_task = getArr(PlayerInfo.Instance.gameCfg["day_task"].ToString());
        target_task = getArr(PlayerInfo.Instance.gameCfg["target_task"].ToString());

        // The state lookup key is the whole id list joined, e.g. ids 3, 5, 7 give "3,5,7".
        string day_key = StaticFunction.Instance.JoinListWithChar(day_task, ',');
        string target_key = StaticFunction.Instance.JoinListWithChar(target_task, ',');
        JsonData da_tast_state = MainPanelController.Instance.dayTaskState;
        JsonData ta_task_state = MainPanelController.Instance.targetTaskState;

        // All four badges start hidden; the checks below turn a pair back on only when the stored
        // count for that tab is above zero.
        Transform button0 = CustomExtendMethod.GetChildByName(topPanel, "rw_0");
        Transform button00 = CustomExtendMethod.GetChildByName(button0, "red");
        button00.gameObject.SetActive(false);

        Transform button1 = CustomExtendMethod.GetChildByName(topPanel, "rw_1");
        Transform button11 = CustomExtendMethod.GetChildByName(button1, "red");
        button11.gameObject.SetActive(false);

        Transform button2 = CustomExtendMethod.GetChildByName(topPanel, "cj_1");
        Transform button21 = CustomExtendMethod.GetChildByName(button2, "red");
        button21.gameObject.SetActive(false);

        Transform button3 = CustomExtendMethod.GetChildByName(topPanel, "cj_0");
        Transform button31 = CustomExtendMethod.GetChildByName(button3, "red");
        button31.gameObject.SetActive(false);

        // The IDictionary cast lets Contains test for the key first, so a tab with no stored state
        // just keeps its badges off.
        if (((IDictionary)da_tast_state).Contains(day_key) && int.Parse(da_tast_state[day_key].ToString()) > 0)
        {
            button00.gameObject.SetActive(true);
            button11.gameObject.SetActive(true);
        }

        if (((IDictionary)ta_task_state).Contains(target_key) && int.Parse(ta_task_state[target_key].ToString()) > 0)
        {
            button21.gameObject.SetActive(true);
            button31.gameObject.SetActive(true);
        }

        // Any argument other than 1 opens tab 1, so passing 2 opens the day tab.
        onSelectTask(2);
    }

    /// <summary>
    /// Switches to tab 1, but only when n is not 1. It sets lastIndex to 1, which claims read
    /// later, and requests the list only on the first visit.
    /// </summary>
    public void onSelectTask(int n) {
        if (n != 1)
        {
            Transform button0 = CustomExtendMethod.GetChildByName(topPanel, "rw_0");
            button0.gameObject.SetActive(true);

            Transform button1 = CustomExtendMethod.GetChildByName(topPanel, "rw_1");
            button1.gameObject.SetActive(false);

            Transform button2 = CustomExtendMethod.GetChildByName(topPanel, "cj_1");
            button2.gameObject.SetActive(true);

            Transform button3 = CustomExtendMethod.GetChildByName(topPanel, "cj_0");
            button3.gameObject.SetActive(false);

            lastIndex = 1;
            // The null list check stops repeat requests on later tab switches; rows built earlier
            // stay under Content1.
            if (dayTaskList == null)
            {
                HttpManager.Instance.RequestTaskList(0, 10, day_task, true, s => runForTab(1, s, setTaskList));
            }

            Transform content1 = CustomExtendMethod.GetChildByName(transform, "task1");
            content1.gameObject.SetActive(true);

            Transform content2 = CustomExtendMethod.GetChildByName(transform, "task2");
            content2.gameObject.SetActive(false);

        }
    }

    /// <summary>
    /// Mirror of onSelectTask for tab 2, with the button pair visibility swapped and the target ids
    /// and Content2.
    /// </summary>
    public void onSelectTarget(int n) {
        if (n != 1)
        {
            Transform button0 = CustomExtendMethod.GetChildByName(topPanel, "rw_0");
            button0.gameObject.SetActive(false);

            Transform button1 = CustomExtendMethod.GetChildByName(topPanel, "rw_1");
            button1.gameObject.SetActive(true);

            Transform button2 = CustomExtendMethod.GetChildByName(topPanel, "cj_1");
            button2.gameObject.SetActive(false);

            Transform button3 = CustomExtendMethod.GetChildByName(topPanel, "cj_0");
            button3.gameObject.SetActive(true);

            lastIndex = 2;
            if (targetTaskList == null)
            {
                HttpManager.Instance.RequestTaskList(0, 10, target_task, true, s => runForTab(2, s, setTaskList));
            }

            Transform content2 = CustomExtendMethod.GetChildByName(transform, "task2");
            content2.gameObject.SetActive(true);

            Transform content1 = CustomExtendMethod.GetChildByName(transform, "task1");
            content1.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Sets lastIndex to the tab that sent the request while the handler runs, then restores it.
    /// For example, if tab 2 is showing when a tab 1 reply arrives, setTaskList sees 1 and
    /// lastIndex is 2 again afterwards.
    /// </summary>
    private void runForTab(int tab, string jsonStr, System.Action<string> handler)
    {
        int cur = lastIndex;
        lastIndex = tab;
        try
        {
            handler(jsonStr);
        }
        finally
        {
            // Restored in finally, so a handler that throws, for example on a reply it cannot
            // parse, still leaves the selected tab in place.
            lastIndex = cur;
        }
    }

    private void setTaskList(string jsonStr)
    {
        JsonData jd = JsonMapper.ToObject(jsonStr);
        if (lastIndex == 1)
        {
            dayTaskList = jd["data"];
            // The detail request is chained only after the list arrives, so setTask always has
            // both halves for the requesting tab.
            HttpManager.Instance.RequestTaskDetail(0, 10, day_task, true, s => runForTab(1, s, setTaskInfo));
        } else
        {
            targetTaskList = jd["data"];
            HttpManager.Instance.RequestTaskDetail(0, 10, target_task, true, s => runForTab(2, s, setTaskInfo));
        }
    }

    /// <summary>
    /// Stores the detail array for the tab pinned by runForTab; setTask then reads both halves from
    /// the same tab.
    /// </summary>
    private void setTaskInfo(string jsonStr)
    {
        JsonData jd = JsonMapper.ToObject(jsonStr);
        if (lastIndex == 1)
        {
            dayTaskInfo = jd["data"];
        } else
        {
            targetTaskInfo = jd["data"];
        }
        setTask();
    }

    /// <summary>
    /// Merges list and detail data for the tab in lastIndex and builds its rows. A tab reaches here
    /// only once, because its list stays non-null after the first reply.
    /// </summary>
    private void setTask()
    {
        Dictionary<int, JsonData> list = new Dictionary<int, JsonData>();

        JsonData lh = new JsonData();
        JsonData lh2 = new JsonData();
        Transform content_tran;

        if (lastIndex == 1)
        {
            lh = dayTaskList;
            lh2 = dayTaskInfo;
            content_tran = Content1;
        } else
        {
            lh = targetTaskList;
            lh2 = targetTaskInfo;
            content_tran = Content2;
        }

        // Detail entries are keyed by taskId; a repeated taskId makes Dictionary.Add throw.
        for (int i = 0; i < lh2.Count; i++)
        {
            list.Add(int.Parse(lh2[i]["taskId"].ToString()), lh2[i]);
        }
        if (lastIndex == 1)
        {
            dayKeyInfo = list;
        } else
        {
            targetKeyInfo = list;
        }
  
        List<JsonData> tempList = new List<JsonData>();
        for (int j = 0; j < lh.Count; j++)
        {
            // Only list entries that carry "rewards" and have status 1 become rows. A list entry
            // with no matching detail gets zero progress, gain 0 and hidden false.
            if (((IDictionary)lh[j]).Contains("rewards") && int.Parse(lh[j]["status"].ToString()) == 1)
            {
                int id = int.Parse(lh[j]["id"].ToString());
                if (list.ContainsKey(id))
                {
                    lh[j]["finish"] = list[id]["finish"];
                    lh[j]["rate"] = list[id]["rate"];
                    lh[j]["gain"] = list[id]["gain"];
                    lh[j]["hidden"] = list[id]["hidden"];
                } else
                {
                    lh[j]["finish"] = 0;
                    lh[j]["rate"] = 0;
                    lh[j]["gain"] = 0;
                    lh[j]["hidden"] = false;
                }
                tempList.Add(lh[j]);
            }
        }
        List<JsonData> targetList = new List<JsonData>();
        // sortList keeps only entries whose finish/gain pair is 0/any, 1/0 or 1/1, and orders them
        // claimable, then unfinished, then already claimed.
        targetList = sortList(tempList);


        for (int j = 0; j < targetList.Count; j++)
        {
            Transform temp = Instantiate(item);
            temp.transform.SetParent(content_tran);
            temp.gameObject.SetActive(true);
            // The position and scale are reset after SetParent so the clone sits at the parent's
            // origin at unit scale.
            temp.transform.localPosition = new Vector3(0, 0, 0);
            temp.transform.localScale = new Vector3(1, 1, 1);

            Transform nofinish = CustomExtendMethod.GetChildByName(temp, "nofinish");
            Transform get = CustomExtendMethod.GetChildByName(temp, "get");
            Transform end = CustomExtendMethod.GetChildByName(temp, "end");
            Transform txt = CustomExtendMethod.GetChildByName(temp, "txt");

            TextMeshProUGUI tmp1 = txt.GetComponent<TextMeshProUGUI>();
            tmp1.text = targetList[j]["title"].ToString();

            Transform num = CustomExtendMethod.GetChildByName(temp, "rewards");
            TextMeshProUGUI tmp2 = num.GetComponent<TextMeshProUGUI>();
            tmp2.text = " X 1";

            JsonData data = targetList[j];

            // Each listener captures its own entry, so a click always claims the row it was added
            // to.
            UnityEngine.Events.UnityEvent uevent = get.GetComponent<Button>().onClick;
            uevent.AddListener(() => {
                onBtn(data);
            });

            // All three state children are hidden first; exactly one is shown again by the branch
            // below.
            nofinish.gameObject.SetActive(false);
            get.gameObject.SetActive(false);
            end.gameObject.SetActive(false);

            // Rows are keyed by the list id string; a repeated id within a tab makes Add throw.
            if (lastIndex == 1)
            {
                day_ui.Add(targetList[j]["id"].ToString(), temp);
            }
            else {
                target_ui.Add(targetList[j]["id"].ToString(), temp);
            }

            int finish = int.Parse(targetList[j]["finish"].ToString());
            int gain = int.Parse(targetList[j]["gain"].ToString());
            // Claimable rows show a full bar and add one to this tab's claimable count.
            if (finish == 1 && gain == 0)
            {
                get.gameObject.SetActive(true);
                Transform bar = CustomExtendMethod.GetChildByName(temp, "bar");
                bar.GetComponent<Scrollbar>().size = 1;
                Transform rateNum = CustomExtendMethod.GetChildByName(temp, "rateNum");
                TextMeshProUGUI tmp3 = rateNum.GetComponent<TextMeshProUGUI>();
                tmp3.text = "100%";

                if (taskState.ContainsKey(lastIndex))
                {
                    int sum = taskState[lastIndex] + 1;
                    taskState[lastIndex] = sum;
                }
                else {
                    taskState[lastIndex] = 1;
                }

            }
            else if(finish == 1 && gain == 1)
            {
                end.gameObject.SetActive(true);
                Transform bar = CustomExtendMethod.GetChildByName(temp, "bar");
                bar.GetComponent<Scrollbar>().size = 1;
                Transform rateNum = CustomExtendMethod.GetChildByName(temp, "rateNum");
                TextMeshProUGUI tmp3 = rateNum.GetComponent<TextMeshProUGUI>();
                tmp3.text = "100%";
            }
            else {
                // Unfinished rows show progress as a percentage, e.g. rate 40 gives a bar size of
                // 0.4 and the text "40%".
                nofinish.gameObject.SetActive(true);
                Transform bar = CustomExtendMethod.GetChildByName(temp, "bar");
                bar.GetComponent<Scrollbar>().size = int.Parse(targetList[j]["rate"].ToString()) / 100.0f;
                Transform rateNum = CustomExtendMethod.GetChildByName(temp, "rateNum");
                TextMeshProUGUI tmp3 = rateNum.GetComponent<TextMeshProUGUI>();
                tmp3.text = targetList[j]["rate"].ToString() + "%";
            }
              
        }
    }

    /// <summary>
    /// Claim handler. It reads lastIndex as the tab of the clicked row and turns the row's list id
    /// into the detail entry's "id" before sending the gain request. A row that isn't claimable
    /// only shows a tip.
    /// </summary>
    private void onBtn(JsonData data)
    {
        int finish = int.Parse(data["finish"].ToString());
        int gain = int.Parse(data["gain"].ToString());

        int id = int.Parse(data["id"].ToString());
        int task_id = 0;
        if (lastIndex == 1)
        {
            task_id = int.Parse(dayKeyInfo[id]["id"].ToString());
        } else
        {
            task_id = int.Parse(targetKeyInfo[id]["id"].ToString());
        }
        
        if (finish == 1 && gain == 0)
        {
            HttpManager.Instance.RequestTaskGain(task_id, 0, taskGain);
        } else
        {
            MainUIManager.Instance.ShowTips("已领取！");
        }
    }

    /// <summary>
    /// Handles the gain reply. The reply's taskId is used as the key for both the row map and the
    /// detail map, then the row switches from its claim button to its claimed mark.
    /// </summary>
    private void taskGain(string jsonStr)
    {
        JsonData item = JsonMapper.ToObject(jsonStr);
        int task_id = int.Parse(item["data"]["taskId"].ToString());

        Transform ts = null;
        // The count only goes down while it is above zero; the badge check below then uses what is
        // left, e.g. 2 claimable rows leave 1 and the badges stay on.
        if (taskState.ContainsKey(lastIndex) && taskState[lastIndex] > 0)
        { 
            taskState[lastIndex] = taskState[lastIndex] - 1;

        }

        if (lastIndex == 1)
        {
            ts = day_ui[task_id.ToString()];
            dayKeyInfo[task_id]["gain"] = 1;
            if (taskState[lastIndex] > 0)
            {
                Transform button0 = CustomExtendMethod.GetChildByName(topPanel, "rw_0");
                Transform button00 = CustomExtendMethod.GetChildByName(button0, "red");
                button00.gameObject.SetActive(true);

                Transform button1 = CustomExtendMethod.GetChildByName(topPanel, "rw_1");
                Transform button11 = CustomExtendMethod.GetChildByName(button1, "red");
                button11.gameObject.SetActive(true);
            } else
            {
                Transform button0 = CustomExtendMethod.GetChildByName(topPanel, "rw_0");
                Transform button00 = CustomExtendMethod.GetChildByName(button0, "red");
                button00.gameObject.SetActive(false);

                Transform button1 = CustomExtendMethod.GetChildByName(topPanel, "rw_1");
                Transform button11 = CustomExtendMethod.GetChildByName(button1, "red");
                button11.gameObject.SetActive(false);
            }


        } else
        {
            ts = target_ui[task_id.ToString()];
            targetKeyInfo[task_id]["gain"] = 1;

            if (taskState[lastIndex] > 0)
            {
                Transform button2 = CustomExtendMethod.GetChildByName(topPanel, "cj_1");
                Transform button21 = CustomExtendMethod.GetChildByName(button2, "red");
                button21.gameObject.SetActive(true);

                Transform button3 = CustomExtendMethod.GetChildByName(topPanel, "cj_0");
                Transform button31 = CustomExtendMethod.GetChildByName(button3, "red");
                button31.gameObject.SetActive(true);
            }
            else {
                Transform button2 = CustomExtendMethod.GetChildByName(topPanel, "cj_1");
                Transform button21 = CustomExtendMethod.GetChildByName(button2, "red");
                button21.gameObject.SetActive(false);

                Transform button3 = CustomExtendMethod.GetChildByName(topPanel, "cj_0");
                Transform button31 = CustomExtendMethod.GetChildByName(button3, "red");
                button31.gameObject.SetActive(false);
            }
        }
        
        Transform get = CustomExtendMethod.GetChildByName(ts, "get");
        Transform end = CustomExtendMethod.GetChildByName(ts, "end");

        get.gameObject.SetActive(false);
        end.gameObject.SetActive(true);
        BIManager.Instance.Track(BIEventName.task_reward_ad.ToString(), new Dictionary<string, object>{{"task_reward_ad",1}});
        // After the task claim, a profit request with the player's profitTaskID and -1 leads to
        // profitTaskGain and then the rewarded video.
        HttpManager.Instance.RequestProfitTaskGain(PlayerInfo.Instance.profitTaskID, -1, profitTaskGain);
    }

    /// <summary>
    /// A reply without "data" shows a failure tip and stops, so no video plays and gold keeps its
    /// previous value.
    /// </summary>
    private void profitTaskGain(string jsonStr)
    {
        JsonData jd = JsonMapper.ToObject(jsonStr);
        if (!((IDictionary)jd).Contains("data"))
        {
            MainUIManager.Instance.ShowTips("红包领取失败！");
            return;
        }

        // "rewards" is held as a JSON string and is parsed again; only the first reward is used.
        JsonData reward = JsonMapper.ToObject(jd["data"]["rewards"].ToString());
        JsonData item = reward[0];
        
        MainPanelController.Instance.updateGold();
        // Kept as a string until videoOver parses it for the award panel.
        gold = item["value"].ToString();
        NBMediationManager.Instance.ShowRewardedVideo(ShowRewardedVideoType.None, null);
    }

    private string gold;
    /// <summary>
    /// Runs on the rewarded-video-closed message and parses the gold stored by the last
    /// profitTaskGain.
    /// </summary>
    private void videoOver(params object[] paramList)
	{
        MainUIManager.Instance.ShowAwardPanel(float.Parse(gold));
	}

    /// <summary>
    /// Stable three-bucket ordering. For example, A(1,0), B(0,0), C(1,1), D(1,0) give A, D, B, C.
    /// An entry with finish 0 goes to the unfinished bucket whatever its gain is.
    /// </summary>
    private List<JsonData> sortList(List<JsonData> list)
    {
        List<JsonData> target = new List<JsonData>();
        List<JsonData> nofinish = new List<JsonData>();
        List<JsonData> finish = new List<JsonData>();
        List<JsonData> get = new List<JsonData>();

        for (int i = 0; i < list.Count; i++)
        {
            int first = int.Parse(list[i]["finish"].ToString());
            int second = int.Parse(list[i]["gain"].ToString());
            if (first == 0)
            {
                nofinish.Add(list[i]);
            }

            if (first == 1 && second == 0)
            {
                finish.Add(list[i]);
            }

            if (first == 1 && second == 1)
            {
                get.Add(list[i]);
            }
        }

        for (int j = 0; j < finish.Count; j++)
        {
            target.Add(finish[j]);
        }

        for (int j = 0; j < nofinish.Count; j++)
        {
            target.Add(nofinish[j]);
        }

        for (int j = 0; j < get.Count; j++)
        {
            target.Add(get[j]);
        }

        return target;
    }

    /// <summary>
    /// Drops the first and last characters, then splits on commas, e.g. "[3,5,7]" gives 3, 5, 7.
    /// The string needs at least one number, because "[]" leaves one empty piece that int.Parse
    /// rejects.
    /// </summary>
    private List<int> getArr(string s) {
        List<int> arr = new List<int>();
        string s1 = s.Remove(0, 1);
        string s2 = s1.Remove(s1.Length-1, 1);
        string[] s3 = s2.Split(',');

        for (int i = 0; i < s3.Length; i++)
        {
            arr.Add(int.Parse(s3[i]));
        }
        return arr;
	}

    void Update ()
    {
        
    }

    /// <summary>
    /// Asks the main panel to refresh task state before the panel destroys itself; OnDestroy then
    /// removes the message registration.
    /// </summary>
    public void onClose()
    {
        MainPanelController.Instance.updateTaskState();
        Destroy(gameObject);
    }

    void OnDestroy()
    {
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.RewardedVideoClosed, videoOver);
    }
}
