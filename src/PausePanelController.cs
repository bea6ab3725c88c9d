/*
 * Handles the pause popup that FightInfoPanelController opens after pausing the stage. Continue
 * and close both resume the stage and hide the panel; give up returns to the main scene unless at
 * most the first stage is unlocked.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public class PausePanelController : MonoBehaviour
{
    public Button buttonContinue;
    public Button buttonGiveUp;
    public Button buttonClose;

    private Transform content;

    private void Awake()
    {
        content = this.transform.GetChildByName("Content");
    }

    void OnEnable()
    {
        // Reset to 0.8 so each opening replays the elastic pop-in.
        content.localScale = new Vector3(0.8f, 0.8f, 0.8f);
        content.DOScale(new Vector3(1f, 1f, 1f), 1).SetEase(Ease.OutElastic);
    }

    private void Start()
    {
        buttonContinue.onClick.AddListener(OnButtonContinueClick);
        // Close shares the continue handler, so closing the popup resumes the stage too.
        buttonClose.onClick.AddListener(OnButtonContinueClick);
        buttonGiveUp.onClick.AddListener(OnButtonGiveUpClick);
    }

    void OnButtonContinueClick()
    {
        StageManager.Instance.Resume();
        MapUIManager.Instance.HidePopupPanel(MapPopUpType.Pause);
    }

    void OnButtonGiveUpClick()
    {
        if (DataManager.Instance.currentUnLockStageIndex <= 1)
        {
            AlertManager.Instance.ShowTips("本关不可以放弃！");
            return;
        }
        DataManager.Instance.defaultMainSceneBasePanel = MainBasePanelType.Main;
        SceneLoadManager.Instance.LoadScene("MainScene");

    }

    private void OnDestroy()
    {
        buttonContinue.onClick.RemoveListener(OnButtonContinueClick);
        buttonClose.onClick.RemoveListener(OnButtonContinueClick);
        buttonGiveUp.onClick.RemoveListener(OnButtonGiveUpClick);
    }
}
