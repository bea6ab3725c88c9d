/*
 * Closes a service-text panel by handing its object back to PoolManager rather than destroying it,
 * while OnEnable scrolls the content back to the top so a reused instance opens at the start.
 */
using UnityEngine;
using UnityEngine.UI;

public class ServicePanelController : MonoBehaviour
{
    public Button buttonClose;
    public Transform scrollContent;

    void Start()
    {
        buttonClose.onClick.AddListener(OnButtonCloseClick);
    }

    void OnEnable()
    {
        scrollContent.localPosition = Vector3.zero;
    }

    public void OnButtonCloseClick()
    {
        Close();
    }

    void Close()
    {
        PoolManager.Instance.ReturnObject(gameObject);
    }

    void OnDisable()
    {
    }

    void OnDestroy()
    {
        buttonClose.onClick.RemoveListener(OnButtonCloseClick);
    }
}
