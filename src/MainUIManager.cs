/*
 * Holds a single scene-wide instance that switches the main-scene base panels, parents popups and
 * tips under fixed containers, and shows the gold award panel. Awake publishes the instance, so
 * other scripts can reach it only after this object has woken. Start then hides the base panels,
 * opens the default one named by DataManager and subscribes to network timeouts, which OnDestroy
 * unsubscribes. A timeout shows an OK alert whose handler asks HttpDriver to restart its JSON
 * request. The award panel first shows the total before the award and swaps in the final total two
 * seconds later.
 */
using UnityEngine;
using QFramework;
using LitJson;
using TMPro;

public class MainUIManager : MonoBehaviour, IMsgReceiver
{
    /// <summary>
    /// Assigned in Awake, so if two copies exist in a scene the last one to wake replaces the
    /// other.
    /// </summary>
    public static MainUIManager Instance;

    public Camera UICamera;
    public GameObject mainPanel;
    public GameObject stagePanel;
    public Transform PopupPanel;  //弹出面板容器
    public Transform alertContainer;


    /// <summary>
    /// Path passed to PoolManager.GetObject each time a tips popup is needed.
    /// </summary>
    private string tipsPanelDir = "Prefabs/Alert/TipsPanel";

    public Transform awardPanel;
    public Transform goldTxt;

    private void Awake()
    {
        Instance = this;
    }
    void Start()
    {
        //一开始关闭所有二级面板和弹出面板
        CloseAllPopupPanel();
        CloseAllBasePanel();

        ShowBasePanel(DataManager.Instance.defaultMainSceneBasePanel);


        QMsgDispatcher.RegisterLogicMsg(this, QMsgType.NetworkTimeOut, OnNetworkTimeOut);
    }
    /// <summary>
    /// 关闭所有首页的二级页面
    /// </summary>
    public void CloseAllBasePanel()
    {
        mainPanel.SetActive(false);
        stagePanel.SetActive(false);
    }
    public void ShowBasePanel(MainBasePanelType type)
    {
        // Closing first keeps at most one base panel visible; a type matching neither case leaves
        // both hidden.
        CloseAllBasePanel();
        switch (type)
        {
            case MainBasePanelType.Main:
                mainPanel.SetActive(true);
                break;
            case MainBasePanelType.Stage://关卡
                stagePanel.SetActive(true);
                break;
        }
    }
    /// <summary>
    /// 往弹出面板容器添加弹出面板
    /// </summary>
    /// <param name="Prefab"></param>
    public void addPopupPanel(GameObject Prefab)
    {
        // Creates a new copy on every call, unlike AddPopup, which only reparents an object the
        // caller already has.
        GameObject go = Instantiate(Prefab);
        // Passing false keeps the prefab's local layout relative to the container instead of
        // preserving its world position.
        go.transform.SetParent(PopupPanel, false);
        go.transform.localPosition = new Vector3(0, 0, 0);
        go.transform.localScale = new Vector3(1, 1, 1);
    }
    //弹出面板
    public void AddPopup(GameObject popupPanel)
    {
        popupPanel.transform.SetParent(PopupPanel, false);
        popupPanel.transform.localPosition = new Vector3(0, 0, 0);
        popupPanel.transform.localScale = new Vector3(1, 1, 1);
    }
    public void CloseAllPopupPanel()
    {
    }
    public void ShowPopupPanel(MainPopUpType type)
    {
    }
    public void HidePopupPanel(MainPopUpType type)
    {
    }

    public void ShowTips(string tips = "")
    {
        GameObject popup = PoolManager.Instance.GetObject(tipsPanelDir);
        // This SetParent keeps the world position, so scale and position are reset on the next
        // lines; the zero offsets then stretch the RectTransform to fill the container exactly.
        popup.transform.SetParent(alertContainer);
        popup.transform.localScale = Vector3.one;
        popup.transform.localPosition = Vector3.zero;

        popup.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
        popup.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);

        popup.GetComponent<TipsPanelController>().SetTips(tips);
    }

    private void OnNetworkTimeOut(params object[] paramList)
    {
        AlertManager.Instance.ShowAlert("网络连接超时！", AlertType.Ok, OkAlertHander);
    }
    private void OkAlertHander()
    {
        HttpDriver.Instance.RestartJsonDataRequest();
    }
    public void ShowAwardPanel(float num)
    {
        awardPanel.gameObject.SetActive(true);
        // The won amount goes in the gold label; the total from PlayerInfo is formatted by
        // FormatFloatDot2 for the txt label.
        awardPanel.GetChildByName("gold").GetComponent<TextMeshProUGUI>().text = num.ToString() + "元";
        awardPanel.GetChildByName("txt").GetComponent<TextMeshProUGUI>().text = StaticFunction.Instance.FormatFloatDot2(PlayerInfo.Instance.gold) + "元";
        AlertManager.Instance.ShowTips("恭喜获得" + num + "元");
        // The header label first shows the total minus the award, e.g. gold 12.5 and num 2.5 shows
        // 10, while the red envelope icon flies; updateGold writes the full total two seconds
        // later.
        goldTxt.GetComponent<TextMeshProUGUI>().text = StaticFunction.Instance.FormatFloatDot2((PlayerInfo.Instance.gold - num)) + "元";
        FlyIconManager.Instance.FlyRedEnvelopeIcon(MainPanelController.Instance.GetRedEnvelopeScreenPosition(), num);
        // Invoke finds the method by its name string, so renaming updateGold stops this delayed
        // update without any compile error.
        Invoke("updateGold", 2.0f);
    }
    void updateGold()
    {
        goldTxt.GetComponent<TextMeshProUGUI>().text = StaticFunction.Instance.FormatFloatDot2((PlayerInfo.Instance.gold)) + "元";
    }
    public void closeAwardPanel()
    {
        awardPanel.gameObject.SetActive(false);
    }

    void OnDestroy()
    {
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.NetworkTimeOut, OnNetworkTimeOut);
    }
}
