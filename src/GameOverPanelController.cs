/*
 * Runs the game-over popup: its content pops in on each enable, and the player can revive by
 * watching a rewarded video or give up to the main scene. The video-closed message is heard only
 * while the panel is enabled; its handler restarts the player and stage and hides the panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;
using QFramework;

public class GameOverPanelController : MonoBehaviour, IMsgReceiver
{
    public Button buttonContinue;
    public Button buttonGiveUp;
    private Transform content;

    private void Awake()
    {
        content = this.transform.GetChildByName("Content");
    }

    void OnEnable()
    {
        // Reset to 0.8 first so every opening replays the elastic grow to full size.
        content.localScale = new Vector3(0.8f, 0.8f, 0.8f);
        content.DOScale(new Vector3(1f, 1f, 1f), 1).SetEase(Ease.OutElastic);

        QMsgDispatcher.RegisterLogicMsg(this, QMsgType.RewardedVideoClosed, OnRewardedVideoClosed);
    }

    private void Start()
    {
        buttonContinue.onClick.AddListener(OnButtonContinueClick);
        buttonGiveUp.onClick.AddListener(OnButtonGiveUpClick);
    }

    /// <summary>
    /// 点击继续按钮的时候的上报
    /// </summary>
    private void REVIVE_AD_BI()
    {
        Dictionary<string, object> successInfoList = new Dictionary<string, object>();
        successInfoList.Add("revive_ad", 1);

        BIManager.Instance.Track(BIEventName.revive_ad.ToString(), successInfoList);
    }

    void OnButtonContinueClick()
    {
        // The revive event is tracked on the click, before the video is shown or watched.
        REVIVE_AD_BI();

        NBMediationManager.Instance.ShowRewardedVideo(ShowRewardedVideoType.None, null);
    }

    void OnRewardedVideoClosed(params object[] paramList)
    {
        PlayerPlaneController.Instance.Restart();
        StageManager.Instance.RestartImmediately();
        MapUIManager.Instance.HidePopupPanel(MapPopUpType.GameOver);
    }

    void OnButtonGiveUpClick()
    {
        // Giving up is refused while at most the first stage is unlocked.
        if (DataManager.Instance.currentUnLockStageIndex <= 1)
        {
            AlertManager.Instance.ShowTips("本关不可以放弃！");
            return;
        }
        // Set before the load so the value is in place when the main scene starts.
        DataManager.Instance.defaultMainSceneBasePanel = MainBasePanelType.Main;
        SceneLoadManager.Instance.LoadScene("MainScene");
    }

    void OnDisable()
    {
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.RewardedVideoClosed, OnRewardedVideoClosed);
    }

    private void OnDestroy()
    {
        buttonContinue.onClick.RemoveListener(OnButtonContinueClick);
        buttonGiveUp.onClick.RemoveListener(OnButtonGiveUpClick);
    }
}
