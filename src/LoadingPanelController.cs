/*
 * Runs the startup loading screen. After initializing DataManager, it either shows the
 * service-and-policy panel, setting and saving a flag so that panel appears only while the flag is
 * 0, or starts login straight away. Once login has started, Update fills a progress bar while a
 * RequestSingleBattleListSuccess message marks the stage list as loaded. Whichever finishes last
 * calls GotoNextScene, which runs once and picks FightScene or MainScene. A NetworkTimeOut message
 * shows an alert whose OK button clears pending HTTP requests and asks for the user again.
 */
using System.Collections.Generic;
using UnityEngine;
using QFramework;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Networking;

public class LoadingPanelController : BasePanelController, IMsgReceiver
{
    public Image maskProgress;

    public TMP_Text textProgress;

    public GameObject serviceAndPolicyPanel;

    public GameObject servicePanel;

    public GameObject policyPanel;

    public static LoadingPanelController Instance;

    //是否开始登录
    private bool startLoginFlag;
    //当前是否请求过关列表成功
    private bool isRequestSingleBattleListSuccess;
    //当前进度计数
    private int progressCount;
    //当前帧计数
    private int frameCount;
    //是否已跳转到下一个场景
    private bool isGotoNextScene;

    void Awake()
    {
        Instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        // DataManager is initialized before any of its fields are read below.
        DataManager.Instance.Init();

        progressCount = 0;
        frameCount = 0;

        // Both handlers are removed in OnDestroy, and either one may fire before or after the bar
        // is full.
        QMsgDispatcher.RegisterLogicMsg(this, QMsgType.RequestSingleBattleListSuccess, OnRequestSingleBattleListSuccess);
        QMsgDispatcher.RegisterLogicMsg(this, QMsgType.NetworkTimeOut, OnNetworkTimeOut);

        if (DataManager.Instance.lookedServiceAndPolicyFlag == 0)
        {
            ShowServiceAndPolicyPanel();
            // The flag is saved as soon as the panel is shown, and login is not started on this
            // path.
            DataManager.Instance.lookedServiceAndPolicyFlag = 1;
            DataManager.Instance.SaveLookedServiceAndPolicyFlag();
        }
        else
        {
            StartLogin();
        }
    }

    private void ShowServiceAndPolicyPanel()
    {
        servicePanel.SetActive(false);
        policyPanel.SetActive(false);
        serviceAndPolicyPanel.SetActive(true);
    }

    public void ShowServicePanel()
    {
        servicePanel.SetActive(true);
    }

    public void ShowPolicyPanel()
    {
        policyPanel.SetActive(true);
    }

    /// <summary>
    /// Public so it can be called from outside Start; setting startLoginFlag is what lets Update
    /// begin moving the bar.
    /// </summary>
    public void StartLogin()
    {
        startLoginFlag = true;
        HttpManager.Instance.StartLogin();
    }

    void OnEnable()
    {
        Show();
    }


    private void OnRequestSingleBattleListSuccess(params object[] paramList)
    {
        Debug.LogError("OnRequestSingleBattleListSuccess");
        isRequestSingleBattleListSuccess = true;

        //如果此时进度条已经走完了
        if(progressCount >= 100)
        {
            GotoNextScene();
        }
    }

    /// <summary>
    /// 跳转到下一个场景
    /// </summary>
    private void GotoNextScene()
    {
        // Guard so the Update path and the message path cannot both load a scene.
        if (isGotoNextScene)
        {
            return;
        }
        isGotoNextScene = true;

        Dictionary<string, object> eventParams3 = new Dictionary<string, object>
        {
            { "exit_start_page", 1 }
        };
        BIManager.Instance.Track(BIEventName.exit_start_page.ToString(), eventParams3);
        // With the unlock index at 1 or below, the player goes straight into stage 1-1 after a
        // vitality change of -1 is requested; everyone else lands in MainScene.
        if (DataManager.Instance.currentUnLockStageIndex <= 1)
        {
            FightPlayerInfoManager.Instance.bigStageIndex = 1;
            FightPlayerInfoManager.Instance.littleStageIndex = 1;
            HttpManager.Instance.RequestAddVitality(-1);
            SceneLoadManager.Instance.LoadSceneImmediately("FightScene");
        }
        else
        {
            SceneLoadManager.Instance.LoadSceneImmediately("MainScene");
        }
    }

    /// <summary>
    /// 网络连接超时
    /// </summary>
    /// <param name="paramList"></param>
    private void OnNetworkTimeOut(params object[] paramList)
    {
        AlertManager.Instance.ShowAlert("网络连接超时！", AlertType.Ok, OkAlertHander, null);
    }

    private void OkAlertHander()
    {
        // The pending request list is cleared before RequestUserFind is sent again.
        HttpDriver.Instance.ClearJsonDataRequestInfoList();
        HttpManager.Instance.RequestUserFind();
    }

    void Update()
    {
        if(!startLoginFlag)
        {
            return;
        }

        // Width scales from 0 to 950 with integer math: at 37% the mask is 950*37/100 = 351 wide,
        // with the height fixed at 40.
        maskProgress.rectTransform.sizeDelta = new Vector2(950 * progressCount / 100, 40);

        textProgress.text = progressCount + "%";

        // Any int mod 1 is 0, so progress rises by one on every frame after login starts, and
        // about 101 frames pass before the clamp below first runs.
        if (frameCount % 1 == 0)
        {
            progressCount += 1;

            //强制最大到100
            if (progressCount > 100)
            {
                progressCount = 100;

                if (isRequestSingleBattleListSuccess)
                {
                    GotoNextScene();
                }
            }
        }

        frameCount++;
    }

    public override void Show()
    {
    }

    public override void Hide()
    {
    }

    void OnDisable()
    {
        Hide();
    }

    void OnDestroy()
    {
        // Unregistering stops the dispatcher from calling back into this destroyed panel.
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.RequestSingleBattleListSuccess, OnRequestSingleBattleListSuccess);
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.NetworkTimeOut, OnNetworkTimeOut);
    }
}
