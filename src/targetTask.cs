/*
 * A single-list variant of the task panel for task id 10, showing the player's level. It binds
 * each active task to a pre-placed child named item0, item1 and so on, instead of cloning rows. A
 * list reply chains a detail request; the merged data sets one of three buttons per item, and a
 * claim runs the same gain, profit and rewarded-video chain, ending in a success tip.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using LitJson;
using QFramework;

public class targetTask : MonoBehaviour, IMsgReceiver
{
    private JsonData targetTaskList;
    private JsonData targetTaskInfo;
    /// <summary>
    /// Detail entries keyed by taskId; onBtn reads the server id from them and targetGain marks
    /// "gain" on them.
    /// </summary>
    private Dictionary<int, JsonData> targetKeyInfo = new Dictionary<int, JsonData>();
    /// <summary>
    /// Bound item objects keyed by the list id string, used by targetGain to switch the claimed
    /// item's buttons.
    /// </summary>
    private Dictionary<string, Transform> targetItems = new Dictionary<string, Transform>();

    void Start ()
    {
        QMsgDispatcher.RegisterLogicMsg(this, QMsgType.RewardedVideoClosed, videoOver);
        init();
    }

    private void init()
    {
        int level = int.Parse(PlayerInfo.Instance.getUserData("level"));
        Transform lv = CustomExtendMethod.GetChildByName(transform, "lv");
        lv.GetComponent<TextMeshProUGUI>().text = "当前" + level + "级";

        List<int> taskIds = new List<int>();
        // The list and detail requests both ask only for task id 10.
        taskIds.Add(10);
        HttpManager.Instance.RequestTaskList(0, 10, taskIds, true, setTaskList);
    }

    private void setTaskList(string jsonStr)
    {
        JsonData jd = JsonMapper.ToObject(jsonStr);
        targetTaskList = jd["data"];

        List<int> taskIds = new List<int>();
        taskIds.Add(10);
        HttpManager.Instance.RequestTaskDetail(0, 10, taskIds, true, setTaskInfo);
    }

    private void setTaskInfo(string jsonStr)
    {
        JsonData jd = JsonMapper.ToObject(jsonStr);
        targetTaskInfo = jd["data"];
        setTask();
    }

    /// <summary>
    /// Merges the detail reply into the list entries with status 1, giving defaults when no detail
    /// matches. The entries are not sorted, so they keep the server's order.
    /// </summary>
    private void setTask()
    {
        Dictionary<int, JsonData> list = new Dictionary<int, JsonData>();
        for (int i = 0; i < targetTaskInfo.Count; i++)
        {
            list.Add(int.Parse(targetTaskInfo[i]["taskId"].ToString()), targetTaskInfo[i]);
        }
        targetKeyInfo = list;

        List<JsonData> tempList = new List<JsonData>();
        for (int j = 0; j < targetTaskList.Count; j++)
        {
            if (int.Parse(targetTaskList[j]["status"].ToString()) == 1)
            {
                int id = int.Parse(targetTaskList[j]["id"].ToString());
                if (list.ContainsKey(id))
                {
                    targetTaskList[j]["finish"] = list[id]["finish"];
                    targetTaskList[j]["rate"] = list[id]["rate"];
                    targetTaskList[j]["gain"] = list[id]["gain"];
                    targetTaskList[j]["hidden"] = list[id]["hidden"];
                } else
                {
                    targetTaskList[j]["finish"] = 0;
                    targetTaskList[j]["rate"] = 0;
                    targetTaskList[j]["gain"] = 0;
                    targetTaskList[j]["hidden"] = false;
                }
                tempList.Add(targetTaskList[j]);
            }
        }

        // Entry j is shown on the child named "item" + j. The panel needs at least as many such
        // children as there are active entries.
        for (int j = 0; j < tempList.Count; j++)
        {
            Transform temp = CustomExtendMethod.GetChildByName(transform, "item" + j);
            Transform nofinish = CustomExtendMethod.GetChildByName(temp, "btn0");
            Transform get = CustomExtendMethod.GetChildByName(temp, "btn1");
            Transform end = CustomExtendMethod.GetChildByName(temp, "btn2");

            Transform txt = CustomExtendMethod.GetChildByName(temp, "txt");
            txt.GetComponent<TextMeshProUGUI>().text = "X 1";

            JsonData data = tempList[j];

            UnityEngine.Events.UnityEvent uevent = get.GetComponent<Button>().onClick;
            uevent.AddListener(() => {
                onBtn(data);
            });

            nofinish.gameObject.SetActive(false);
            get.gameObject.SetActive(false);
            end.gameObject.SetActive(false);

            int finish = int.Parse(tempList[j]["finish"].ToString());
            int gain = int.Parse(tempList[j]["gain"].ToString());
            // Add throws if two active entries share an id.
            targetItems.Add(tempList[j]["id"].ToString(), temp);

            if (finish == 1 && gain == 0)
            {
                get.gameObject.SetActive(true);
            }
            else if (finish == 1 && gain == 1)
            {
                end.gameObject.SetActive(true);
            }
            else {
                nofinish.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Sends a gain request with the detail entry's "id" only when the item is finished and not yet
    /// claimed; otherwise it only shows a tip.
    /// </summary>
    private void onBtn(JsonData data)
    {
        int finish = int.Parse(data["finish"].ToString());
        int gain = int.Parse(data["gain"].ToString());

        int id = int.Parse(data["id"].ToString());
        int task_id = int.Parse(targetKeyInfo[id]["id"].ToString());

        if (finish == 1 && gain == 0)
        {
            HttpManager.Instance.RequestTaskGain(task_id, 0, targetGain);
        } else
        {
            MainUIManager.Instance.ShowTips("已领取！");
        }
    }

    /// <summary>
    /// The reply's taskId selects the item to switch from btn1 to btn2, and the detail entry is
    /// marked as claimed.
    /// </summary>
    private void targetGain(string jsonStr)
    {
        JsonData item = JsonMapper.ToObject(jsonStr);
        int task_id = int.Parse(item["data"]["taskId"].ToString());
        targetKeyInfo[task_id]["gain"] = 1;

        Transform ts = targetItems[task_id.ToString()];
        Transform get = CustomExtendMethod.GetChildByName(ts, "btn1");
        Transform end = CustomExtendMethod.GetChildByName(ts, "btn2");

        get.gameObject.SetActive(false);
        end.gameObject.SetActive(true);
        BIManager.Instance.Track(BIEventName.level_target.ToString(), new Dictionary<string, object>{{"level_target",1}});
        HttpManager.Instance.RequestProfitTaskGain(PlayerInfo.Instance.profitTaskID, -1, profitTaskGain);
    }

    /// <summary>
    /// A reply without "data" shows a failure tip and stops. Otherwise gold is refreshed and a
    /// rewarded video is shown, and its close is handled by videoOver.
    /// </summary>
    private void profitTaskGain(string jsonStr)
    {
        JsonData jd = JsonMapper.ToObject(jsonStr);
        if (!((IDictionary)jd).Contains("data"))
        {
            MainUIManager.Instance.ShowTips("红包领取失败！");
            return;
        }

        JsonData reward = JsonMapper.ToObject(jd["data"]["rewards"].ToString());
        JsonData item = reward[0];

        MainPanelController.Instance.updateGold();
        NBMediationManager.Instance.ShowRewardedVideo(ShowRewardedVideoType.None, null);
    }

    /// <summary>
    /// Unlike the two-tab panel, this shows only a fixed tip and does not read the reward amount.
    /// </summary>
    private void videoOver(params object[] paramList)
    {
        MainUIManager.Instance.ShowTips("领取成功！");
    }

    void Update ()
    {
        
    }

    /// <summary>
    /// Refreshes the main panel's target state, then destroys the panel, which triggers the
    /// unregister in OnDestroy.
    /// </summary>
    public void onClose()
    {
        MainPanelController.Instance.updateTargetState();
        Destroy(gameObject);
    }

    void OnDestroy()
    {
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.RewardedVideoClosed, videoOver);
    }
}
