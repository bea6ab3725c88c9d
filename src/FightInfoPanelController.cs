/*
 * Drives the in-fight HUD. It shows the life bar, diamond and box counts, the gold label with a
 * pulse, the boss bar, a shield button with a 30-second cooldown and a cash-withdrawal bar. The
 * withdrawal bar is filled by a chain of three HTTP callbacks: two task-detail requests, then a
 * task-list request, after which updateTxt draws the first group of configured task ids that has
 * an unclaimed task. updateVideoNum later advances that bar locally, using the task updateTxt
 * stored. Update redraws the shield cooldown every frame.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;
using QFramework;
using DG.Tweening;
using LitJson;

public class FightInfoPanelController : MonoBehaviour, IMsgReceiver
{
    public TMP_Text textLife;
    public Image imageLife;
    public Button buttonPause;
    public Button buttonSheild;
    public TMP_Text textSheildTime;
    public TMP_Text textDiamond;
    public TMP_Text textBox;
    public TMP_Text textRedEnvelope;
    public Transform CashProgress;

    public Image imageBossLife;
    public TMP_Text textBossName;
    public Transform bossLifeContainer;

    public Image imageButtonSheild;
    public Image imageRedEnvelope;

    /// <summary>
    /// Assigned in Awake, so it holds the most recently awakened panel.
    /// </summary>
    public static FightInfoPanelController Instance;

    /// <summary>
    /// Task details keyed by taskId, filled from both detail responses and read by getNowTask. Add
    /// throws on a repeated taskId, so the two responses must not share ids.
    /// </summary>
    private Dictionary<string, JsonData> withdrawTaskInfo = new Dictionary<string, JsonData>();
    /// <summary>
    /// List entries keyed by id; updateTxt finds a task's content and script here through the
    /// detail entry's taskId.
    /// </summary>
    private Dictionary<string, JsonData> withdrawTaskList = new Dictionary<string, JsonData>();
    /// <summary>
    /// Read in Start; updateTxt uses keys "2", "3" and "5", each a dash-separated id list with one
    /// wrapping character on each side.
    /// </summary>
    private Dictionary<string, string> withdrawTask = new Dictionary<string, string>();
    /// <summary>
    /// Videos watched for the tracked task; -1 means none is tracked, and updateVideoNum then does
    /// nothing.
    /// </summary>
    private int videoNum = -1;
    /// <summary>
    /// List entry whose progress updateVideoNum extends; set together with videoNum by updateTxt.
    /// </summary>
    private JsonData taskInfo;
    private JsonData taskState;

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        RefreshAll();
        RefreshEnvelope();
        buttonPause.onClick.AddListener(OnButtonPauseClick);
        buttonSheild.onClick.AddListener(OnButtonSheildClick);

        // The boss bar stays hidden until ShowBossLife is called.
        HideBossLife();

        QMsgDispatcher.RegisterLogicMsg(this, QMsgType.RefreshMoney, RefreshMoney);
        List<int> a = new List<int>();
        a.Add(37);
        // Starts the chain setVideoNum, then setStageInfo, then setWithdrawTask; each request goes
        // out only after the previous answer, so updateTxt runs with both dictionaries filled.
        HttpManager.Instance.RequestTaskDetail(0, 20, a, false, setVideoNum);

        string taskCy = PlayerInfo.Instance.gameCfg["withdrawTask"].ToString();
        withdrawTask = PlayerInfo.Instance.getCfgData(taskCy);
        // Hidden until updateTxt finds a task to show.
        CashProgress.gameObject.SetActive(false);
    }

    /// <summary>
    /// Stores each data entry under its taskId, then requests the second task type.
    /// </summary>
    private void setVideoNum(string jsonStr)
    {
        JsonData b = JsonMapper.ToObject(jsonStr);
        for(int i = 0; i < b["data"].Count; i++) {
            string itemID = b["data"][i]["taskId"].ToString();
            withdrawTaskInfo.Add(itemID, b["data"][i]);
        }

        List<int> a = new List<int>();
        a.Add(31);
        HttpManager.Instance.RequestTaskDetail(0, 20, a, false, setStageInfo);
    }

    /// <summary>
    /// Same as setVideoNum for the second type, then asks for the list covering both types.
    /// </summary>
    private void setStageInfo(string jsonStr)
    {
        JsonData b = JsonMapper.ToObject(jsonStr);
        for (int i = 0; i < b["data"].Count; i++)
        {
            string itemID = b["data"][i]["taskId"].ToString();
            withdrawTaskInfo.Add(itemID, b["data"][i]);
        }

        List<int> a = new List<int>();
        a.Add(37);
        a.Add(31);
        HttpManager.Instance.RequestTaskList(0, 50, a, false, setWithdrawTask);
    }

    /// <summary>
    /// Last step of the chain: indexes list entries by id and draws the bar.
    /// </summary>
    private void setWithdrawTask(string jsonStr)
    {
        JsonData b = JsonMapper.ToObject(jsonStr);
        for (int i = 0; i < b["data"].Count; i++)
        {
            string itemID = b["data"][i]["id"].ToString();
            withdrawTaskList.Add(itemID, b["data"][i]);
        }

        updateTxt();
    }

    /// <summary>
    /// Adds one video and redraws without a server round trip; the target is eventDayCloseProp in
    /// the task's script JSON. Example: target 5, videoNum going from 2 to 3, gives a mask width of
    /// 500 × 3/5 = 300 and a text asking for 2 more; at 5 or more the bar is full.
    /// </summary>
    public void updateVideoNum()
    {
        if (videoNum == -1) return;
        videoNum++;
        Transform textDes = CashProgress.GetChildByName("TextTaskDes");

        float needNum = float.Parse(JsonMapper.ToObject(taskInfo["script"].ToString())["eventDayCloseProp"].ToString());
        if (videoNum >= needNum)
        {
            textDes.GetComponent<TextMeshProUGUI>().text = "可以提现" + taskInfo["content"] + "元啦";
            CashProgress.GetChildByName("ImageCashProgressMask").GetComponent<RectTransform>().sizeDelta = new Vector2(500, 39);
        }
        else {
            CashProgress.GetChildByName("ImageCashProgressMask").GetComponent<RectTransform>().sizeDelta = new Vector2(500 * (videoNum / needNum), 39);
            textDes.GetComponent<TextMeshProUGUI>().text = "再观看" + (needNum - videoNum) + "次视频就可提现啦";
        }
    }

    /// <summary>
    /// Tries groups "2", "3" and "5" in order and shows the first whose current task is unclaimed
    /// (gain 0), then returns. A finished task gets a full bar; an unfinished one gets rate percent
    /// of 500 and the count still missing. Groups "2" and "5" count videos and store the task for
    /// updateVideoNum; group "3" counts stage clears against eventDayCloseBattle and stores
    /// nothing. Group "5" also skips hidden tasks, and if nothing qualifies the bar is cleared and
    /// hidden.
    /// </summary>
    private void updateTxt()
    {
        string var = withdrawTask["2"];
        List<int> arr = getArr(var, '-');

        JsonData stateInfo = getNowTask(arr);

        // A group without a current task is skipped.
        JsonData info = stateInfo == null ? null : withdrawTaskList[stateInfo["taskId"].ToString()];

        Transform textDes = CashProgress.GetChildByName("TextTaskDes");
        

        // A claimed task (gain 1), even when getNowTask returns it, falls through to the next
        // group.
        if (stateInfo != null && int.Parse(stateInfo["gain"].ToString()) == 0) {
            CashProgress.gameObject.SetActive(true);
            CashProgress.GetChildByName("ImageRightRedEnvelope").GetChildByName("TextRightCash").GetComponent<TextMeshProUGUI>().text = info["content"] + "元";
            CashProgress.GetChildByName("ImageLeftRedEnvelope").GetChildByName("TextLeftCash").GetComponent<TextMeshProUGUI>().text = info["content"] + "元";
            if (int.Parse(stateInfo["finish"].ToString()) == 1)
            {
                textDes.GetComponent<TextMeshProUGUI>().text = "可以提现" + info["content"] + "元啦";
                CashProgress.GetChildByName("ImageCashProgressMask").GetComponent<RectTransform>().sizeDelta = new Vector2(500, 39);
            }
            else {
                float needNum = int.Parse(JsonMapper.ToObject(info["script"].ToString())["eventDayCloseProp"].ToString());
                float videoNum = int.Parse(stateInfo["finishNum"].ToString());
                // Remembered so updateVideoNum can advance this bar after each video.
                this.videoNum = (int)videoNum;
                taskInfo = info;
                taskState = stateInfo;
                if (videoNum >= needNum)
                {
                    textDes.GetComponent<TextMeshProUGUI>().text = "可以提现" + info["content"] + "元啦";
                    CashProgress.GetChildByName("ImageCashProgressMask").GetComponent<RectTransform>().sizeDelta = new Vector2(500, 39);
                }
                else {
                    // Example: rate 40 gives 500 × 40/100 = 200; the width follows the server's
                    // rate, not finishNum/needNum.
                    CashProgress.GetChildByName("ImageCashProgressMask").GetComponent<RectTransform>().sizeDelta = new Vector2(500 * (float.Parse(stateInfo["rate"].ToString()) / 100), 39);
                    textDes.GetComponent<TextMeshProUGUI>().text = "再观看" + (needNum - videoNum) + "次视频又可提现啦";
                }
            }
            return;
        }

        var = withdrawTask["3"];
        arr = getArr(var, '-');

        stateInfo = getNowTask(arr);

        info = stateInfo == null ? null : withdrawTaskList[stateInfo["taskId"].ToString()];

        if (stateInfo != null && int.Parse(stateInfo["gain"].ToString()) == 0)
        {
            CashProgress.gameObject.SetActive(true);
            CashProgress.GetChildByName("ImageRightRedEnvelope").GetChildByName("TextRightCash").GetComponent<TextMeshProUGUI>().text = info["content"] + "元";
            CashProgress.GetChildByName("ImageLeftRedEnvelope").GetChildByName("TextLeftCash").GetComponent<TextMeshProUGUI>().text = info["content"] + "元";
            if (int.Parse(stateInfo["finish"].ToString()) == 1)
            {
                textDes.GetComponent<TextMeshProUGUI>().text = "可以提现" + info["content"] + "元啦";
                CashProgress.GetChildByName("ImageCashProgressMask").GetComponent<RectTransform>().sizeDelta = new Vector2(500, 39);
            }
            else
            {
                // This group does not touch videoNum or taskInfo, so updateVideoNum keeps its
                // earlier state.
                float needNum = int.Parse(JsonMapper.ToObject(info["script"].ToString())["eventDayCloseBattle"].ToString());
                float videoNum = int.Parse(stateInfo["finishNum"].ToString());
                if (videoNum >= needNum)
                {
                    textDes.GetComponent<TextMeshProUGUI>().text = "可以提现" + info["content"] + "元啦";
                    CashProgress.GetChildByName("ImageCashProgressMask").GetComponent<RectTransform>().sizeDelta = new Vector2(500, 39);
                }
                else
                {
                    CashProgress.GetChildByName("ImageCashProgressMask").GetComponent<RectTransform>().sizeDelta = new Vector2(500 * (float.Parse(stateInfo["rate"].ToString()) / 100), 39);
                    textDes.GetComponent<TextMeshProUGUI>().text = "再闯关" + (needNum - videoNum) + "次又可提现啦";
                }
            }
            return;
        }


        var = withdrawTask["5"];
        arr = getArr(var, '-');

        stateInfo = getNowTask(arr);

        // Only this last group handles the no-task case; an empty "2" or "3" just falls through.
        if (stateInfo == null)
        {
            textDes.GetComponent<TextMeshProUGUI>().text = "";
            CashProgress.gameObject.SetActive(false);
            return;
        }

        info = withdrawTaskList[stateInfo["taskId"].ToString()];

        // Cast straight to bool, so the entry must hold a JSON boolean.
        bool isHidden = (bool)stateInfo["hidden"];

        if (int.Parse(stateInfo["gain"].ToString()) == 0 && !isHidden)
        {
            CashProgress.gameObject.SetActive(true);
            CashProgress.GetChildByName("ImageRightRedEnvelope").GetChildByName("TextRightCash").GetComponent<TextMeshProUGUI>().text = info["content"] + "元";
            CashProgress.GetChildByName("ImageLeftRedEnvelope").GetChildByName("TextLeftCash").GetComponent<TextMeshProUGUI>().text = info["content"] + "元";
            if (int.Parse(stateInfo["finish"].ToString()) == 1)
            {
                textDes.GetComponent<TextMeshProUGUI>().text = "可以提现" + info["content"] + "元啦";
                CashProgress.GetChildByName("ImageCashProgressMask").GetComponent<RectTransform>().sizeDelta = new Vector2(500, 39);
            }
            else
            {
                float needNum = int.Parse(JsonMapper.ToObject(info["script"].ToString())["eventDayCloseProp"].ToString());
                float videoNum = int.Parse(stateInfo["finishNum"].ToString());
                this.videoNum = (int)videoNum;
                taskInfo = info;
                taskState = stateInfo;
                if (videoNum >= needNum)
                {
                    textDes.GetComponent<TextMeshProUGUI>().text = "可以提现" + info["content"] + "元啦";
                    CashProgress.GetChildByName("ImageCashProgressMask").GetComponent<RectTransform>().sizeDelta = new Vector2(500, 39);
                }
                else
                {
                    CashProgress.GetChildByName("ImageCashProgressMask").GetComponent<RectTransform>().sizeDelta = new Vector2(500 * (float.Parse(stateInfo["rate"].ToString()) / 100), 39);
                    textDes.GetComponent<TextMeshProUGUI>().text = "再观看" + (needNum - videoNum) + "次视频又可提现啦";
                }
            }
            return;
        }
        // Reached when the group-"5" task is claimed or hidden.
        textDes.GetComponent<TextMeshProUGUI>().text = "";
        CashProgress.gameObject.SetActive(false);

    }

    /// <summary>
    /// Walks the ids in order and returns the first task that is visible and unclaimed, or finished
    /// and claimed today whether hidden or not; null if none fits. A task claimed today ends the
    /// scan, so later tasks of the list wait until the date changes. Every id must exist in
    /// withdrawTaskInfo or the indexer throws.
    /// </summary>
    private JsonData getNowTask(List<int> list) {
        JsonData b = null;
        for (int j = 0; j < list.Count; j++)
        {
            JsonData jsonD1 = withdrawTaskInfo[list[j].ToString()];
            bool isHidden = (bool)jsonD1["hidden"];

            int isGet = int.Parse(jsonD1["gain"].ToString());
            int isComplete = int.Parse(jsonD1["finish"].ToString());
            bool isCur = isGetRewards(jsonD1);

            if (!isHidden)
            {
                if (isComplete == 1 && isGet == 1 && isCur)
                {
                    b = jsonD1;
                    return b;
                }
                else if (isGet != 1)
                {
                    b = jsonD1;
                    return b;
                }
            }
            else {
                if (isComplete == 1 && isGet == 1 && isCur)
                {
                    b = jsonD1;
                    return b;
                }
            }
        }
        return b;
    }


    /// <summary>
    /// True when ctime falls on today's local date; both sides are formatted yyyy-MM-dd, so only
    /// the day is compared.
    /// </summary>
    private bool isGetRewards(JsonData info) {
        string nowDate = System.DateTime.Now.ToString("yyyy-MM-dd");
        System.DateTime createAt = System.DateTime.Parse(info["ctime"].ToString());

        string createAtStr = createAt.ToString("yyyy-MM-dd");
        if (nowDate == createAtStr)
        {
            return true;
        }

        return false;
    }


    /// <summary>
    /// Drops the first and last character, splits on the separator and parses each piece. Example:
    /// "[3-4-5]" with '-' gives {3, 4, 5}. Inputs shorter than three characters or with a
    /// non-numeric piece throw.
    /// </summary>
    private List<int> getArr(string s, char s1 = ',')
    {
        List<int> b = new List<int>();

        string s2 = s.Remove(0, 1);
        string[] s3 = s2.Remove(s2.Length - 1, 1).Split(s1);
        for (int i = 0; i < s3.Length; i++)
        {
            b.Add(int.Parse(s3[i]));
        }

        return b;
    }

    public void ShowBossLife()
    {
        bossLifeContainer.gameObject.SetActive(true);
    }

    /// <summary>
    /// Width is bossLife/maxBossLife of 780. Example: 40 of 200 gives 40 × 100 × 7.8 / 200 = 156.
    /// </summary>
    public void RefreshBossLife(string bossName, int bossLife, int maxBossLife)
    {
        textBossName.text = bossName;
        imageBossLife.rectTransform.sizeDelta = new Vector2(bossLife * 100 * 7.8f / maxBossLife, 20);
    }

    public void HideBossLife()
    {
        bossLifeContainer.gameObject.SetActive(false);
    }

    public void RefreshLife()
    {
        textLife.text = FightPlayerInfoManager.Instance.life + "/" + FightPlayerInfoManager.Instance.lifeMax;
        // Width grows 5.8 per life point rather than by life/lifeMax; 50 life gives 290.
        imageLife.rectTransform.sizeDelta = new Vector2(FightPlayerInfoManager.Instance.life * 5.8f, 40);
    }

    public void RefreshAll()
    {
        RefreshLife();
        textDiamond.text = "" + FightPlayerInfoManager.Instance.diamondCount * 100;
        textBox.text = "x" + FightPlayerInfoManager.Instance.getRedEnvelopeCount;
    }

    public void RefreshEnvelope()
    {
        textRedEnvelope.text = StaticFunction.Instance.FormatFloatDot2(PlayerInfo.Instance.gold) + "元";
        // Pulses the label: scale to 1.5 in 0.3 s, then back to 1 in 0.3 s, one after the other.
        Sequence mySequence = DOTween.Sequence();
        mySequence.Append(textRedEnvelope.transform.DOScale(new Vector3(1.5f, 1.5f, 1.5f), 0.3f).SetEase(Ease.Linear));
        mySequence.Append(textRedEnvelope.transform.DOScale(new Vector3(1f, 1f, 1f), 0.3f).SetEase(Ease.Linear));
    }

    void OnButtonPauseClick()
    {
        // The stage is paused before the panel opens; PausePanelController resumes it.
        StageManager.Instance.Pause();
        MapUIManager.Instance.ShowPopupPanel(MapPopUpType.Pause);
    }

    void OnButtonSheildClick()
    {
        // Clicks within 30 seconds of the last shield opening are ignored, matching the cooldown
        // Update shows.
        if (Time.time - FightPlayerInfoManager.Instance.lastOpenShieldTime < 30)
            return;

        PlayerPlaneController.Instance.OpenSheild();
        // Without raycastTarget the button gets no clicks until Update turns it back on.
        SetButtonSheileEnable(false);
    }

    public void SetButtonSheileEnable(bool enable)
    {
        imageButtonSheild.raycastTarget = enable;
    }

    void Update()
    {
        // Seconds left of the cooldown. Example: 12 s after opening, time is 18, the label shows
        // 18 and the fill is 1 − 18/30 = 0.4.
        float time = 30 - (Time.time - FightPlayerInfoManager.Instance.lastOpenShieldTime);
        if (time > 0)
        {
            textSheildTime.text = "" + (int)time;
            imageButtonSheild.fillAmount = 1 - (time / 30);
        }
        else
        {
            textSheildTime.text = "";
            imageButtonSheild.fillAmount = 1;
            // Runs every frame after the cooldown, keeping the button clickable.
            SetButtonSheileEnable(true);
        }
    }

    public Vector2 GetRedEnvelopeScreenPosition()
    {
        return RectTransformUtility.WorldToScreenPoint(MapUIManager.Instance.UICamera, imageRedEnvelope.transform.position);
    }

    void RefreshMoney(params object[] paramList)
    {
        // Delays the gold refresh by 2 seconds; Invoke finds the method by name, so renaming
        // RefreshEnvelope stops this call.
        this.Invoke("RefreshEnvelope", 2);
    }

    private void OnDestroy()
    {
        buttonPause.onClick.RemoveListener(OnButtonPauseClick);
        buttonPause.onClick.RemoveListener(OnButtonSheildClick);
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.RefreshMoney, RefreshMoney);
    }
}
