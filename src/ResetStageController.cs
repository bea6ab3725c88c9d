using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The daily stage-reset popup (Prefabs/MainUI/resetStage/UIResetStage), taken from the pool by
/// MainPanelController. Reset asks the server to start the stages over from stage 1; its reply
/// re-reads the progress through RequestSingleBattleList, and the player then starts stage 1 from
/// the main panel. Reset also clears the saved mission flags and reads them again, so every
/// stage's missions can be earned again. Cancel runs cancelCallBack, which starts the selected
/// stage as it is.
/// </summary>
public class ResetStageController : MonoBehaviour
{
    public Button buttonReset;
    public Button buttonCancel;

    public ResetStageCallBack cancelCallBack;

    // Start is called before the first frame update
    void Start()
    {
        // Listeners are added once here, so reusing the panel does not stack duplicate handlers.
        buttonReset.onClick.AddListener(OnButtonResetClick);
        buttonCancel.onClick.AddListener(OnButtonCancelClick);
    }

    void OnButtonResetClick()
    {
        HttpManager.Instance.RequestBattleReset(1);
        DataManager.Instance.ClearStageMissionCompleteData();
        DataManager.Instance.LoadStageMissionCompleteData();
        Close();
    }

    void OnButtonCancelClick()
    {
        if (cancelCallBack != null)
        {
            cancelCallBack();
        }
        Close();
    }

    void Close()
    {
        PoolManager.Instance.ReturnObject(gameObject);
    }

    void OnDestroy()
    {
        buttonReset.onClick.RemoveListener(OnButtonResetClick);
        buttonCancel.onClick.RemoveListener(OnButtonCancelClick);
    }
}
