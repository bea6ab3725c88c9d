/*
 * Fades a CanvasGroup in, holds it, then fades it out and asks MapUIManager to hide the warning
 * popup. Enabling restarts the sequence from alpha 0, and disabling also calls Close.
 */
using UnityEngine;

public class WarningPanelController : MonoBehaviour
{
    private WarningPanelState state;

    CanvasGroup canvasGroup;
    private float startIdleTime;

    private void Awake()
    {
        canvasGroup = GetComponent<CanvasGroup>();
    }

    private void Start()
    {

    }

    private void OnEnable()
    {
        Show();
    }

    private void OnDisable()
    {
        Close();
    }

    public void Show()
    {
        canvasGroup.alpha = 0;
        state = WarningPanelState.Show;
    }

    private void Update()
    {
        if (state == WarningPanelState.Show)
        {
            // The fade steps once per frame, so a full fade takes 50 frames, about 0.8 seconds at
            // 60 fps.
            canvasGroup.alpha += 0.02f;
            if (canvasGroup.alpha >= 1.0f)
            {
                canvasGroup.alpha = 1.0f;
                state = WarningPanelState.Idle;
                startIdleTime = Time.time;
            }
        }
        else if (state == WarningPanelState.Idle)
        {
            // Holds at full alpha for two seconds of game time.
            if (Time.time - startIdleTime >= 2f)
            {
                state = WarningPanelState.Hide;
            }
        }
        else if (state == WarningPanelState.Hide)
        {
            canvasGroup.alpha -= 0.02f;
            if (canvasGroup.alpha <= 0)
            {
                canvasGroup.alpha = 0;
                Close();
            }
        }
    }

    private void Close()
    {
        MapUIManager.Instance.HidePopupPanel(MapPopUpType.Warning);
    }
}
