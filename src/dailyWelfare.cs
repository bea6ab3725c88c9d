/*
 * Shows a row of daily sign-in reward slots and lets the player claim the first claimable one.
 * Start chains two requests, a task list and then the player's task details, and only when both
 * have arrived does setSing merge them and lay out the slots. Claiming sends a task-gain request,
 * marks the task gained, redraws, then claims a profit task whose reward value is kept in goldNum
 * while a rewarded video plays. The award panel opens on the RewardedVideoClosed message,
 * registered in Awake and removed in OnDestroy.
 */
using LitJson;
using QFramework;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// 推荐领取
/// </summary>
public class dailyWelfare : MonoBehaviour, IMsgReceiver
{
    private JsonData signList;
    private JsonData signInfo;
    /// <summary>
    /// Maps a task id to its detail entry; the values are the same JsonData objects held in
    /// signInfo.
    /// </summary>
    private Dictionary<int, JsonData> signKeyInfo = new Dictionary<int, JsonData>();
    /// <summary>
    /// First slot that is finished but not yet gained, or null when nothing can be claimed.
    /// </summary>
    private JsonData singState;
    public Transform itemPanel;
    /// <summary>
    /// Reward value from the last profit claim, read later when the video closes.
    /// </summary>
    private float goldNum;

    void Awake()
    {
        QMsgDispatcher.RegisterLogicMsg(this, QMsgType.RewardedVideoClosed, new VoidDelegate.WithParams(videoOver));
    }

    // Start is called before the first frame update
    void Start()
    {
        getSignInfo();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void getSignInfo()
    {
        List<int> data = new List<int>();
        data.Add(1);
        // Requests with a filter list holding the single value 1; setSignList continues the chain.
        HttpManager.Instance.RequestTaskList(0, 10, data, true, setSignList);
    }

    private void setSignList(string jsonStr)
    {
        JsonData json = JsonMapper.ToObject(jsonStr);
        signList = json["data"];
        getUserSignInfo();
    }

    /// <summary>
    /// 推荐领取列表
    /// </summary>
    private void getUserSignInfo()
    {
        List<int> data = new List<int>();
        data.Add(1);
        HttpManager.Instance.RequestTaskDetail(0, 10, data, true, userSignInfo);
    }

    private void userSignInfo(string jsonStr)
    {
        JsonData json = JsonMapper.ToObject(jsonStr);
        signInfo = json["data"];
        setSing();
    }

    /// <summary>
    /// 推荐领取列表
    /// </summary>
    private void setSing()
    {
        // Rebuilt on every call, and a task id appearing twice in signInfo would make Add throw.
        signKeyInfo = new Dictionary<int, JsonData>();
        for (int i = 0; i < signInfo.Count; i++)
        {
            signKeyInfo.Add(int.Parse(signInfo[i]["taskId"].ToString()), signInfo[i]);
        }
        // Reset so that a redraw after a claim moves on to the next claimable slot.
        singState = null;
        List<JsonData> nowList = new List<JsonData>();
        for (int i = 0; i < signList.Count; i++)
        {
            // Only list entries with status 1 become slots. Entries with no detail get finish 0,
            // rate 0, gain 0 and hidden false, so they draw as not yet finished.
            if (int.Parse(signList[i]["status"].ToString()) == 1)
            {
                int taskId = int.Parse(signList[i]["id"].ToString());
                if (signKeyInfo.ContainsKey(taskId))
                {
                    signList[i]["finish"] = signKeyInfo[taskId]["finish"];
                    signList[i]["rate"] = signKeyInfo[taskId]["rate"];
                    signList[i]["gain"] = signKeyInfo[taskId]["gain"];
                    signList[i]["hidden"] = signKeyInfo[taskId]["hidden"];
                }
                else
                {
                    signList[i]["finish"] = 0;
                    signList[i]["rate"] = 0;
                    signList[i]["gain"] = 0;
                    signList[i]["hidden"] = false;
                }
                // The merged fields are written into the signList entries themselves.
                nowList.Add(signList[i]);
            }
        }
        for (int i = 0; i < nowList.Count; i++)
        {
            // Slot i uses the child named item plus i, so itemPanel needs at least as many items
            // as there are active tasks.
            var item = itemPanel.GetChildByName("item" + i);
            var bg0 = item.GetChildByName("bg0");
            var bg1 = item.GetChildByName("bg1");
            var bg2 = item.GetChildByName("bg2");
            var bg2_1 = item.GetChildByName("bg2_1");
            item.GetChildByName("money").GetComponent<TextMeshProUGUI>().text = "X 1";
            bg0.gameObject.SetActive(false);
            bg1.gameObject.SetActive(false);
            bg2.gameObject.SetActive(false);
            bg2_1.gameObject.SetActive(false);
            int finish = int.Parse(nowList[i]["finish"].ToString());
            int gain = int.Parse(nowList[i]["gain"].ToString());
            // Example: finish/gain pairs (1,1), (1,0), (0,0) give item0 claimed (bg0, bg2, bg2_1),
            // item1 claimable (bg1) and chosen as singState, and item2 with only bg0.
            if (finish == 1 && gain == 0)
            {
                if(singState == null)
                {
                    singState = nowList[i];
                }
                bg1.gameObject.SetActive(true);
            }
            else if (finish == 1 && gain == 1)
            {
                bg0.gameObject.SetActive(true);
                bg2.gameObject.SetActive(true);
                bg2_1.gameObject.SetActive(true);
            }else
            {
                bg0.gameObject.SetActive(true);
            }
        }
        // btn is shown when some slot can be claimed, and ylq otherwise.
        if(singState != null)
        {
            transform.GetChildByName("btn").gameObject.SetActive(true);
            transform.GetChildByName("ylq").gameObject.SetActive(false);
        }else
        {
            transform.GetChildByName("btn").gameObject.SetActive(false); ;
            transform.GetChildByName("ylq").gameObject.SetActive(true);
        }
    }

    public void onBtn()
    {
        if(singState == null)
        {
            MainUIManager.Instance.ShowTips("已领取！");
            return;
        }
        // singState is set only for finish 1, and entries with no details get finish 0, so its id
        // is always present in signKeyInfo here.
        int taskId = int.Parse(singState["id"].ToString());
        int finish = int.Parse(signKeyInfo[taskId]["finish"].ToString());
        int gain = int.Parse(signKeyInfo[taskId]["gain"].ToString());
        // The gain request uses the detail entry's own id, not the list id.
        int reouceTaskId = int.Parse(signKeyInfo[taskId]["id"].ToString());
        if (finish == 1 && gain == 0)
        {
            HttpManager.Instance.RequestTaskGain(reouceTaskId, 0, signGain);
        }else
        {
            MainUIManager.Instance.ShowTips("已领取！");
        }
    }

    private void signGain(string jsonStr)
    {
        JsonData json = JsonMapper.ToObject(jsonStr);
        // The reply's taskId picks the detail entry. Since that entry is the same object as in
        // signInfo, gain 1 survives setSing's rebuild and the slot then draws as claimed.
        int taskId = int.Parse(json["data"]["taskId"].ToString());
        signKeyInfo[taskId]["gain"] = 1;
        setSing();
        Dictionary<string, object> eventParams2 = new Dictionary<string, object>
            {
                { "sign_ad", 1 }
            };
        BIManager.Instance.Track(BIEventName.sign_ad.ToString(), eventParams2);
        // The profit claim uses PlayerInfo.profitTaskID rather than the sign task's id.
        HttpManager.Instance.RequestProfitTaskGain(PlayerInfo.Instance.profitTaskID, -1, profitTaskGain);
    }

    private void profitTaskGain(string jsonStr)
    {
        JsonData json = JsonMapper.ToObject(jsonStr);
        if(!((IDictionary)json).Contains("data"))
        {
            MainUIManager.Instance.ShowTips("红包领取失败！");
            return;
        }
        // rewards holds a JSON string that is parsed again, and only the first reward's value is
        // used.
        JsonData jsonDatas = JsonMapper.ToObject(json["data"]["rewards"].ToString());
        var currentProfitTask = jsonDatas[0];
        MainPanelController.Instance.updateGold();
        goldNum = float.Parse(currentProfitTask["value"].ToString());
        // No callback is passed here. goldNum is set before the video starts so videoOver can show
        // it.
        NBMediationManager.Instance.ShowRewardedVideo(ShowRewardedVideoType.None, null);
    }

    void videoOver(params object[] paramList)
    {
        // Runs for every RewardedVideoClosed message received while this object exists.
        MainUIManager.Instance.ShowAwardPanel(goldNum);
    }

    public void onClose()
    {
        // The main panel refreshes its sign state before this object is destroyed.
        MainPanelController.Instance.updateSingState();
        Destroy(this.gameObject);
    }

    void OnDestroy()
    {
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.RewardedVideoClosed, new VoidDelegate.WithParams(videoOver));
    }
}
