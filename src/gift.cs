/*
 * Runs an eight-slot lottery wheel and its draw log. Awake subscribes to prize info, draw result,
 * gain, log and rewarded-video-closed messages, and Start asks the server for prize info, which
 * fills the wheel slots and a prizeId-to-title map. A draw press spends a free draw or, once free
 * draws are used, plays a rewarded video first; either way the server returns the result, the
 * wheel spins to the matching slot, and onComplete counts the draw, stores it with today's date
 * and pays out any cash reward. The draw count lives in PlayerPrefs and resets when the stored
 * date differs from today.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using QFramework;
using LitJson;
using TMPro;
using UnityEngine.UI;
using UnityEngine.Networking;

/// <summary>
/// Orders by numeric id, so a prize's list position, and with it its wheel slot and angle, follows
/// server id order.
/// </summary>
public class PrizeItem : System.IComparable<PrizeItem>
{
    public int id { set; get; }
    public int index { set; get; }
    public string prizeId { set; get; }
    public string rewards { set; get; }
    public string title { set; get; }
    public PrizeItem(int Id, string PrizeId, string reward, string txt)
    {
        id = Id;
        prizeId = PrizeId;
        rewards = reward;
        title = txt;
    }
    public int CompareTo(PrizeItem other)
    {
        if (this.id < other.id)
        {
            return -1;
        }
        else if (this.id == other.id)
        {
            return 0;
        }
        else
            return 1;
    }
}
public class UIPrize : MonoBehaviour, IMsgReceiver
{
    public Transform prizeAngle;
    private float angleNum;

    /// <summary>
    /// Starting angle in degrees for each of the eight slots, indexed by the prize's position in
    /// the sorted list.
    /// </summary>
    private int[] gleArr = new int[8] { 0, 45, 90, 135, 180, 225, 270, 315 };
    private PrizeItem awardInfo;

    /// <summary>
    /// Draws used today, read from PlayerPrefs; freeNum and maxPrizeNum come from the game config.
    /// </summary>
    private int prizeNum;
    private int maxPrizeNum;
    private int freeNum;
    private int prize_id;


    public Transform logItem;    
    public Transform logContent;


    Dictionary<string, string> itemTitle = new Dictionary<string, string>();


    List<PrizeItem> prizeList = new List<PrizeItem>();

    /// <summary>
    /// True from the draw request until the spin ends; while set, both drawing and closing are
    /// refused.
    /// </summary>
    private bool isPlaying;
    private bool waitVideo;
    private Sequence sequence;

    private void Awake()
    {
        QMsgDispatcher.RegisterLogicMsg(this, QMsgType.prizeInfo, getPrizeInfo);
        QMsgDispatcher.RegisterLogicMsg(this, QMsgType.prizewinning, startDraw);
        QMsgDispatcher.RegisterLogicMsg(this, QMsgType.prizeInfo_gain, prizeInfo_gain);
        QMsgDispatcher.RegisterLogicMsg(this, QMsgType.prizeInfo_list, prizeInfo_list);
        // A rewarded-video close triggers a draw only for a video started from this wheel.
        QMsgDispatcher.RegisterLogicMsg(this, QMsgType.RewardedVideoClosed, videoOver);
        
    }
    void Start()
    {
        HttpManager.Instance.RequestLotteryRewardInfo();
    }
    void Update()
    {

    }

    private void getPrizeInfo(params object[] paramList)
    {
        // The prize_num config is a JSON string with max and free counts, e.g. max 10 and free 3
        // gives three free draws then seven video draws.
        JsonData cfg = JsonMapper.ToObject(PlayerInfo.Instance.gameCfg["prize_num"].ToString());
        maxPrizeNum = int.Parse(cfg["max"].ToString());
        freeNum = int.Parse(cfg["free"].ToString());


        JsonData jd = (JsonData)paramList[0];

        int num = jd["data"].Count;

        for (int i = 0; i < num; i++)
        {
            int dd_id = int.Parse(jd["data"][i]["id"].ToString());
            // Prizes without a rewards field get an empty string, which onComplete treats as a
            // non-cash prize shown only by its title.
            if (jd["data"][i].ContainsKey("rewards"))
            {
                prizeList.Add(new PrizeItem(int.Parse(jd["data"][i]["id"].ToString()), (string)jd["data"][i]["prizeId"], (string)jd["data"][i]["rewards"], (string)jd["data"][i]["title"]));
            }
            else
            {
                prizeList.Add(new PrizeItem(int.Parse(jd["data"][i]["id"].ToString()), (string)jd["data"][i]["prizeId"], "", (string)jd["data"][i]["title"]));
            }
        }
        // Sorting before the UI loop ties slot itemN and sprite N to the prize with the Nth
        // smallest id.
        prizeList.Sort();
        for (int i = 0; i < num; i++)
        {

            // Slot objects are named item1, item2 and so on, so the response should not list more
            // prizes than the wheel has slots.
            Transform cItem = prizeAngle.GetChildByName("item" + (i + 1));
            Transform iconImg = cItem.GetChildByName("icon");
            Transform nameTxt = cItem.GetChildByName("name");
            Sprite sprite = Resources.Load("Texture/prize_item/" + (i + 1), typeof(Sprite)) as Sprite;
            iconImg.GetComponent<Image>().sprite = sprite;
            nameTxt.GetComponent<TextMeshProUGUI>().text = prizeList[i].title;
            // Dictionary.Add throws if two prizes share a prizeId.
            itemTitle.Add(prizeList[i].prizeId, prizeList[i].title);
        }
        // The stored count is reset before it is read, so a new day starts at zero draws.
        updataPrize();
        prizeNum = PlayerPrefs.GetInt("prizeNum");
        prizeState();
    }
    //如果领取抽奖次数大于0，更新数据
    private void updataPrize()
    {
        string prizeTime = PlayerPrefs.GetString("prizeTime");
        // No stored date means no draw has been recorded yet, so the count is left unchanged.
        if (prizeTime == "")
        {
            return;
        }
        else
        {
            // Dates compare as local yyyy-MM-dd strings; any difference, earlier or later, resets
            // the count.
            string dangTime = System.DateTime.Now.ToString("yyyy-MM-dd");
            if (prizeTime != dangTime)
            {
                PlayerPrefs.SetInt("prizeNum", 0);
            }
        }
    }
    //抽奖次数的处理
    private void prizeState()
    {
        //判断免费抽奖次数
        //设置按钮显示
        for (int i = 0; i < 3; i++)
        {
            // All three buttons are hidden first: btn0 is then shown for a free draw, btn1 while
            // video draws remain, btn2 once the max is reached.
            Transform btnItem = transform.GetChildByName("btn" + i);
            btnItem.gameObject.SetActive(false);
        }
        Transform tishiObj = transform.GetChildByName("tishi");
        Transform tishi1Obj = transform.GetChildByName("tishi1");

        Transform num = tishiObj.GetChildByName("num");
        Transform num1 = tishi1Obj.GetChildByName("num");

        if (prizeNum < freeNum)
        {
            transform.GetChildByName("btn0").gameObject.SetActive(true);
            tishiObj.gameObject.SetActive(true);
            tishi1Obj.gameObject.SetActive(false);

            // tishi shows remaining free draws, e.g. freeNum 3 and prizeNum 1 shows 2.
            num.GetComponent<TextMeshProUGUI>().text = (freeNum - prizeNum) + "";
        }
        else
        {
            //超过最大次数
            if (prizeNum >= maxPrizeNum)
            {
                transform.GetChildByName("btn2").gameObject.SetActive(true);
                num1.GetComponent<TextMeshProUGUI>().text = "0";

            }
            else
            {
                //剩余抽奖次数
                transform.GetChildByName("btn1").gameObject.SetActive(true);
                // tishi1 counts against the overall max, e.g. maxPrizeNum 10 and prizeNum 4 shows
                // 6.
                num1.GetComponent<TextMeshProUGUI>().text = (maxPrizeNum - prizeNum) + "";
            }

            tishi1Obj.gameObject.SetActive(true);
            tishiObj.gameObject.SetActive(false);
        }
    }
    //抽奖按钮
    public void onDrawBtn()
    {
        // Blocks a second request while a draw is pending or the wheel is still spinning.
        if (isPlaying)
        {
            MainUIManager.Instance.ShowTips("正在抽奖！");
            return;
        }
        //次数小于免费次数
        if (prizeNum < freeNum)
        {
            onDraw();
        }
        else
        {
            // At or above the max, a press does nothing.
            if (prizeNum < maxPrizeNum)
            {
                Dictionary<string, object> dict = new Dictionary<string, object>();
                dict.Add("lottery_ad", 1);
				BIManager.Instance.Track(BIEventName.lottery_ad.ToString(), dict);
                waitVideo = true;
                // No callback is passed; the draw starts when the RewardedVideoClosed message
                // reaches videoOver.
                NBMediationManager.Instance.ShowRewardedVideo(ShowRewardedVideoType.None,null);
            }
        }
    }
    void videoOver(params object[] paramList)
    {
        if (!waitVideo)
        {
            return;
        }
        waitVideo = false;
        onDraw();
    }
    //抽大奖
    private void onDraw()
    {
        // Set before the request so a second press during the network round trip is refused.
        isPlaying = true;
        HttpManager.Instance.RequestLotteryResult();
    }
    private void startDraw(params object[] paramList)
    {
        isPlaying = true;
        JsonData jd = (JsonData)paramList[0];
        // A non-200 code only releases the lock; no tip is shown.
        if (int.Parse(jd["code"].ToString()) == 200)
        {
           for (int i = 0; i < prizeList.Count; i++)
            {
                PrizeItem item = prizeList[i];
                // The server's prizeId locates the slot; prize_id keeps the server's record id,
                // which onComplete sends with the gain request.
                if (item.prizeId == jd["data"]["prizeId"].ToString())
                {
                    prize_id = int.Parse(jd["data"]["id"].ToString());
                    awardInfo = item;
                    awardInfo.index = i;
                    float gle = gleArr[awardInfo.index];
                    //初始位置
                    prizeAngle.localRotation = Quaternion.Euler(new Vector3(0, 0, gle));

                    sequence = DOTween.Sequence();
                    sequence.Append(prizeAngle.DORotate(new Vector3(0, 0, gle-1080f), 2f, RotateMode.FastBeyond360));
                    sequence.AppendCallback(onComplete);
                }
            }
        }
        else
        {
            isPlaying = false;
        }
    }
    public void onComplete()
    {
        isPlaying = false;
        string _st = awardInfo.rewards;
        // Count and date are saved only once the spin completes.
        prizeNum++;
        PlayerPrefs.SetInt("prizeNum", prizeNum);
        string dangTime = System.DateTime.Now.ToString("yyyy-MM-dd");
        PlayerPrefs.SetString("prizeTime", dangTime);
        prizeState();
        if (_st != "")
        {
            // rewards is a JSON string whose value field is the cash amount, parsed as a float.
            JsonData jsonDate = JsonMapper.ToObject(_st);
            PlayerInfo.Instance.setGold(float.Parse(jsonDate["value"].ToString()));
            MainPanelController.Instance.updateGold();
            HttpManager.Instance.RequestLotteryGain(prize_id);
            MainUIManager.Instance.ShowAwardPanel(float.Parse(jsonDate["value"].ToString()));
        }
        else
        {
            MainUIManager.Instance.ShowTips( awardInfo.title);
        }
    }
    private void prizeInfo_gain(params object[] paramList)
    {
        JsonData jd = (JsonData)paramList[0];
    }
    //关闭按钮
    public void onClose()
    {
        if (isPlaying)
        {
            MainUIManager.Instance.ShowTips("正在抽奖！");
            return;
        }
        Destroy(gameObject);
    }
    
    //日志
    public void onOpenLog()
    {
        HttpManager.Instance.RequestLotteryRecord();
    }
    private void prizeInfo_list(params object[] paramList)
    {
        JsonData jd = (JsonData)paramList[0];
        if (jd["data"].Count <= 0)
        {
            MainUIManager.Instance.ShowTips("暂无抽奖记录");
            return;
        }
        transform.GetChildByName("logPanel").gameObject.SetActive(true);
        //先删除
        for (int i = 0; i < logContent.childCount; i++)
        {
            // Destroy is deferred to the end of the frame, so DetachChildren empties the container
            // before the new rows are added.
            Destroy(logContent.GetChild(i).gameObject);
        }
        logContent.DetachChildren();

        //新增
        int num = jd["data"].Count;
        for (int i = 0; i < num; i++)
        {
            Transform item = Instantiate(logItem);
            // This SetParent keeps the world position, so local position and scale are reset
            // afterwards.
            item.transform.SetParent(logContent);
            item.transform.localPosition = new Vector3(0, 0, 0);
            item.transform.localScale = new Vector3(1, 1, 1);
            item.gameObject.SetActive(true);
            // createTime is split at spaces and only the first part is shown, so a date followed
            // by a time shows just the date.
            string[] time = jd["data"][i]["createTime"].ToString().Split(' ');
            // Throws KeyNotFoundException if a log entry's prizeId was not in the prize info list.
            string title=itemTitle[jd["data"][i]["prizeId"].ToString()];
            item.GetComponent<TextMeshProUGUI>().text = time[0] + "抽中" + title;
        }
    }
    public void onCloseLog()
    {
        transform.GetChildByName("logPanel").gameObject.SetActive(false);
    }

    void OnDestroy()
    {
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.prizeInfo, getPrizeInfo);
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.prizewinning, startDraw);
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.prizeInfo_gain, prizeInfo_gain);
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.prizeInfo_list, prizeInfo_list);
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.RewardedVideoClosed, videoOver);
    }
}
