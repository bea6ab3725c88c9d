/*
 * Runs the stage selection panel: picks the current big and little stage, scrolls the map to that
 * stage's page, feeds every map page its data and shows the selected stage's number and mission
 * completion. On enable, Show takes the selection from FightPlayerInfoManager, or works it out
 * from DataManager's unlocked stage when none is stored. The GO button sends a request to spend
 * one vitality. FightScene loads only when a RequestAddVitalitySuccess message arrives while
 * isReduceVitality is set. With no vitality left, an alert offers a rewarded video, and closing
 * that video re-enters the same start path. The static Instance, set in Awake, is how
 * StageMapRenderController reads and writes the selection.
 */
using LitJson;
using QFramework;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class StagePanelController : BasePanelController, IMsgReceiver
{
    /// <summary>
    /// Both selection indices are 1-based.
    /// </summary>
    public int selectedBigStageIndex = 1;
    public int selectedLittleStageIndex = 1;

    public Button buttonBack;
    public Button buttonGO;
    public RectTransform mapContent;
    public TMP_Text textMissionName;
    public List<Image> imageMissonCompleteFlagList;
    public List<TMP_Text> taskList;

    StageMissionCompleteInfo stageMissionCompleteInfo;

    string missionCompleteSpriteDir = "Texture/Stage/MissionComplete";
    string missionNotCompleteSpriteDir = "Texture/Stage/MissionNotComplete";

    public static StagePanelController Instance;

    /// <summary>
    /// Set just before the vitality request and cleared by the first success message. This lets
    /// only one scene load follow each request, and success messages with no request pending from
    /// this panel are ignored.
    /// </summary>
    bool isReduceVitality;

    void Awake()
    {
        Debug.LogError("StagePanelController Awake");
        Instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        buttonBack.onClick.AddListener(OnButtonBackClick);
        buttonGO.onClick.AddListener(OnButtonGoClick);
    }
    

    void OnEnable()
    {
        Show();

        // Handlers are registered here and removed in OnDisable, so messages are handled only
        // while the panel is active.
        QMsgDispatcher.RegisterLogicMsg(this, QMsgType.RequestAddVitalitySuccess, OnAddVitalitySuccess);
        QMsgDispatcher.RegisterLogicMsg(this, QMsgType.RewardedVideoClosed, OnRewardedVideoClosed);
    }

    public override void Show()
    {
        // A stored big index of zero or less means no stage has been chosen yet, so the selection
        // comes from the global unlock index. For example, unlock index 9 gives big (8)/7 + 1 = 2
        // and little 9 - 7 = 2; unlock index 7 gives big 1 and little 7.
        if (FightPlayerInfoManager.Instance.bigStageIndex <= 0)
        {
            int unlockStageIndex = DataManager.Instance.currentUnLockStageIndex;
            int bigStageIndex = (unlockStageIndex - 1) / 7 + 1;
            int littleStageIndex = (unlockStageIndex - (bigStageIndex - 1) * 7);

            FightPlayerInfoManager.Instance.bigStageIndex = bigStageIndex;
            FightPlayerInfoManager.Instance.littleStageIndex = littleStageIndex;
            selectedBigStageIndex = FightPlayerInfoManager.Instance.bigStageIndex;
            selectedLittleStageIndex = FightPlayerInfoManager.Instance.littleStageIndex;
        }
        else
        {
            //当前在哪个stage
            //上一次进入战斗在哪个stage
            selectedBigStageIndex = FightPlayerInfoManager.Instance.bigStageIndex;
            selectedLittleStageIndex = FightPlayerInfoManager.Instance.littleStageIndex;

        }

        // Each big stage page is 1080 units wide, so big stage 3 scrolls the content to x = -2160.
        mapContent.anchoredPosition = new Vector2(-1080 * (selectedBigStageIndex - 1), 0);

        Refresh();
    }

    public void Refresh()
    {
        List<BigStageInfo> bigStageInfoList = DataManager.Instance.GetBigStageInfoList();
        for (int i = 0; i < bigStageInfoList.Count; i++)
        {
            BigStageInfo bigStageInfo = bigStageInfoList[i];
            // Assumes child i of mapContent is the page for list entry i and carries a
            // StageMapRenderController.
            mapContent.GetChild(i).gameObject.GetComponent<StageMapRenderController>().SetBigStageInfo(bigStageInfo);
        }

        stageMissionCompleteInfo = DataManager.Instance.GetStageMissionCompleteInfo(selectedBigStageIndex, selectedLittleStageIndex);
        string stageIndex = "";
        // Same global stage number and two-digit padding as the map labels, so stage 8 shows as
        // "08".
        int currentStageIndex = (selectedBigStageIndex - 1) * 7 + selectedLittleStageIndex;
        if (currentStageIndex < 10)
        {
            stageIndex = "0" + currentStageIndex;
        }
        else
        {
            stageIndex = currentStageIndex.ToString();
        }
        textMissionName.text = "关卡 : " + stageIndex;

        // Both UI lists must hold at least as many entries as there are completion flags.
        for (int i = 0; i < stageMissionCompleteInfo.missionCompleteFlagList.Count; i++)
        {
            if (stageMissionCompleteInfo.missionCompleteFlagList[i])
            {
                imageMissonCompleteFlagList[i].sprite = ResourceManager.Instance.GetSprite(missionCompleteSpriteDir);
                taskList[i].color = new Color(248 / 255f, 217 / 255f, 88 / 255f, 255f);
            }
            else
            {
                imageMissonCompleteFlagList[i].sprite = ResourceManager.Instance.GetSprite(missionNotCompleteSpriteDir);
                taskList[i].color = new Color(76 / 255f, 140 / 255f, 126 / 255f, 255f);
            }
        }
    }

    public override void Hide()
    {

    }

    void OnButtonBackClick()
    {
        MainUIManager.Instance.ShowBasePanel(MainBasePanelType.Main);
    }

    void OnButtonGoClick()
    {
        // At zero vitality the alert's OK button leads to a rewarded video; cancel has no handler.
        if (PlayerInfo.Instance.vitality <= 0)
        {
            //体力不足，显示观看广告获取体力的界面
            AlertManager.Instance.ShowAlert("所需体力不足！观看视频可以继续闯关，确定观看？", AlertType.OkCancel, OkAlertHander, null);
        }
        else
        {
            ButtonGoClickHandler();
        }
    }

    void OkAlertHander()
    {
        //点击确认观看广告
        var dic = new Dictionary<string, object>();
        dic.Add("vitality_ad", 1);
        BIManager.Instance.Track(BIEventName.vitality_ad.ToString(), dic);

        // Nothing proceeds here directly. The RewardedVideoClosed message later calls
        // OnRewardedVideoClosed, which runs the normal start path.
        NBMediationManager.Instance.ShowRewardedVideo(ShowRewardedVideoType.None, null);
    }

    void ButtonGoClickHandler()
    {
        // Records and saves the time of this fight attempt before any requests go out.
        DataManager.Instance.lastFightTime = StaticFunction.Instance.ConvertDateTimeToInt(System.DateTime.Now);
        DataManager.Instance.SaveLastFightTime();

        var dic = new Dictionary<string, object>();
        dic.Add("start_stage", 1);
        BIManager.Instance.Track(BIEventName.start_stage.ToString(), dic);


        // Global level number; level 12 requests page (12-1)/5+1 = 3 with five entries per page.
        int stageIndex = (selectedBigStageIndex - 1) * 7 + selectedLittleStageIndex;

        // The battle list page is fetched only when this stage's server info is not already held
        // by DataManager.
        if (DataManager.Instance.GetStageServerInfo(stageIndex) == null)
        {
            int pager = (stageIndex - 1) / 5 + 1;
            HttpManager.Instance.RequestBattleList(pager, 5);
        }

        HttpManager.Instance.RequestProfitTaskDetail(null);

        // Must be set before the request so that the success handler sees it.
        isReduceVitality = true;
        // Passing -1 asks the server to deduct one vitality.
        HttpManager.Instance.RequestAddVitality(-1);
    }

    void OnRewardedVideoClosed(params object[] paramList)
    {
        // Runs the start path whenever a rewarded video closes while the panel is enabled; the
        // message parameters are not read.
        ButtonGoClickHandler();
    }

    void OnAddVitalitySuccess(params object[] paramList)
    {
        if (!isReduceVitality)
        {
            return;
        }
        isReduceVitality = false;

        // Stores the selection so the next Show restores this stage.
        FightPlayerInfoManager.Instance.bigStageIndex = selectedBigStageIndex;
        FightPlayerInfoManager.Instance.littleStageIndex = selectedLittleStageIndex;
        SceneLoadManager.Instance.LoadScene("FightScene");
    }

    void OnDisable()
    {
        Hide();

        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.RewardedVideoClosed, OnRewardedVideoClosed);
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.RequestAddVitalitySuccess, OnAddVitalitySuccess);
    }

    void OnDestroy()
    {
        // Removes the listeners added in Start.
        buttonBack.onClick.RemoveListener(OnButtonBackClick);
        buttonGO.onClick.RemoveListener(OnButtonGoClick);
    }
}
