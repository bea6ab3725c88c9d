/*
 * Draws one big stage's page of seven little-stage buttons on the stage map, giving each a
 * two-digit global stage number and a selected, unlocked or locked style.
 * StagePanelController.Refresh hands each page its BigStageInfo through SetBigStageInfo, which
 * stores it and restyles the page. Clicking an unlocked button writes its big and little indices
 * into StagePanelController.Instance and calls that panel's Refresh. That call re-renders every
 * page, so the highlight moves to the clicked button and the previous one goes back to the
 * unlocked style.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class StageMapRenderController : MonoBehaviour
{
    delegate void ButtonClickDelegate();

    public List<TMP_Text> textWhiteList = new List<TMP_Text>();
    public List<TMP_Text> textBlackList = new List<TMP_Text>();
    public List<Button> buttonStageList = new List<Button>();
    public List<Image> imageButtonStageList = new List<Image>();
    public List<Image> selectButtonStageList = new List<Image>();

    string stageSelectedSpriteDir = "Texture/Stage/StageSelected";
    string stageUnlockedSpriteDir = "Texture/Stage/StageUnlocked";
    string stageLockedSpriteDir = "Texture/Stage/StageLocked";

    BigStageInfo bigStageInfo;
    public List<RectTransform> lineList;

    public void Start()
    {
        for (int i = 0; i < buttonStageList.Count; i++)
        {
            Button button = buttonStageList[i];
            // Copies the index into a per-iteration local so each closure keeps its own 1-based
            // number (button 0 reports stage 1). Capturing the shared loop variable i would make
            // every button report the final count.
            int stageIndex = i + 1;
            button.onClick.AddListener(() => {
                OnButtonStageClick(stageIndex);
            });
        }
    }


    void OnButtonStageClick(int stageIndex)
    {

        // Clicks do nothing before SetBigStageInfo has run or on a locked stage. The 1-based index
        // is turned back into a list position, so littleStageList needs at least as many entries
        // as there are buttons.
        if (bigStageInfo == null)
        {
            return;
        }

        LittleStageInfo littleStageInfo = bigStageInfo.littleStageList[stageIndex - 1];
        if (!littleStageInfo.isUnlock)
        {
            return;
        }

        StagePanelController.Instance.selectedBigStageIndex = bigStageInfo.stageIndex;
        StagePanelController.Instance.selectedLittleStageIndex = littleStageInfo.littleStageIndex;
        // Refresh on the panel re-renders all map pages, not just this one.
        StagePanelController.Instance.Refresh();

    }

    /// <summary>
    /// 设置小阶段选择状态样式
    /// </summary>
    public void SetLittleStageSelected(int stageIndex)
    {
        // The selected style uses a larger 132x132 button, shows the selection frame and switches
        // the number to the white label. Line children are left as earlier calls set them.
        imageButtonStageList[stageIndex].sprite = ResourceManager.Instance.GetSprite(stageSelectedSpriteDir);
        imageButtonStageList[stageIndex].rectTransform.sizeDelta = new Vector2(132f, 132f);
        selectButtonStageList[stageIndex].gameObject.SetActive(true);
        textWhiteList[stageIndex].gameObject.SetActive(true);
        textBlackList[stageIndex].gameObject.SetActive(false);
    }
    /// <summary>
    /// 设置小阶段未选择状态样式
    /// </summary>
    public void SetLittleStageUnlocked(int stageIndex)
    {

        selectButtonStageList[stageIndex].gameObject.SetActive(false);
        imageButtonStageList[stageIndex].sprite = ResourceManager.Instance.GetSprite(stageUnlockedSpriteDir);
        imageButtonStageList[stageIndex].rectTransform.sizeDelta = new Vector2(105f, 105f);
        textWhiteList[stageIndex].gameObject.SetActive(false);
        textBlackList[stageIndex].gameObject.SetActive(true);

        // Unlocked stages show line child "1" and hide "2"; SetLittleStageLocked does the reverse.
        lineList[stageIndex].GetChildByName("2").gameObject.SetActive(false);
        lineList[stageIndex].GetChildByName("1").gameObject.SetActive(true);

    }
    /// <summary>
    /// 设置小阶段锁定状态样式
    /// </summary>
    public void SetLittleStageLocked(int stageIndex)
    {
        selectButtonStageList[stageIndex].gameObject.SetActive(false);
        imageButtonStageList[stageIndex].sprite = ResourceManager.Instance.GetSprite(stageLockedSpriteDir);
        imageButtonStageList[stageIndex].rectTransform.sizeDelta = new Vector2(105f, 105f);
        textWhiteList[stageIndex].gameObject.SetActive(false);
        // Locked stages hide both number labels.
        textBlackList[stageIndex].gameObject.SetActive(false);

        lineList[stageIndex].GetChildByName("1").gameObject.SetActive(false);
        lineList[stageIndex].GetChildByName("2").gameObject.SetActive(true);
    }


    public void SetBigStageInfo(BigStageInfo bigStageInfo)
    {
        this.bigStageInfo = bigStageInfo;

        Refresh();
    }
    void Refresh()
    {
        // With no info, all seven slots are locked and the number labels keep their previous text.
        if (bigStageInfo == null)
        {
            for (int i = 0; i < 7; i++)
            {
                SetLittleStageLocked(i);
            }
            return;
        }
        for (int i = 0; i < 7; i++)
        {
            string stageIndex = "";
            // Global number from the 1-based big stage and the slot position. For example, big
            // stage 2, slot 0 gives 7 + 0 + 1 = 8, shown as "08"; slot 2 gives 10, shown as "10".
            int currentStageIndex = (bigStageInfo.stageIndex - 1) * 7 + i + 1;
            if (currentStageIndex < 10)
            {
                stageIndex = "0" + currentStageIndex;
            }
            else
            {
                stageIndex = currentStageIndex.ToString();
            }
            textWhiteList[i].text = stageIndex;
            textBlackList[i].text = stageIndex;
        }
        // Only slots that have an entry in littleStageList are restyled. Slots past its count keep
        // whatever style they had before.
        for (int i = 0; i < bigStageInfo.littleStageList.Count; i++)
        {
            if (bigStageInfo.littleStageList[i].isUnlock)
            {
                // A slot counts as selected only when both panel indices match; the little index
                // is 1-based, so slot i is compared with i + 1.
                if (StagePanelController.Instance.selectedBigStageIndex == bigStageInfo.stageIndex && StagePanelController.Instance.selectedLittleStageIndex == (i + 1))
                {
                    SetLittleStageSelected(i);
                }
                else
                {
                    SetLittleStageUnlocked(i);
                }
            }
            else
            {
                SetLittleStageLocked(i);
            }
        }
    }
}
