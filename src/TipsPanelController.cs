/*
 * Shows a short pooled message that pops in and stays for lastTime seconds after being enabled. It
 * then drifts upward and fades out before returning itself to the pool. OnEnable resets the timer,
 * state, alpha and position, so each reuse starts from the beginning.
 */
using UnityEngine;
using TMPro;
using DG.Tweening;

public class TipsPanelController : MonoBehaviour
{
    public TMP_Text textTips;

    Transform content;
    CanvasGroup canvasGroup;

    float lastTime = 1.5f;
    float startTime;
    int state;

    private void Awake()
    {
        content = transform.GetChildByName("Content");
        canvasGroup = GetComponent<CanvasGroup>();
    }

    private void OnEnable()
    {
        content.localScale = new Vector3(0.8f, 0.8f, 0.8f);
        content.DOScale(new Vector3(1f, 1f, 1f), 1f).SetEase(Ease.OutElastic);
        startTime = Time.time;
        state = 0;

        canvasGroup.alpha = 1f;

        GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (state == 0)
        {
            // State 0 waits 1.5 s. Scale is then set to full in case the pop-in tween has not
            // finished.
            if(Time.time - startTime > lastTime)
            {
                content.localScale = new Vector3(1f, 1f, 1f);
                state = 1;
            }
        }
        else if(state == 1)
        {
            // The fade counts frames, not time: each frame moves the panel 10 units up and lowers
            // alpha by 0.05. It therefore lasts about 20 frames at any frame rate.
            GetComponent<RectTransform>().anchoredPosition += new Vector2(0, 10f);
            canvasGroup.alpha -= 0.05f;

            if(canvasGroup.alpha <= 0)
            {
                canvasGroup.alpha = 0;
                PoolManager.Instance.ReturnObject(gameObject);
            }
        }
    }

    public void SetTips(string tips)
    {
        this.textTips.text = tips;
    }
}
