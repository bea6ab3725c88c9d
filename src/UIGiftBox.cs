/*
 * Claims a gift box after a rewarded video. The button logs a BI event and plays the video, and
 * the video's callback asks the server for profit-task details. If the reply has data, that entry
 * is kept in giftInfo and claimed by its id; the claim callback then shows the first reward's
 * value, takes one box off the saved count, refreshes giftBoxTime and destroys this object. With
 * no data, a tip is shown and the object closes.
 */
using LitJson;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 宝箱奖励
/// </summary>
public class UIGiftBox : MonoBehaviour
{
    private JsonData giftInfo;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void onBtn()
    {
        Dictionary<string, object> eventParams3 = new Dictionary<string, object>
        {
            { "open_box_ad", 1 }
        };
        BIManager.Instance.Track(BIEventName.open_box_ad.ToString(), eventParams3);

        NBMediationManager.Instance.ShowRewardedVideo(ShowRewardedVideoType.None, getAward);
    }

    private void getAward()
    {
        HttpManager.Instance.RequestProfitTaskDetail(profitTaskDetail);
    }

    private void profitTaskDetail(string jsonStr)
    {
        JsonData json = JsonMapper.ToObject(jsonStr);
        if(((IDictionary)json).Contains("data"))
        {
            giftInfo = json["data"];
            HttpManager.Instance.RequestProfitTaskGain(int.Parse(giftInfo["id"].ToString()), -1, profitTaskGain);
        }else
        {
            MainUIManager.Instance.ShowTips("无红包可领取，谢谢！");
            onClose();
        }
    }

    private void profitTaskGain(string jsonStr)
    {
        // The claim reply is not read. Rewards come from giftInfo, stored by profitTaskDetail, so
        // that call must have run first, and the field holds a JSON string that is parsed a second
        // time.
        JsonData jsonDatas = JsonMapper.ToObject(giftInfo["rewards"].ToString());
        var currentProfitTask = jsonDatas[0];
        MainPanelController.Instance.updateGold();
        //boxCount
        PlayerInfo.Instance.boxCount = PlayerInfo.Instance.boxCount-1;
        PlayerInfo.Instance.SaveBoxCount();
        giftBoxTime.Instance.init();
        MainUIManager.Instance.ShowAwardPanel(float.Parse(currentProfitTask["value"].ToString()));
        onClose();
    }

    public void onClose()
    {
        Destroy(this.gameObject);
    }

    private void OnDestroy()
    {
    }
}
