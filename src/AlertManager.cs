/*
 * Shows pooled tip and alert panels under this object and switches a fixed waiting panel on and
 * off. Other code reaches it through the static Instance, which is set in Awake, so a call made
 * before this object wakes finds null. ShowTips and ShowAlert each take a panel from PoolManager
 * by resource path, re-parent it and reset its transform. They then pass the text and callbacks to
 * that panel's own controller, which returns the panel to the pool later.
 */
using UnityEngine.UI;
using UnityEngine;
using DG.Tweening;
using TMPro;

public class AlertManager : MonoBehaviour
{
    string tipsPanelDir = "Prefabs/Alert/TipsPanel";
    string alertPanelDir= "Prefabs/Alert/AlertPanel";

    public static AlertManager Instance;

    public GameObject waitingPanel;

    private void Awake()
    {
        Instance = this;
    }

    public void ShowTips(string tips = "")
    {
        GameObject tipsPanel = PoolManager.Instance.GetObject(tipsPanelDir);
        tipsPanel.transform.SetParent(transform);
        tipsPanel.transform.localScale = Vector3.one;
        tipsPanel.transform.localPosition = Vector3.zero;

        // Zero offsets make the panel's edges sit exactly on its anchors, so no size from the
        // prefab or an earlier use carries over.
        tipsPanel.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
        tipsPanel.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);

        tipsPanel.GetComponent<TipsPanelController>().SetTips(tips);
    }

    public void ShowAlert(string content, AlertType alertType = AlertType.Ok,
        AlertCallBack okCallBack = null, AlertCallBack cancelCallBack = null)
    {
        GameObject alertPanel = PoolManager.Instance.GetObject(alertPanelDir);
        alertPanel.transform.SetParent(transform);
        alertPanel.transform.localScale = Vector3.one;
        alertPanel.transform.localPosition = Vector3.zero;

        alertPanel.GetComponent<RectTransform>().offsetMin = new Vector2(0, 0);
        alertPanel.GetComponent<RectTransform>().offsetMax = new Vector2(0, 0);

        alertPanel.GetComponent<AlertPanelController>().SetAlert(content, alertType,okCallBack,cancelCallBack);
    }

    public void ShowWaiting()
    {
        waitingPanel.SetActive(true);
    }

    public void CloseWaiting()
    {
        waitingPanel.SetActive(false);
    }
}
