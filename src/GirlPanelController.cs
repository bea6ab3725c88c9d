/*
 * Shows the rescued girl after a stage: on start it finds the current stage's rescue girl and
 * shows her name and photo, and the continue button returns to the main scene.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
using QFramework;


public class GirlPanelController : MonoBehaviour, IMsgReceiver
{
    public Button buttonContinue;
    public RawImage imageGirl;
    public TMP_Text textName;
    private Transform content;

    private string photoTextureDir = "Texture/photo/role";

    private void Awake()
    {
        content = this.transform.GetChildByName("Content");
    }

    void OnEnable()
    {
        content.localScale = new Vector3(0.8f, 0.8f, 0.8f);
        content.DOScale(new Vector3(1f, 1f, 1f), 1).SetEase(Ease.OutElastic);
    }

    private void Start()
    {
        buttonContinue.onClick.AddListener(OnButtonContinueClick);

        int bigStageIndex = StageManager.Instance.currentBigStageIndex;
        int littleStageIndex = StageManager.Instance.currentLittleStageIndex;
        // Stages are numbered seven per big stage. Example: big stage 2, little stage 3 gives (2 −
        // 1) × 7 + 3 = 10.
        int allStageIndex = (bigStageIndex - 1) * 7 + littleStageIndex;
        StageBaseInfo stageInfo = DataManager.Instance.GetStageBaseInfo(allStageIndex);

        RoleInfo roleInfo = DataManager.Instance.GetRoleInfo(stageInfo.rescueGirlID);
        if (roleInfo == null)
        {
            textName.text = "";
            // Without a role the name is blanked, and the photo and the message registration are
            // skipped.
            return;
        }

        textName.text = roleInfo.roleName;

        // Path is the directory plus the id; photo 12 loads Texture/photo/role12.
        imageGirl.texture = ResourceManager.Instance.GetTexture(photoTextureDir + roleInfo.photoID);

        // Photo 299 is placed at x 220; every other photo at x 70.
        if (roleInfo.photoID == 299)
        {
            imageGirl.transform.localPosition = new Vector3(220, 90, 0);
        }
        else
        {
            imageGirl.transform.localPosition = new Vector3(70, 90, 0);
        }

        QMsgDispatcher.RegisterLogicMsg(this, QMsgType.RequestAddPropSuccess, OnAddPropSuccess);
    }

    void OnButtonContinueClick()
    {
        DataManager.Instance.defaultMainSceneBasePanel = MainBasePanelType.Main;
        SceneLoadManager.Instance.LoadScene("MainScene");
    }

    void OnAddPropSuccess(params object[] paramList)
    {
    }

    private void OnDestroy()
    {
        buttonContinue.onClick.RemoveListener(OnButtonContinueClick);
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.RequestAddPropSuccess, OnAddPropSuccess);
    }

}
