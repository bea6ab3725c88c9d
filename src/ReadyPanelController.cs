/*
 * Plays the pre-fight intro each time the panel is enabled: the start sound, a "Stage NN" label
 * sliding across, then the Ready and Fight labels with the ready-go sound, after which the panel
 * hides its own popup. The DOTween sequence built in Show is the state shared with the pause and
 * resume handlers, which are registered in OnEnable and removed in OnDisable and OnDestroy.
 */
using DG.Tweening;
using QFramework;
using TMPro;
using UnityEngine;
public class ReadyPanelController : MonoBehaviour, IMsgReceiver
{
    public TMP_Text textStage;
    public TMP_Text textReady;
    public TMP_Text textFight;

    public AudioSource audioReadyGo;
    public AudioSource audioStart;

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
        QMsgDispatcher.RegisterLogicMsg(this, QMsgType.GamePause, OnPause);
        QMsgDispatcher.RegisterLogicMsg(this, QMsgType.GameResume, OnResume);
    }

    public void OnPause(params object[] paramList)
    {
        if(sequence != null){
            sequence.Pause();
        }
    }

    public void OnResume(params object[] paramList)
    {
         if (sequence != null)
        {
            sequence.Play();
        }
    }

    private void OnDisable()
    {
        Close();
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.GamePause, OnPause);
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.GameResume, OnResume);
    }

    public void Show()
    {
        PlayAudioStart();

        // Flattens the two-level index at seven small stages per big stage: big 2, little 3 gives
        // 7 + 3 = 10, while numbers under 10 are zero-padded, so big 1, little 3 shows "Stage 03".
        int stage = (StageManager.Instance.currentBigStageIndex - 1) * 7 + StageManager.Instance.currentLittleStageIndex;
        string textStageString = stage + "";
        if (stage < 10)
        {
            textStageString = "0" + stage;
        }

        textStage.text = "Stage " + textStageString;

        textStage.rectTransform.anchoredPosition = new Vector2(-1000, 100);
        textReady.rectTransform.anchoredPosition = new Vector2(-1000, 100);
        textFight.rectTransform.anchoredPosition = new Vector2(1000, 0);

        // Timeline: the stage label enters over 0–0.5 s, holds until 2.5 s and leaves by 3.0 s. At
        // 3.0 s the sound plays and Ready and Fight enter together; they hold until 5.5 s, both
        // leave by 6.0 s, and then Close runs. The Insert times are absolute, so they must track
        // the appended durations.
        sequence = DOTween.Sequence();

        sequence.Append(textStage.transform.DOLocalMove(new Vector3(-50, 100, 0), 0.5f));
        sequence.AppendInterval(2f);
        sequence.Append(textStage.transform.DOLocalMove(new Vector3(1000, 100, 0), 0.5f));
        sequence.AppendCallback(()=>{PlayAudioReadyGo();});//音效

        sequence.Append(textReady.transform.DOLocalMove(new Vector3(-50, 100, 0), 0.5f));
        sequence.Insert(3.0f, textFight.transform.DOLocalMove(new Vector3(50, 0, 0), 0.5f));
        sequence.AppendInterval(2f);
        sequence.Append(textReady.transform.DOLocalMove(new Vector3(-1000, 100, 0), 0.5f));
        sequence.Insert(5.5f, textFight.transform.DOLocalMove(new Vector3(1000, 0, 0), 0.5f));
        sequence.AppendCallback(Close);
    }

    void PlayAudioReadyGo()
    {
        if (audioReadyGo.isPlaying) return;	
        audioReadyGo.Play();
    }

    void PlayAudioStart()
    {
        if (audioStart.isPlaying) return;	
        audioStart.Play();
    }

    void Close()
    {
        MapUIManager.Instance.HidePopupPanel(MapPopUpType.Ready);
    }

    void OnDestroy()
    {
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.GamePause, OnPause);
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.GameResume, OnResume);
    }
}
