/*
 * Runs one pooled modal alert. SetAlert fills in the text, shows only the buttons for the
 * requested AlertType and stores the two callbacks. Any click runs the matching callback and then
 * returns the panel to the pool. Each time the object is enabled, the Content child plays its
 * pop-in scale tween again.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using TMPro;

public class AlertPanelController : MonoBehaviour
{
    public TMP_Text textContent;

    public Button buttonOK;
    public Button buttonOK2;
    public Button buttonCancel;
    public Button buttonYes;
    public Button buttonNo;

    Transform content;

    AlertCallBack okCallBack;
    AlertCallBack cancelCallBack;

    private void Awake()
    {
        content = transform.GetChildByName("Content");
    }

    private void OnEnable()
    {
        content.localScale = new Vector3(0.8f, 0.8f, 0.8f);
        content.DOScale(new Vector3(1f, 1f, 1f), 1f).SetEase(Ease.OutElastic);

        GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
    }

    // Start is called before the first frame update
    void Start()
    {
        // Listeners are added once in Start rather than in OnEnable, so reusing the panel does not
        // stack duplicate handlers. OK, OK2 and Yes share one handler, and Cancel and No share the
        // other.
        buttonOK.onClick.AddListener(onButtonOKClick);
        buttonOK2.onClick.AddListener(onButtonOKClick);
        buttonCancel.onClick.AddListener(onButtonCancelClick);
        buttonYes.onClick.AddListener(onButtonOKClick);
        buttonNo.onClick.AddListener(onButtonCancelClick);
    }

    private void onButtonOKClick()
    {
        // Either callback may be null; the panel still hides.
        if (okCallBack != null)
        {
            okCallBack();
        }

        Hide();
    }

    private void onButtonCancelClick()
    {
        if (cancelCallBack != null)
        {
            cancelCallBack();
        }

        Hide();
    }

    private void Hide()
    {
        PoolManager.Instance.ReturnObject(gameObject);
    }

    public void SetAlert(string content, AlertType alertType, AlertCallBack okCallBack, AlertCallBack cancelCallBack)
    {
        this.textContent.text = content;

        // All five buttons are hidden first, so only the set for this alertType is visible,
        // whatever an earlier call showed. An alertType outside the three cases leaves every
        // button hidden.
        buttonOK.gameObject.SetActive(false);
        buttonOK2.gameObject.SetActive(false);
        buttonCancel.gameObject.SetActive(false);
        buttonYes.gameObject.SetActive(false);
        buttonNo.gameObject.SetActive(false);

        switch (alertType)
        {
            case AlertType.Ok:
                buttonOK.gameObject.SetActive(true);
                break;

            case AlertType.OkCancel:
                // OkCancel shows buttonOK2 instead of buttonOK; both call the same OK handler.
                buttonOK2.gameObject.SetActive(true); 
                buttonCancel.gameObject.SetActive(true);
                break;
 
            case AlertType.YesNo:
                buttonYes.gameObject.SetActive(true);
                buttonNo.gameObject.SetActive(true);
                break;
        }

        // These overwrite the callbacks from any previous SetAlert, so a reused panel never fires
        // an earlier caller's callback.
        this.okCallBack = okCallBack;
        this.cancelCallBack = cancelCallBack;
    }

    private void OnDestroy()
    {
        buttonOK.onClick.RemoveListener(onButtonOKClick);
        buttonOK2.onClick.RemoveListener(onButtonOKClick);
        buttonCancel.onClick.RemoveListener(onButtonCancelClick);
        buttonYes.onClick.RemoveListener(onButtonOKClick);
        buttonNo.onClick.RemoveListener(onButtonCancelClick);
    }
}
