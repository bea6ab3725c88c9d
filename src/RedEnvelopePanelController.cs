/*
 * Shows a red envelope reward offer during a fight: the panel pops in, displays the first reward
 * amount and reveals the give-up button after three seconds. Claiming tracks an analytics event
 * and sends the gain and detail requests. The detail reply either opens a rewarded video or, below
 * unlock index 1, resumes the stage and hides the panel; closing a red-envelope video resumes and
 * hides with a tip. The isRewardVideoShow flag carries the choice into OnDisable, which flies the
 * envelope icon and requests a money refresh only after a claim.
 */
using System.Collections.Generic;
using DG.Tweening;
using QFramework;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class RedEnvelopePanelController : MonoBehaviour, IMsgReceiver,IMsgSender
{
    public Button buttonGetReward;
    public Button buttonGiveUp;

    Transform content;
    List<bool> missionCompleteFlagList;
    public TMP_Text textGold;

    float getRedEnvelopeCount;

    /// <summary>
    /// Set by a claim and cleared by give-up; other closes leave it unchanged, and OnEnable does
    /// not reset it.
    /// </summary>
    bool isRewardVideoShow;

    void Awake()
    {
        content = transform.GetChildByName("Content");
    }

    void OnEnable()
    {
        content.localScale = new Vector3(0.8f, 0.8f, 0.8f);
        content.DOScale(new Vector3(1f, 1f, 1f), 1f).SetEase(Ease.OutElastic);

        missionCompleteFlagList = new List<bool>();
        for (int i = 0; i < 4; i++)
        {
            missionCompleteFlagList.Add(false);
        }

        if (FightPlayerInfoManager.Instance.beDemageTimes < 5)
        {
            missionCompleteFlagList[0] = true;
        }

        if (FightPlayerInfoManager.Instance.killEnemyCount > 15)
        {
            missionCompleteFlagList[1] = true;
        }

        if (FightPlayerInfoManager.Instance.getRedEnvelopeCount >= 1)
        {
            missionCompleteFlagList[2] = true;
        }

        getRedEnvelopeCount = DataManager.Instance.currentRedEnvelopeInfo.rewardList[0].rewardNum;
        textGold.text = getRedEnvelopeCount + "元";


        QMsgDispatcher.RegisterLogicMsg(this, QMsgType.RewardedVideoClosed, OnRewardedVideoClosed);
        QMsgDispatcher.RegisterLogicMsg(this, QMsgType.RequestProfitTaskDetailSuccess, OnRequestProfitTaskDetailSuccess);

        buttonGiveUp.gameObject.SetActive(false);
        // Invoke looks the method up by its string name, so renaming ShowButtonGiveUp stops the
        // button from ever appearing.
        this.Invoke("ShowButtonGiveUp", 3f);
    }

    void ShowButtonGiveUp()
    {
        buttonGiveUp.gameObject.SetActive(true);
    }

    // Start is called before the first frame update
    void Start()
    {
        // Button listeners are added once here and removed in OnDestroy, while message handlers
        // follow the enable/disable cycle.
        buttonGetReward.onClick.AddListener(OnButtonGetRewardClick);
        buttonGiveUp.onClick.AddListener(OnButtonGiveUpClick);
    }

    void OnButtonGetRewardClick()
    {
        isRewardVideoShow = true;
        Dictionary<string, object> eventProperties1 = new Dictionary<string, object>
           {
               {BIEventName.open_redenvelope.ToString(), 1},

           };
        BIManager.Instance.Track(BIEventName.open_redenvelope.ToString(), eventProperties1);

        HttpManager.Instance.RequestProfitTaskGain(DataManager.Instance.currentRedEnvelopeInfo.redEnvelopeInfoID, 1);
        HttpManager.Instance.RequestProfitTaskDetail();
    }

    void OnRewardedVideoClosed(params object[] paramList)
    {
        // The video counter is updated on every rewarded video close; only red envelope videos get
        // past the type check.
        FightInfoPanelController.Instance.updateVideoNum();

        if (paramList[0].ToString() != ShowRewardedVideoType.RedEnvelope.ToString()) return;

        AlertManager.Instance.ShowTips("获得" + getRedEnvelopeCount + "元的红包！");
        StageManager.Instance.Resume();
        MapUIManager.Instance.HidePopupPanel(MapPopUpType.RedEnvelope);
    }

    void OnRequestProfitTaskDetailSuccess(params object[] paramList)
    {
        // Below unlock index 1 no video is shown, and the stage resumes with the panel closed
        // straight away.
        if (DataManager.Instance.currentUnLockStageIndex >= 1)
        {
            NBMediationManager.Instance.ShowRewardedVideo(ShowRewardedVideoType.RedEnvelope);
        }
        else
        {
            StageManager.Instance.Resume();
            MapUIManager.Instance.HidePopupPanel(MapPopUpType.RedEnvelope);
        }
    }

    void OnButtonGiveUpClick()
    {
        isRewardVideoShow = false;
        StageManager.Instance.Resume();
        MapUIManager.Instance.HidePopupPanel(MapPopUpType.RedEnvelope);
    }

    private void OnDisable()
    {
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.RequestProfitTaskDetailSuccess, OnRequestProfitTaskDetailSuccess);
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.RewardedVideoClosed, OnRewardedVideoClosed);

        if (isRewardVideoShow)
        {
            FlyIconManager.Instance.FlyRedEnvelopeIcon(FightInfoPanelController.Instance.GetRedEnvelopeScreenPosition(), getRedEnvelopeCount);

            this.SendLogicMsg(QMsgType.RefreshMoney);
        }

        // Runs on every hide, whichever path closed the panel.
        PlayerPlaneController.Instance.StartFlash(2.0f);
    }

    void OnDestroy()
    {
        buttonGiveUp.onClick.RemoveListener(OnButtonGiveUpClick);
        buttonGetReward.onClick.RemoveListener(OnButtonGetRewardClick);
    }
}
