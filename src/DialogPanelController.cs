/*
 * Shows a dialog popup that types out a list of lines one character at a time, with the speaker's
 * name and portrait. OnEnable plays a scale-in tween and calls Show, which restarts at the first
 * item. Update then redraws the current item every frame and reveals more of its text. Mask clicks
 * first finish the line, then step to the next item, and after the last item they end the dialog.
 * Ending hides the popup and, by currentDialogType, either starts the stage or opens the
 * stage-complete popup.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;
using TMPro;

public class DialogPanelController : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake, so it refers to the most recently awakened panel.
	/// </summary>
	public static DialogPanelController Instance;

	public DialogType currentDialogType;
	
	public DialogInfo currentDialogInfo;

	/// <summary>
	/// 当前对话项的下标
	/// </summary>
	int currentDialogItemIndex;

	/// <summary>
	/// 当前对话项
	/// </summary>
	DialogItemInfo currentDialogItemInfo;

	public TMP_Text textName;

	public TMP_Text textDialogContent;

	public RawImage rawImageLeftPhoto;

	public RawImage rawImageRightPhoto;

	public Button mask;

	public Button buttonContinue;

	string photoTextureDir = "Texture/photo/role";

	Transform content;

	/// <summary>
	/// 对话输出时的音效
	/// </summary>
	AudioSource audioTelegram;


	Transform dialogTransform;

	Transform newbieGuideAnimation;

	/// <summary>
	/// Frames since the current item started; StartDialogItem resets it, and it paces the text
	/// reveal in Update.
	/// </summary>
	int frameCount;


	void Awake()
	{
		Instance = this;

		content = transform.GetChildByName("Content");

		audioTelegram = GetComponent<AudioSource>();

		dialogTransform = transform.GetChildByName("Dialog");

		newbieGuideAnimation = transform.GetChildByName("NewbieGuideAnimation");

	}

	void Start()
	{
		mask.onClick.AddListener(OnMaskClick);

		buttonContinue.onClick.AddListener(OnButtonContinueClick);
	}

	void OnEnable()
	{
		content.localScale = new Vector3(0.8f, 0.8f, 0.8f);
		content.DOScale(new Vector3(1, 1, 1), 1f).SetEase(Ease.OutElastic);

		Show();
	}

	void OnDisable()
	{
		Close();
	}

	public void Show()
	{
		currentDialogItemIndex = 0;
		StartDialogItem(currentDialogItemIndex);

		// Before the first stage's fight the dialog is centred, the guide animation is shown and
		// an analytics event is sent; in every other case the dialog sits 300 units higher with no
		// guide.
		if(DataManager.Instance.currentUnLockStageIndex == 1 && currentDialogType == DialogType.BeforeFight)
		{
			dialogTransform.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
			newbieGuideAnimation.gameObject.SetActive(true);

			//埋点
			Dictionary<string, object> paramDict = new Dictionary<string, object>();
			paramDict.Add("start_stage_1_dialog", 1);
			BIManager.Instance.Track(BIEventName.start_stage_1_dialog.ToString(), paramDict);
		}
		else
		{
			dialogTransform.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 300);
			newbieGuideAnimation.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Requires dialogItemIndex to be within dialogItemList. A null entry is still stored, so
	/// Update and OnMaskClick do nothing until the next Show.
	/// </summary>
	void StartDialogItem(int dialogItemIndex)
	{
		if (currentDialogInfo == null)
		{
			return;
		}

		currentDialogItemInfo = currentDialogInfo.dialogItemList[dialogItemIndex];
		if (currentDialogItemInfo == null)
		{
			return;
		}
		textDialogContent.maxVisibleCharacters = 0;
		frameCount = 0;
	}

	void OnMaskClick()
	{
		if (currentDialogInfo == null)
		{
			return;
		}

		if (currentDialogItemInfo == null)
		{
			return;
		}

		// A click while the line is still typing reveals the whole line and is used up by that.
		if (textDialogContent.maxVisibleCharacters < currentDialogItemInfo.dialogContent.Length)
		{
			textDialogContent.maxVisibleCharacters = currentDialogItemInfo.dialogContent.Length;
			return;
		}

		// With 3 items, clicks at indices 0 and 1 advance, and a click at index 2 ends the dialog.
		if (currentDialogItemIndex < currentDialogInfo.dialogItemList.Count - 1)
		{
			currentDialogItemIndex++;
			StartDialogItem(currentDialogItemIndex);
		}
		else
		{
			EndDialog();
		}
	}

	/// <summary>
	/// The continue button calls this directly and skips the remaining items. A dialog type other
	/// than BeforeFight or AfterFight only stops the audio.
	/// </summary>
	void EndDialog()
	{
		//游戏开始前的剧情
		if (currentDialogType == DialogType.BeforeFight)
		{
			MapUIManager.Instance.HidePopupPanel(MapPopUpType.Dialog);

			//关卡开始
			StageManager.Instance.StartStageManager();
		}
		else if (currentDialogType == DialogType.AfterFight)
		{
			//要放在ShowStageComplete之前，否则紧接着出现的第2个步骤引导图会遮盖对话内容
			if (DataManager.Instance.currentUnLockStageIndex == 1)
			{
				//埋点
				Dictionary<string, object> paramDict = new Dictionary<string, object>();
				paramDict.Add("finish_stage_1_dialog", 1);
				BIManager.Instance.Track(BIEventName.finish_stage_1_dialog.ToString(), paramDict);
			}

			MapUIManager.Instance.HidePopupPanel(MapPopUpType.Dialog);
			//显示关卡胜利界面
			MapUIManager.Instance.ShowPopupPanel(MapPopUpType.StageComplete);
		}

		//停止播放音效
		StopTelegramAudio();
	}

	void OnButtonContinueClick()
	{
		EndDialog();
	}

	void Update()
	{
		if (currentDialogInfo == null)
		{
			return;
		}

		if (currentDialogItemInfo == null)
		{
			return;
		}

		//设置文本内容
		RoleInfo roleInfo = DataManager.Instance.GetRoleInfo(currentDialogItemInfo.npcID);

		if (roleInfo == null)
		{
			textName.text = "";
			rawImageLeftPhoto.texture = ResourceManager.Instance.GetTexture(photoTextureDir + 1);
			rawImageRightPhoto.texture = ResourceManager.Instance.GetTexture(photoTextureDir + 1);
		}
		else
		{
			textName.text = roleInfo.roleName + "：";
			rawImageLeftPhoto.texture = ResourceManager.Instance.GetTexture(photoTextureDir + roleInfo.photoID);
			rawImageRightPhoto.texture = ResourceManager.Instance.GetTexture(photoTextureDir + roleInfo.photoID);

		}
		textDialogContent.text = currentDialogItemInfo.dialogContent;
		// A photoPosition of 0 shows the left portrait, and any other value shows the right one.
		if (currentDialogItemInfo.photoPosition == 0)
		{
			rawImageLeftPhoto.gameObject.SetActive(true);
			rawImageRightPhoto.gameObject.SetActive(false);
		}
		else
		{
			rawImageLeftPhoto.gameObject.SetActive(false);
			rawImageRightPhoto.gameObject.SetActive(true);
		}

		// One more character every 5 frames: frames 4, 9 and 14 show 1, 2 and 3 characters, so a
		// 10-character line is complete after frame 49. The speed follows the frame rate.
		if (frameCount % 5 == 4)
		{
			textDialogContent.maxVisibleCharacters++;
		}

		//播放或者关闭对话声音
		if (textDialogContent.maxVisibleCharacters < currentDialogItemInfo.dialogContent.Length)
		{
			PlayTelegramAudio();
		}
		else
		{
			StopTelegramAudio();
		}


		frameCount++;
	}

	/// <summary>
	/// Runs from OnDisable, so hiding the panel by any route also asks MapUIManager to hide the
	/// dialog popup.
	/// </summary>
	void Close()
	{
		MapUIManager.Instance.HidePopupPanel(MapPopUpType.Dialog);
	}

	/// <summary>
	/// Removes the listeners added in Start.
	/// </summary>
	void OnDestroy()
	{
		mask.onClick.RemoveListener(OnMaskClick);

		buttonContinue.onClick.RemoveListener(OnButtonContinueClick);

	}

	/*------------------------------音频相关------------------------------*/
	public void PlayTelegramAudio()
	{
		// Without this guard the clip would restart on every frame of typing.
		if(audioTelegram.isPlaying)
		{
			return;
		}

		audioTelegram.Play();
	}
	public void StopTelegramAudio()
	{
		audioTelegram.Stop();
	}


}
