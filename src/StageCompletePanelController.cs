/*
 * Ends a cleared stage: it grades three in-fight missions, shows whether the fourth, ad-bound
 * reward was already claimed, and offers Continue (claim the red envelope, usually through a
 * rewarded video) or Give Up. Both buttons save box counts and mission flags, then split on
 * whether the stage is the unlock frontier. A frontier clear sends server updates and waits for
 * the battle list reply, while a replay goes straight to an ad or the main scene. The click flags
 * and isRepeatStage link the asynchronous replies, the ad-close handlers and the final handler,
 * which opens the rescued-girl panel or loads the main scene.
 */
using System.Collections.Generic;
using DG.Tweening;
using QFramework;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class StageCompletePanelController : MonoBehaviour, IMsgReceiver
{
    public Button buttonContinue;
    public Button buttonGiveUp;

    Transform content;

    public TMP_Text textMission1;
    public TMP_Text textMission2;
    public TMP_Text textMission3;
    public TMP_Text textMission4;

    public TMP_Text textGold;
    public TMP_Text textMedal;

    /// <summary>
    /// Indexes 0–2 mirror the three graded missions; index 3 is never set here because Continue
    /// records it directly.
    /// </summary>
    List<bool> missionCompleteFlagList;

    /// <summary>
    /// Records which button was taken in this showing; reset in OnEnable and read by the battle
    /// list reply handler to pick the reward or skip branch.
    /// </summary>
    bool isButtonGiveUpClick;
    bool isButtonGetRewardClick;
    /// <summary>
    /// True when the stage was below the unlock frontier (a replay); decides where the ad-close
    /// handlers send the player.
    /// </summary>
    bool isRepeatStage;

    /// <summary>
    /// Time.time stamps of the last accepted clicks, used for a three-second debounce shared by
    /// both buttons.
    /// </summary>
    float lastButtonGiveUpClickTime;
    float lastButtonContinueClickTime;

    void Awake()
    {
        content = transform.GetChildByName("Content");
        missionCompleteFlagList = new List<bool>();
        for (int i = 0; i < 4; i++)
        {
            missionCompleteFlagList.Add(false);
        }
    }

    void OnEnable()
    {
        content.localScale = new Vector3(0.8f, 0.8f, 0.8f);
        content.DOScale(new Vector3(1f, 1f, 1f), 1f).SetEase(Ease.OutElastic);

        isButtonGiveUpClick = false;
        isButtonGetRewardClick = false;
        isRepeatStage = false;
        // Rebuilt on each showing so results from an earlier stage do not carry over.
        missionCompleteFlagList = new List<bool>();
        for (int i = 0; i < 4; i++)
        {
            missionCompleteFlagList.Add(false);
        }

        textMission1.text = FightPlayerInfoManager.Instance.beDemageTimes + "次";
        // Mission 1 passes at five hits or fewer: 5 shows gold and 6 shows red.
        if (FightPlayerInfoManager.Instance.beDemageTimes > 5)
        {
            textMission1.color = Color.red;
        }
        else
        {
            textMission1.color = new Color(1f, 0.8f, 0f);
            missionCompleteFlagList[0] = true;
        }


        textMission2.text = FightPlayerInfoManager.Instance.killEnemyCount + "/15";
        // Mission 2 passes at 15 kills or more and is shown against the fixed target of 15.
        if(FightPlayerInfoManager.Instance.killEnemyCount < 15)
        {
            textMission2.color = Color.red;
        }
        else
        {
            textMission2.color = new Color(1f, 0.8f, 0f);
            missionCompleteFlagList[1] = true;
        }      


        textMission3.text = FightPlayerInfoManager.Instance.getRedEnvelopeCount + "个";
        if(FightPlayerInfoManager.Instance.getRedEnvelopeCount < 1)
        {
            textMission3.color = Color.red;
        }
        else
        {
            textMission3.color = new Color(1f, 0.8f, 0f);
            missionCompleteFlagList[2] = true;
        }    

        // The fourth row only reports whether mission 3 is already stored as complete for this
        // stage; it is not graded from fight data.
        if(!DataManager.Instance.GetStageMissionCompleteState(StageManager.Instance.currentBigStageIndex,StageManager.Instance.currentLittleStageIndex,3))
        {
            textMission4.text = "未领取";
            textMission4.color = Color.red;
        }  
        else
        {
            textMission4.text = "已领取";
            textMission4.color = new Color(1f, 0.8f, 0f);
        }

        int stage = (StageManager.Instance.currentBigStageIndex - 1) * 7 + StageManager.Instance.currentLittleStageIndex;
        StageBaseInfo stageBaseInfo = DataManager.Instance.GetStageBaseInfo(stage);
        StageServerInfo stageServerInfo = DataManager.Instance.GetStageServerInfo(stage);

        // Uses the first reward entry of the current red envelope, the same amount that is later
        // flown and announced.
        textGold.text = DataManager.Instance.currentRedEnvelopeInfo.rewardList[0].rewardNum+"元";
        textMedal.text = stageBaseInfo.medalCount + "";

        buttonGiveUp.gameObject.SetActive(false);
        // Give Up stays hidden for three seconds, and for the whole showing while the unlock index
        // is 1 or lower, which leaves Continue as the only choice on the first stage.
        if (DataManager.Instance.currentUnLockStageIndex > 1)
        {
            this.Invoke("ShowButtonGiveUp", 3f);
        }else{
            Dictionary<string, object> eventProperties1 = new Dictionary<string, object>
           {
               {BIEventName.show_stage_1_complete_panel.ToString(), 1},

           };
            BIManager.Instance.Track(BIEventName.show_stage_1_complete_panel.ToString(), eventProperties1);
        }
    }

    void ShowButtonGiveUp()
    {
        buttonGiveUp.gameObject.SetActive(true);
    }

    void Start()
    {
        buttonContinue.onClick.AddListener(OnButtonContinueClick);
        buttonGiveUp.onClick.AddListener(OnButtonGiveUpClick);

        // Registered once for the object's lifetime rather than per showing, and removed in
        // OnDestroy.
        QMsgDispatcher.RegisterLogicMsg(this, QMsgType.RequestSingleBattleListSuccess, OnRequestSingleBattleListSuccess);
        QMsgDispatcher.RegisterLogicMsg(this, QMsgType.RewardedVideoClosed, OnRewardedVideoClosed);
        QMsgDispatcher.RegisterLogicMsg(this, QMsgType.InterstitialAdClosed, OnInterstitialADClosed);
    }

    void OnButtonGiveUpClick()
    {
        // A click is ignored if either button was accepted within the last three seconds or a
        // choice was already made; because the flags reset only in OnEnable, one choice is taken
        // per showing.
        if(Time.time - lastButtonGiveUpClickTime < 3f) return;
        if(Time.time - lastButtonContinueClickTime < 3f)return;
        if (isButtonGiveUpClick || isButtonGetRewardClick) return;
        lastButtonGiveUpClickTime = Time.time;
        
        isButtonGiveUpClick = true;
        isButtonGetRewardClick = false;

        // Red envelopes picked up in the fight are added to the box count and saved before any
        // branching, so replays grant them too.
        PlayerInfo.Instance.boxCount = PlayerInfo.Instance.boxCount + FightPlayerInfoManager.Instance.getRedEnvelopeCount;
        PlayerInfo.Instance.SaveBoxCount();

        // Only missions passed in this run are written, and earlier completions are never cleared;
        // all of them are then saved at once.
        for (int i = 0; i < missionCompleteFlagList.Count; i++)
        {
            if (missionCompleteFlagList[i])
            {
                DataManager.Instance.SetStageMissionComplete(StageManager.Instance.currentBigStageIndex, StageManager.Instance.currentLittleStageIndex, i);
            }
        }

        DataManager.Instance.SaveStageMissionCompleteData();

        // Linear stage number at seven small stages per big stage, compared with the unlock index
        // to tell a frontier clear from a replay.
        int stage = (StageManager.Instance.currentBigStageIndex - 1) * 7 + StageManager.Instance.currentLittleStageIndex;
        StageServerInfo stageServerInfo = DataManager.Instance.GetStageServerInfo(stage);
        StageBaseInfo stageBaseInfo = DataManager.Instance.GetStageBaseInfo(stage);

        // A frontier clear while the unlock index is at most 105 pushes the result to the server
        // and requests the battle list; the flow continues in OnRequestSingleBattleListSuccess.
        if (stage >= DataManager.Instance.currentUnLockStageIndex && DataManager.Instance.currentUnLockStageIndex <= 105)
        {
            HttpManager.Instance.RequestBattleScoreUpdate(stage, stageServerInfo.level, FightPlayerInfoManager.Instance.diamondCount, stageServerInfo.missionAward);
            HttpManager.Instance.RequestBattleGain(stage);
            PlayerInfo.Instance.updateStageNum();

            if (stageBaseInfo.rescueGirlID > 0)
            {
                HttpManager.Instance.RequestAddProp(stageBaseInfo.rescueGirlID, 1);
                PlayerInfo.Instance.updateWorkerNum();
            }

            if (PlayerInfo.Instance.isRegister)
            {
                // The prop list is refreshed only for registered players on the first stage.
                if (DataManager.Instance.currentUnLockStageIndex <= 1)
                {
                    HttpManager.Instance.RequestGamePropList();
                }
            }

            HttpManager.Instance.RequestSingleBattleList(StageBattleType.Stage);

            if (DataManager.Instance.currentUnLockStageIndex <= 1)
            {
                Dictionary<string, object> eventProperties1 = new Dictionary<string, object>
           {
               {BIEventName.finish_stage_1.ToString(), 1},

           };
                BIManager.Instance.Track(BIEventName.finish_stage_1.ToString(), eventProperties1);
            }
        }
        else
        {
            // Replay: no server updates are sent. Above stage 3 an interstitial is shown half the
            // time (Random.Range(0, 100) yields 0–99, and 50 of those values pass), and its close
            // handler returns to the main scene.
            isRepeatStage = true;

            SkipStageReward_BI();

            if (stage > 3 && Random.Range(0, 100) < 50)
            {
                NBMediationManager.Instance.ShowInterstitial();
            }
            else
            {
                BackToMainScene();
            }
        }
    }

    void OnButtonContinueClick()
    {
        if(Time.time - lastButtonGiveUpClickTime < 3f) return;
        if(Time.time - lastButtonContinueClickTime < 3f)return;
        if (isButtonGiveUpClick || isButtonGetRewardClick) return;
        lastButtonContinueClickTime = Time.time;

        isRepeatStage = false;
        isButtonGetRewardClick = true;
        isButtonGiveUpClick = false;

        // Mission 3 is recorded directly, so the save below includes it along with any graded
        // missions.
        DataManager.Instance.SetStageMissionComplete(StageManager.Instance.currentBigStageIndex, StageManager.Instance.currentLittleStageIndex, 3);

        PlayerInfo.Instance.boxCount = PlayerInfo.Instance.boxCount + FightPlayerInfoManager.Instance.getRedEnvelopeCount;
        PlayerInfo.Instance.SaveBoxCount();

        for (int i = 0; i < missionCompleteFlagList.Count; i++)
        {
            if (missionCompleteFlagList[i])
            {
                DataManager.Instance.SetStageMissionComplete(StageManager.Instance.currentBigStageIndex, StageManager.Instance.currentLittleStageIndex, i);
            }
        }

        DataManager.Instance.SaveStageMissionCompleteData();

        int stage = (StageManager.Instance.currentBigStageIndex - 1) * 7 + StageManager.Instance.currentLittleStageIndex;
        StageServerInfo stageServerInfo = DataManager.Instance.GetStageServerInfo(stage);
        StageBaseInfo stageBaseInfo = DataManager.Instance.GetStageBaseInfo(stage);

        if (stage >= DataManager.Instance.currentUnLockStageIndex && DataManager.Instance.currentUnLockStageIndex <= 105)
        {
            HttpManager.Instance.RequestBattleScoreUpdate(stage, stageServerInfo.level, FightPlayerInfoManager.Instance.diamondCount, stageServerInfo.missionAward);
            HttpManager.Instance.RequestBattleGain(stage);
            // Unlike Give Up, both branches of Continue also send the red envelope gain request.
            HttpManager.Instance.RequestProfitTaskGain(DataManager.Instance.currentRedEnvelopeInfo.redEnvelopeInfoID, 1);
            PlayerInfo.Instance.updateStageNum();

            if (stageBaseInfo.rescueGirlID > 0)
            {
                HttpManager.Instance.RequestAddProp(stageBaseInfo.rescueGirlID, 1);
                PlayerInfo.Instance.updateWorkerNum();
            }

            if (PlayerInfo.Instance.isRegister)
            {
                if (DataManager.Instance.currentUnLockStageIndex <= 1)
                {
                    HttpManager.Instance.RequestGamePropList();
                }
            }

            HttpManager.Instance.RequestSingleBattleList(StageBattleType.Stage);

            if (DataManager.Instance.currentUnLockStageIndex <= 1)
            {
                Dictionary<string, object> eventProperties1 = new Dictionary<string, object>
           {
               {BIEventName.finish_stage_1.ToString(), 1},

           };
                BIManager.Instance.Track(BIEventName.finish_stage_1.ToString(), eventProperties1);
            }
        }
        else
        {
            isRepeatStage = true;
            HttpManager.Instance.RequestProfitTaskGain(DataManager.Instance.currentRedEnvelopeInfo.redEnvelopeInfoID, 1);

            StageRewardAD_BI();
            // Replay rewards go straight to a rewarded video, and OnRewardedVideoClosed finishes
            // the flow with isRepeatStage true.
            NBMediationManager.Instance.ShowRewardedVideo(ShowRewardedVideoType.GetStageReward);
        }
    }

    void StageRewardAD_BI()
    {
        Dictionary<string, object> eventProperties1 = new Dictionary<string, object>
        {
            { BIEventName.stage_reward_ad.ToString(),1},
        };

        BIManager.Instance.Track(BIEventName.stage_reward_ad.ToString(), eventProperties1);
    }

    void SkipStageReward_BI()
    {
        Dictionary<string, object> eventProperties1 = new Dictionary<string, object>
        {
            { BIEventName.skip_stage_reward.ToString(),1},

        };

        BIManager.Instance.Track(BIEventName.skip_stage_reward.ToString(), eventProperties1);
    }

    /// <summary>
    /// Ignores videos of other types. It flies the envelope icon and shows the amount, then after
    /// one second goes to the main scene for a replay, or to the final handler for a frontier
    /// clear.
    /// </summary>
    void OnRewardedVideoClosed(params object[] paramList)
    {
        if (paramList[0].ToString() != ShowRewardedVideoType.GetStageReward.ToString()) return;

        FightInfoPanelController.Instance.updateVideoNum();

        FlyIconManager.Instance.FlyRedEnvelopeIcon(FightInfoPanelController.Instance.GetRedEnvelopeScreenPosition(), DataManager.Instance.currentRedEnvelopeInfo.rewardList[0].rewardNum);
        int stage = (StageManager.Instance.currentBigStageIndex - 1) * 7 + StageManager.Instance.currentLittleStageIndex;
        DataManager.Instance.GetStageServerInfo(stage);

        if (isRepeatStage)
        {
            AlertManager.Instance.ShowTips("恭喜获得" + DataManager.Instance.currentRedEnvelopeInfo.rewardList[0].rewardNum + "元的红包！");
            AlertManager.Instance.ShowWaiting();
            FightInfoPanelController.Instance.RefreshAll();
            this.Invoke(nameof(BackToMainScene), 1.0f);            
        }
        else
        {
            AlertManager.Instance.ShowTips("恭喜获得" + DataManager.Instance.currentRedEnvelopeInfo.rewardList[0].rewardNum + "元的红包！");
            FightInfoPanelController.Instance.RefreshEnvelope();
            AlertManager.Instance.ShowWaiting();
            this.Invoke(nameof(RequestSingleBattleListSuccessHandler), 1.0f);
        }
    }

    void BackToMainScene()
    {
        AlertManager.Instance.CloseWaiting();
        DataManager.Instance.defaultMainSceneBasePanel = MainBasePanelType.Main;
        SceneLoadManager.Instance.LoadScene("MainScene");
    }

    /// <summary>
    /// Continues a frontier clear once the battle list arrives. After Continue, from unlock index 2
    /// on, a rewarded video finishes the flow; below that, the reward is granted without an ad and
    /// the final handler runs after one second. After Give Up, stages above 3 get a 50%
    /// interstitial; otherwise the final handler runs at once.
    /// </summary>
    void OnRequestSingleBattleListSuccess(params object[] paramList)
    {
        if(isButtonGetRewardClick)
        {
            if (DataManager.Instance.currentUnLockStageIndex >= 2)
            {
                StageRewardAD_BI();
                NBMediationManager.Instance.ShowRewardedVideo(ShowRewardedVideoType.GetStageReward);
            }
            else
            {
            FlyIconManager.Instance.FlyRedEnvelopeIcon(FightInfoPanelController.Instance.GetRedEnvelopeScreenPosition(), DataManager.Instance.currentRedEnvelopeInfo.rewardList[0].rewardNum);
            AlertManager.Instance.ShowTips("恭喜获得" + DataManager.Instance.currentRedEnvelopeInfo.rewardList[0].rewardNum + "元的红包！");
            FightInfoPanelController.Instance.RefreshEnvelope();
            AlertManager.Instance.ShowWaiting();
            this.Invoke(nameof( RequestSingleBattleListSuccessHandler), 1.0f);
            }
        }
        else
        {
            SkipStageReward_BI();

            int stage = (StageManager.Instance.currentBigStageIndex - 1) * 7 + StageManager.Instance.currentLittleStageIndex;

            if (stage > 3 && Random.Range(0, 100) < 50)
            {
                NBMediationManager.Instance.ShowInterstitial();
            }
            else
            {
                RequestSingleBattleListSuccessHandler();
            }
        }        
    }

    /// <summary>
    /// Reacts to every interstitial close it receives: replays go to the main scene and frontier
    /// clears go to the final handler.
    /// </summary>
    void OnInterstitialADClosed(params object[] paramList)
    {
        if (isRepeatStage)
        {
            BackToMainScene();
        }
        else
        {
            RequestSingleBattleListSuccessHandler();
        }
    }

    /// <summary>
    /// Final step after a frontier clear: closes the waiting indicator, syncs the fight indexes to
    /// the unlock index and adjusts the level, then opens the rescued-girl panel or loads the main
    /// scene.
    /// </summary>
    void RequestSingleBattleListSuccessHandler()
    {
        AlertManager.Instance.CloseWaiting();
        int stage = (StageManager.Instance.currentBigStageIndex - 1) * 7 + StageManager.Instance.currentLittleStageIndex;

        if (DataManager.Instance.currentUnLockStageIndex <= 105)
        {
            // Reverses the stage flattening: unlock index 10 gives big (9 / 7) + 1 = 2 and little
            // 10 − 7 = 3, while index 7 gives big 1, little 7.
            int currentBigStageBaseIndex = (DataManager.Instance.currentUnLockStageIndex - 1) / 7 + 1;

            int currentLittleStageBaseIndex = DataManager.Instance.currentUnLockStageIndex - (currentBigStageBaseIndex - 1) * 7;

            FightPlayerInfoManager.Instance.bigStageIndex = currentBigStageBaseIndex;
            FightPlayerInfoManager.Instance.littleStageIndex = currentLittleStageBaseIndex;
        }

        StageBaseInfo stageBaseInfo = DataManager.Instance.GetStageBaseInfo(stage);
        StageServerInfo stageServerInfo = DataManager.Instance.GetStageServerInfo(stage);

        // The stored level is a string, so int.Parse throws FormatException if it is not numeric.
        if (int.Parse(PlayerInfo.Instance.getUserData("level")) < stageServerInfo.level)
        {
            PlayerInfo.Instance.setUserData("level", 1);
            PlayerInfo.Instance.updateLevel();
        }

        // The girl panel opens only when the stage rescues a girl the player does not own yet;
        // otherwise the main scene loads with Main as its default panel.
        if (stageBaseInfo.rescueGirlID > 0 && PlayerInfo.Instance.GetUserProp(stageBaseInfo.rescueGirlID) == null)
        {
            MapUIManager.Instance.HidePopupPanel(MapPopUpType.StageComplete);
            MapUIManager.Instance.ShowPopupPanel(MapPopUpType.Girl);
        }
        else
        {
            DataManager.Instance.defaultMainSceneBasePanel = MainBasePanelType.Main;
            SceneLoadManager.Instance.LoadScene("MainScene");
        }
    }

    /// <summary>
    /// Removes the listeners and message handlers added in Start.
    /// </summary>
    void OnDestroy()
    {
        buttonGiveUp.onClick.RemoveListener(OnButtonGiveUpClick);
        buttonContinue.onClick.RemoveListener(OnButtonContinueClick);
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.RequestSingleBattleListSuccess, OnRequestSingleBattleListSuccess);
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.RewardedVideoClosed, OnRewardedVideoClosed);
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.InterstitialAdClosed, OnInterstitialADClosed);
    }
}
