/*
 * Plays the victory banner when the panel is enabled: the two labels slide in together, hold for
 * two seconds and slide out by 3.0 s, then Close ends the fight and hides the popup.
 */
using DG.Tweening;
using QFramework;
using TMPro;
using UnityEngine;
public class SuccessPanelController : MonoBehaviour
{
    public TMP_Text textReady;
    public TMP_Text textFight;
    Sequence sequence;

    void Awake()
    {

    }

    void Start()
    {
    }

    private void OnEnable()
    {
        Show();
    }

    /// <summary>
    /// If the panel is disabled mid-animation, the sequence is killed and Close still runs, so the
    /// fight is exited anyway.
    /// </summary>
    private void OnDisable()
    {
        if (sequence != null && sequence.IsActive())
        {
            sequence.Kill();
            sequence = null;
            Close();
        }
    }

    public void Show()
    {
        textReady.rectTransform.anchoredPosition = new Vector2(-1000, 100);
        textFight.rectTransform.anchoredPosition = new Vector2(1000, 0);

        sequence = DOTween.Sequence();

        sequence.Append(textReady.transform.DOLocalMove(new Vector3(-50, 100, 0), 0.5f));
        sequence.Insert(0, textFight.transform.DOLocalMove(new Vector3(50, 0, 0), 0.5f));
        sequence.AppendInterval(2f);
        sequence.Append(textReady.transform.DOLocalMove(new Vector3(-1000, 100, 0), 0.5f));
        sequence.Insert(2.5f, textFight.transform.DOLocalMove(new Vector3(1000, 0, 0), 0.5f));
        sequence.AppendCallback(() =>
        {
            // Cleared before Close so that an OnDisable triggered by hiding the popup skips its
            // kill-and-close branch.
            sequence = null;
            Close();
        });
    }

    void Close()
    {
        PlayerPlaneController.Instance.ExitFight();
        MapUIManager.Instance.HidePopupPanel(MapPopUpType.Success);
    }
}
