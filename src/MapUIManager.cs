/*
 * Holds the fight scene's popup panels and switches them on and off by MapPopUpType; other panels
 * reach it through the static Instance. Awake sets Instance and hides every panel, so all popups
 * start closed. It also listens for network timeouts and offers a retry alert.
 */
using UnityEngine;
using QFramework;
using DG.Tweening;

public class MapUIManager : MonoBehaviour, IMsgReceiver
{
    /// <summary>
    /// Assigned in Awake, before any Start runs, so other objects' Start methods can reach it.
    /// </summary>
    public static MapUIManager Instance;

    public Camera UICamera;
    public GameObject gameOverPanel;
    public GameObject stageCompletePanel;
    public GameObject readyPanel;
    public GameObject warningPanel;
    public GameObject successPanel;
    public GameObject dialogPanel;
    public GameObject pausePanel;
    public GameObject girlPanel;
    public GameObject redEnvelopePanel;

    void Awake()
    {
        Instance = this;
        // Closes panels left active in the scene before any Start runs.
        CloseAllPopupPanel();
    }

    private void Start()
    {
        QMsgDispatcher.RegisterLogicMsg(this, QMsgType.NetworkTimeOut, OnNetworkTimeOut);
    }

    /// <summary>
    /// Only deactivates; game state such as pause is left to the callers.
    /// </summary>
    public void CloseAllPopupPanel()
    {
        gameOverPanel.SetActive(false);
        readyPanel.SetActive(false);
        stageCompletePanel.SetActive(false);
        warningPanel.SetActive(false);
        successPanel.SetActive(false);
        dialogPanel.SetActive(false);
        pausePanel.SetActive(false);
        girlPanel.SetActive(false);
        redEnvelopePanel.SetActive(false);
    }

    /// <summary>
    /// Each type maps to one panel; a type without a case reaches default and nothing is shown.
    /// </summary>
    public void ShowPopupPanel(MapPopUpType type)
    {
        switch (type)
        {
            case MapPopUpType.GameOver:
                gameOverPanel.SetActive(true);
                break;
            case MapPopUpType.Ready:
                readyPanel.SetActive(true);
                break;
            case MapPopUpType.StageComplete:
                stageCompletePanel.SetActive(true);
                break;
            case MapPopUpType.Warning:
                warningPanel.SetActive(true);
                break;
            case MapPopUpType.Success:
                successPanel.SetActive(true);
                break;
            case MapPopUpType.Dialog:
                dialogPanel.SetActive(true);
                break;
            case MapPopUpType.Pause:
                pausePanel.SetActive(true);
                break;
            case MapPopUpType.Girl:
                girlPanel.SetActive(true);
                break;
            case MapPopUpType.RedEnvelope:
                redEnvelopePanel.SetActive(true);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Mirror of ShowPopupPanel; hiding an already hidden panel has no effect.
    /// </summary>
    public void HidePopupPanel(MapPopUpType type)
    {
        switch (type)
        {
            case MapPopUpType.GameOver:
                gameOverPanel.SetActive(false);
                break;
            case MapPopUpType.Ready:
                readyPanel.SetActive(false);
                break;
            case MapPopUpType.StageComplete:
                stageCompletePanel.SetActive(false);
                break;
            case MapPopUpType.Warning:
                warningPanel.SetActive(false);
                break;
            case MapPopUpType.Success:
                successPanel.SetActive(false);
                break;
            case MapPopUpType.Dialog:
                dialogPanel.SetActive(false);
                break;
            case MapPopUpType.Pause:
                pausePanel.SetActive(false);
                break;
            case MapPopUpType.Girl:
                girlPanel.SetActive(false);
                break;
            case MapPopUpType.RedEnvelope:
                redEnvelopePanel.SetActive(false);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Loads the dialog by id into the panel's controller, then activates it. If the panel is
    /// already open, SetActive(true) does not fire OnEnable again, so only the fields change.
    /// </summary>
    public void ShowDialog(int dialogID, DialogType dialogType)
    {
        DialogPanelController dialogPanelController = dialogPanel.GetComponent<DialogPanelController>();
        dialogPanelController.currentDialogInfo = DataManager.Instance.GetDialogInfo(dialogID);
        dialogPanelController.currentDialogType = dialogType;
        dialogPanel.SetActive(true);
    }

    void OnNetworkTimeOut(params object[] paramList)
    {
        // The alert has only an OK button; pressing it re-sends the JSON data request through
        // OkAlertHander.
        AlertManager.Instance.ShowAlert("网络连接超时！", AlertType.Ok, OkAlertHander, null);
    }

    private void OkAlertHander()
    {
        HttpDriver.Instance.RestartJsonDataRequest();
    }

    private void OnDestroy()
    {
        // Matches the registration in Start, so a destroyed manager gets no more timeout messages.
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.NetworkTimeOut, OnNetworkTimeOut);
    }
}
