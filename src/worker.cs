/*
 * Shows the player's worker props (ids 200–299) as rows. Each row shows one action: start work,
 * collect a reward, watch an ad for power, or a capped state. Start calls init, which loads the
 * daily count of ad-granted power and then asks the server for props; the reply arrives as a
 * user_prop or user_cost message and rebuilds the rows. Row buttons start server requests whose
 * callbacks update the row and the cached workerList entry. Ad-gated flows pass the chosen prop
 * through selectPropId. A paid reward opens the worker_extra panel, where a further ad can claim
 * an extra reward.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using LitJson;
using QFramework;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Random = UnityEngine.Random;

/// <summary>
/// A scene-wide singleton: Awake overwrites Instance, so the last awakened copy wins.
/// </summary>
public class worker : MonoBehaviour, IMsgReceiver
{
    public static worker Instance;
    public Transform item;
    public Transform Content;
    public Transform worker_extra;
    /// <summary>
    /// Daily cap on ad-granted power per worker, read from gameCfg "add_worker_power" in init.
    /// </summary>
    private int addPowerNum;

    /// <summary>
    /// Null until the first setUserProp; its first entry is the row that itemUI points to.
    /// </summary>
    private List<JsonData> workerList;

    /// <summary>
    /// Maps a propId string to the number of ad power grants today. It is persisted as JSON under
    /// "worker_addPower" and zeroed when the saved day changes.
    /// </summary>
    private Dictionary<string, int> powerInfo = new Dictionary<string, int>();
    private Transform itemUI; //引导item
    /// <summary>
    /// Carries the clicked prop id into the parameterless ad callbacks, and into openReward after
    /// the server replies.
    /// </summary>
    private int selectPropId;

    /// <summary>
    /// Rows are keyed "work_" + propId. Callbacks find rows by the id in the server reply, so an id
    /// with no row throws KeyNotFoundException.
    /// </summary>
    private Dictionary<string, Transform> uiList = new Dictionary<string, Transform>();

    private void Awake()
    {
        Instance = this;
        // Both messages call setUserProp, which expects paramList[0] to be a JsonData array.
        QMsgDispatcher.RegisterLogicMsg(this, QMsgType.user_prop, setUserProp);
        QMsgDispatcher.RegisterLogicMsg(this, QMsgType.user_cost, setUserProp);
    }

    private void Start()
    {
        init();
    }

    private void init()
    {
        // int.Parse throws if the config value is not a plain integer.
        addPowerNum = int.Parse(PlayerInfo.Instance.gameCfg["add_worker_power"].ToString());
        var powerStr = PlayerPrefs.GetString("worker_addPower");
        var workerTime = PlayerPrefs.GetString("worker_time");
        // The day is compared as a formatted string, so any change in calendar day triggers the
        // reset below.
        var timeNow = DateTime.Now.ToString("yyyy-MM-dd");
        // PlayerPrefs.GetString returns "" for a missing key, so this branch means counts were
        // saved before.
        if (powerStr != "")
        {
            powerInfo = JsonMapper.ToObject<Dictionary<string, int>>(powerStr);
            if (timeNow != workerTime)
            {
                // Keys are copied first, so values are written outside the enumeration of Keys.
                var keyList = new List<string>();
                foreach (var key in powerInfo.Keys) keyList.Add(key);
                for (var i = 0; i < keyList.Count; i++) powerInfo[keyList[i]] = 0;
                var powerStr2 = JsonMapper.ToJson(powerInfo);
                PlayerPrefs.SetString("worker_addPower", powerStr2);
                // The date is stamped only when counts are reset or none exist, so several inits
                // on one day keep the counts.
                PlayerPrefs.SetString("worker_time", timeNow);
            }
        }
        else
        {
            PlayerPrefs.SetString("worker_time", timeNow);
        }

        // The reply is delivered through the user_prop message to setUserProp, not as a direct
        // callback.
        HttpManager.Instance.RequestUserProp();
    }

    /// <summary>
    /// Also runs on user_cost, so it can run more than once; setWorkerList removes the rows it built
    /// before and builds them again.
    /// </summary>
    private void setUserProp(params object[] paramList)
    {
        var data = (JsonData)paramList[0];
        var girlList = new List<JsonData>();
        for (var i = 0; i < data.Count; i++)
        {
            var prop_id = int.Parse(data[i]["propId"].ToString());
            // Keeps ids 200 to 299 inclusive; for example, 200 and 299 are kept and 300 is
            // dropped.
            if (prop_id >= 200 && prop_id < 300) girlList.Add(data[i]);
        }

        // Sorts by propId, highest first; for example, 201, 205, 203 becomes 205, 203, 201.
        girlList.Sort((a, b) => int.Parse(a["propId"].ToString()) < int.Parse(b["propId"].ToString()) ? 1 : -1);
        // sortList regroups by state, appending in list order, so ids stay highest first inside
        // each group.
        workerList = sortList(girlList);
        // Each pass reads only the first entry. If it is 299, it moves to the end and the loop
        // stops; otherwise nothing changes.
        for (var i = 0; i < workerList.Count; i++)
        {
            var info = workerList[0];
            if (int.Parse(info["propId"].ToString()) == 299)
            {
                workerList.RemoveAt(0);
                workerList.Add(info);
                break;
            }
        }

        setWorkerList();
    }

    private void setWorkerList()
    {
        // Old rows must be destroyed and the map cleared, or uiList.Add below would throw on the
        // repeated key.
        foreach (var row in uiList.Values) Destroy(row.gameObject);
        uiList.Clear();
        for (var i = 0; i < workerList.Count; i++)
        {
            var itemWork = Instantiate(item);
            itemWork.SetParent(Content);
            itemWork.gameObject.SetActive(true);
            // SetParent keeps the world position by default, so the local position and scale are
            // reset to fit the layout.
            itemWork.transform.localPosition = new Vector3(0, 0, 0);
            itemWork.transform.localScale = new Vector3(1, 1, 1);
            var info = workerList[i];

            // The first row holds the guide hand that showHand and the callbacks toggle.
            if (i == 0) itemUI = itemWork;

            itemWork.name = "work_" + info["propId"].ToString();

            var propId = int.Parse(info["propId"].ToString());
            var propInfo = PlayerInfo.Instance.getGameProp(propId);


            var ButtonWork = CustomExtendMethod.GetChildByName(itemWork, "ButtonWork");
            var ButtonWorking = CustomExtendMethod.GetChildByName(itemWork, "ButtonWorking");
            var workOver = CustomExtendMethod.GetChildByName(itemWork, "workOver");
            var getAward = CustomExtendMethod.GetChildByName(itemWork, "getAward");
            var getPower = CustomExtendMethod.GetChildByName(itemWork, "getPower");
            var TextCola = CustomExtendMethod.GetChildByName(itemWork, "TextCola");
            var ImageGirl = CustomExtendMethod.GetChildByName(itemWork, "ImageGirl");
            var TextPrice = CustomExtendMethod.GetChildByName(itemWork, "TextPrice");
            var TextName = CustomExtendMethod.GetChildByName(itemWork, "TextName");

            var th = CustomExtendMethod.GetChildByName(getAward, "th");
            // The "th" child under getAward is set to a -20 degree tilt on every build.
            th.GetComponent<RectTransform>().localEulerAngles = new Vector3(0f, 0f, -20f);
            CustomExtendMethod.GetChildByName(itemWork, "hand").gameObject.SetActive(false);

            TextName.GetComponent<TextMeshProUGUI>().text = propInfo["name"].ToString();
            TextCola.GetComponent<TextMeshProUGUI>().text = "x" + info["power"].ToString();
            // When no sprite exists at Texture/Photo/role + id, the shared role100 image is used.
            var girlPhoto = Resources.Load("Texture/Photo/role" + info["propId"], typeof(Sprite)) as Sprite;
            if (girlPhoto == null)
            {
                var boxImage = Resources.Load("Texture/PhotoSmall/role100", typeof(Sprite)) as Sprite;
                ImageGirl.GetComponent<Image>().sprite = boxImage;
            }
            else
            {
                ImageGirl.GetComponent<Image>().sprite = girlPhoto;
            }

            //是否显示免费领取时长
            if (isFree(propId))
            {
                // Child "1" marks a prop listed in worker_free_get, and child "2" the ad-gated
                // ones; getReward uses the same check.
                CustomExtendMethod.GetChildByName(getAward, "1").gameObject.SetActive(true);
                CustomExtendMethod.GetChildByName(getAward, "2").gameObject.SetActive(false);
            }
            else
            {
                CustomExtendMethod.GetChildByName(getAward, "2").gameObject.SetActive(true);
                CustomExtendMethod.GetChildByName(getAward, "1").gameObject.SetActive(false);
            }

            // The listeners capture info, the same JsonData object stored in workerList, so edits
            // made by updateInfo are seen on later clicks.
            ButtonWork.GetComponent<Button>().onClick.AddListener(delegate { goWork(info); });

            getAward.GetComponent<Button>().onClick.AddListener(delegate { getReward(info); }); //获取奖励

            getPower.GetComponent<Button>().onClick.AddListener(delegate { addPowerBtn(info); });


            // Add throws if the server sends the same propId twice.
            uiList.Add("work_" + propId, itemWork);
            // All five action objects are hidden first, and then exactly one is shown by the chain
            // below.
            ButtonWork.gameObject.SetActive(false);
            ButtonWorking.gameObject.SetActive(false);
            workOver.gameObject.SetActive(false);
            getAward.gameObject.SetActive(false);
            getPower.gameObject.SetActive(false);
            var propStatus = int.Parse(info["propStatus"].ToString()); //工作状态 0工人空闲中 1挣红包中
            var power = int.Parse(info["power"].ToString());
            // Priority: working shows getAward, remaining power shows ButtonWork, and otherwise
            // the ad count decides. With addPowerNum = 3, a count of 3 shows workOver and a count
            // of 2 shows getPower.
            if (propStatus == 1)
                getAward.gameObject.SetActive(true);
            else if (power > 0)
                ButtonWork.gameObject.SetActive(true);
            else if (powerInfo != null && powerInfo.ContainsKey(propId.ToString()))
            {
                if (powerInfo[propId.ToString()] >= addPowerNum)
                    workOver.gameObject.SetActive(true);
                else
                    getPower.gameObject.SetActive(true);
            }
            else
            {
                getPower.gameObject.SetActive(true);
            }
        }
    }

    //是否为免费领取
    private bool isFree(int propId)
    {
        // The config string's first and last characters are cut off before splitting on commas;
        // for example, "[201,205]" becomes 201 and 205. If nothing is left after trimming,
        // int.Parse gets "" and throws.
        var str = PlayerInfo.Instance.gameCfg["worker_free_get"].ToString().Remove(0, 1);
        str = str.Remove(str.Length - 1, 1);
        var arr = str.Split(',');
        for (var i = 0; i < arr.Length; i++)
            if (propId == int.Parse(arr[i]))
                return true;

        return false;
    }

    private void updateInfo(int id, JsonData data)
    {
        // Copies power and propStatus from a server reply into the cached entry; an id not in the
        // list changes nothing.
        for (var i = 0; i < workerList.Count; i++)
        {
            var propId = int.Parse(workerList[i]["propId"].ToString());
            if (id == propId)
            {
                workerList[i]["power"] = data["power"];
                workerList[i]["propStatus"] = data["propStatus"];
                break;
            }
        }
    }

    /**
     * 开始打工
     */
    private void goWork(JsonData data)
    {
        // The click reads the cached power, which updateInfo keeps current after each reply.
        var power = int.Parse(data["power"].ToString());
        if (power <= 0)
        {
            MainUIManager.Instance.ShowTips("体力耗尽，明日再战！");
            return;
        }

        var propId = int.Parse(data["propId"].ToString());
        var itemName = "work_" + propId;
        var ui = uiList[itemName];
        var btn = CustomExtendMethod.GetChildByName(ui, "ButtonWork");
        var doing = CustomExtendMethod.GetChildByName(ui, "ButtonWorking");

        // The row switches to the working button before the request, so the user sees progress
        // while waiting.
        btn.gameObject.SetActive(false);
        doing.gameObject.SetActive(true);

        // The server reply goes to work, which finds the row by the propId in the response.
        HttpManager.Instance.RequestCostProp(propId, 0, 1, 1, 0, work);

        //BI 埋点
        var data2 = new Dictionary<string, object>(); //创建字典
        data2.Add("let_girl_work", 1);
        BIManager.Instance.Track(BIEventName.let_girl_work.ToString(), data2);
    }

    private void work(string jsonStr)
    {
        // The reply must carry data with propId and power; these set the row and the cache.
        var json_data = JsonMapper.ToObject(jsonStr);
        var data = json_data["data"];

        var propId = int.Parse(data["propId"].ToString());

        var itemName = "work_" + propId;
        var ui = uiList[itemName];
        // Any action on a row hides the guide hand on the first row.
        CustomExtendMethod.GetChildByName(itemUI, "hand").gameObject.SetActive(false);
        CustomExtendMethod.GetChildByName(ui, "TextCola").GetComponent<TextMeshProUGUI>().text =
            "x" + data["power"].ToString();

        //执行动画等待2s
        var Bar = CustomExtendMethod.GetChildByName(ui, "ButtonWorking");
        var Bar2 = CustomExtendMethod.GetChildByName(Bar, "mask");
        var Bar3 = CustomExtendMethod.GetChildByName(Bar2, "bar");
        var _DoTween = Bar3.GetComponent<DOTweenAnimation>();
        // Restarts the progress bar tween under ButtonWorking to match the 2 s wait below.
        _DoTween.DORestart(false);

        updateInfo(propId, data);
        var Timer = new vp_Timer.Handle();
        // After 2 s the row shows getAward; the handle lets the callback cancel its own timer.
        vp_Timer.In(2f, () =>
        {
            Timer.Cancel();
            workOver(ui);
        }, Timer);
    }

    public void workOver(Transform ui)
    {
        // Public, and called only from the timer in work; it leaves the cached propStatus to the
        // server reply already applied.
        var ButtonWorking = CustomExtendMethod.GetChildByName(ui, "ButtonWorking");
        var getAward = CustomExtendMethod.GetChildByName(ui, "getAward");
        ButtonWorking.gameObject.SetActive(false);
        getAward.gameObject.SetActive(true);
    }

    /**
     * 领取奖励
     */
    private void getReward(JsonData data)
    {
        var propId = int.Parse(data["propId"].ToString());
        // Stored because sendGetReward takes no arguments and may run later, after an ad.
        selectPropId = propId;
        if (isFree(propId))
        {
            sendGetReward();
            return;
        }

        // For props that are not free, the claim request is sent only from the ad's completion
        // callback.
        NBMediationManager.Instance.ShowRewardedVideo(ShowRewardedVideoType.None, sendGetReward);
    }

    private void sendGetReward()
    {
        var propId = selectPropId;
        PlayerInfo.Instance.getGameProp(propId);
        //BI 埋点
        var data = new Dictionary<string, object>(); //创建字典
        data.Add("get_girl_reward", 1);
        BIManager.Instance.Track(BIEventName.get_girl_reward.ToString(), data);
        // The reply goes to reward, which updates the row and then requests the cash payout.
        HttpManager.Instance.RequestCostProp(propId, 0, -1, 0, -1, reward);
    }

    private void reward(string jsonStr)
    {
        // Decides the next button like the row build in setWorkerList. It skips the propStatus
        // check: with power left it shows ButtonWork, and otherwise the ad count chooses workOver
        // or getPower.
        var json_data = JsonMapper.ToObject(jsonStr);
        var data = json_data["data"];
        var propId = int.Parse(data["propId"].ToString());
        var propInfo = PlayerInfo.Instance.getGameProp(propId);

        var itemName = "work_" + propId;
        var ui = uiList[itemName];
        CustomExtendMethod.GetChildByName(ui, "getAward").gameObject.SetActive(false);
        CustomExtendMethod.GetChildByName(itemUI, "hand").gameObject.SetActive(false);
        var propStatus = int.Parse(data["propStatus"].ToString());
        if (int.Parse(data["power"].ToString()) <= 0)
        {
            if (powerInfo != null && powerInfo.ContainsKey(propId.ToString()))
            {
                if (powerInfo[propId.ToString()] >= addPowerNum)
                    CustomExtendMethod.GetChildByName(ui, "workOver").gameObject.SetActive(true);
                else
                    CustomExtendMethod.GetChildByName(ui, "getPower").gameObject.SetActive(true);
            }
            else
            {
                CustomExtendMethod.GetChildByName(ui, "getPower").gameObject.SetActive(true);
            }
        }
        else
        {
            CustomExtendMethod.GetChildByName(ui, "ButtonWork").gameObject.SetActive(true);
        }

        updateInfo(propId, data);

        // Chains the payout request; its callback opens the reward panel.
        HttpManager.Instance.RequestProfitTaskGain(PlayerInfo.Instance.profitTaskID, -1, profitTaskGain);
    }

    private float profitValue;

    private void profitTaskGain(string jsonStr)
    {
        var jsonData = JsonMapper.ToObject(jsonStr);
        // Without a "data" key a tip is shown and the panel is not opened.
        if (!((IDictionary)jsonData).Contains("data"))
        {
            MainUIManager.Instance.ShowTips("红包领取失败！");
            return;
        }

        // The rewards array is read back from its string form, and only the first entry's value is
        // used; an empty array throws.
        var dataArr = JsonMapper.ToObject(jsonData["data"]["rewards"].ToString());
        var value = float.Parse(dataArr[0]["value"].ToString());

        MainUIManager.Instance.ShowTips("恭喜获得" + value + "元");
        // Kept for openReward, which reads it rather than taking a parameter.
        profitValue = value;
        openReward();
    }

    /**
     * 广告加体力
     */
    private void addPowerBtn(JsonData data)
    {
        var propId = int.Parse(data["propId"].ToString());
        selectPropId = propId;
        // At the daily cap the click does nothing, so no ad is shown.
        if (powerInfo != null && powerInfo.ContainsKey(propId.ToString()))
            if (powerInfo[propId.ToString()] >= addPowerNum)
                return;

        NBMediationManager.Instance.ShowRewardedVideo(ShowRewardedVideoType.None, getPower);
    }

    private void getPower()
    {
        var data = new Dictionary<string, object>(); //创建字典
        data.Add("girl_ad", 1);
        BIManager.Instance.Track(BIEventName.girl_ad.ToString(), data);

        var propId = selectPropId;
        // The reply goes to power, which finds the row by the propId in the response.
        HttpManager.Instance.RequestAddProp(propId, 0, 1, 0, 0, power);
    }

    private void power(string jsonStr)
    {
        var json_data = JsonMapper.ToObject(jsonStr);
        var data = json_data["data"];
        var propId = int.Parse(data["propId"].ToString());

        var itemName = "work_" + propId;
        var ui = uiList[itemName];
        CustomExtendMethod.GetChildByName(itemUI, "hand").gameObject.SetActive(false);
        CustomExtendMethod.GetChildByName(ui, "getPower").gameObject.SetActive(false);
        CustomExtendMethod.GetChildByName(ui, "ButtonWork").gameObject.SetActive(true);
        // The new power from the reply goes into the label and the cache. The row's button is
        // ButtonWork, so the next click can start work.
        var power = int.Parse(data["power"].ToString());
        CustomExtendMethod.GetChildByName(ui, "TextCola").GetComponent<TextMeshProUGUI>().text =
            "x" + data["power"].ToString();
        updateInfo(propId, data);
        MainUIManager.Instance.ShowTips("体力 + 1");
        // Counts today's ad grants; for example, a missing key becomes 1 and a count of 2 becomes
        // 3. With addPowerNum = 3, that row later shows workOver once power runs out.
        if (powerInfo != null && powerInfo.ContainsKey(propId.ToString()))
        {
            var num = powerInfo[propId.ToString()];
            num++;
            powerInfo[propId.ToString()] = num;
        }
        else
        {
            powerInfo[propId.ToString()] = 1;
        }

        var powerStr = JsonMapper.ToJson(powerInfo);
        // Only the counts are saved here; "worker_time" is written in init.
        PlayerPrefs.SetString("worker_addPower", powerStr);
    }

    /// <summary>
    /// Shows the hand on the first row only when that row has an action: working, power left, or ad
    /// grants under the cap. It needs setUserProp to have run, because workerList and itemUI are
    /// unset before that.
    /// </summary>
    public void showHand()
    {
        if (workerList.Count < 1) return;
        var info = workerList[0];
        CustomExtendMethod.GetChildByName(itemUI, "hand").gameObject.SetActive(false);
        var propStatus = int.Parse(info["propStatus"].ToString()); //工作状态 0工人空闲中 1挣红包中
        var power = int.Parse(info["power"].ToString());
        var propId = int.Parse(info["propId"].ToString());
        if (propStatus == 1)
            CustomExtendMethod.GetChildByName(itemUI, "hand").gameObject.SetActive(true);
        else if (power > 0)
            CustomExtendMethod.GetChildByName(itemUI, "hand").gameObject.SetActive(true);
        else if (powerInfo != null && powerInfo.ContainsKey(propId.ToString()))
        {
            if (powerInfo[propId.ToString()] < addPowerNum)
                CustomExtendMethod.GetChildByName(itemUI, "hand").gameObject.SetActive(true);
        }
        else
        {
            CustomExtendMethod.GetChildByName(itemUI, "hand").gameObject.SetActive(true);
        }
    }

    // Update is called once per frame
    private void Update()
    {
    }


    /// <summary>
    /// Groups entries in this order: working, needs ad power, has power, and at the ad cap. For
    /// example, with cap 3, states (working, power 2, power 0 with count 1, power 0 with count 3)
    /// become working, count 1, power 2, count 3.
    /// </summary>
    private List<JsonData> sortList(List<JsonData> list)
    {
        var newList = new List<JsonData>();
        var list1 = new List<JsonData>();
        var list2 = new List<JsonData>();
        var list3 = new List<JsonData>();
        var list4 = new List<JsonData>();
        for (var i = 0; i < list.Count; i++)
        {
            var propStatus = int.Parse(list[i]["propStatus"].ToString()); //工作状态 0工人空闲中 1挣红包中
            var power = int.Parse(list[i]["power"].ToString());
            var propId = int.Parse(list[i]["propId"].ToString());
            if (propStatus == 1)
                list1.Add(list[i]);
            else if (power > 0)
                list2.Add(list[i]);
            else if (powerInfo != null && powerInfo.ContainsKey(propId.ToString()))
            {
                if (powerInfo[propId.ToString()] >= addPowerNum)
                    list4.Add(list[i]);
                else
                    list3.Add(list[i]);
            }
            else
            {
                list3.Add(list[i]);
            }
        }

        for (var i = 0; i < list1.Count; i++) newList.Add(list1[i]);

        for (var i = 0; i < list3.Count; i++) newList.Add(list3[i]);

        for (var i = 0; i < list2.Count; i++) newList.Add(list2[i]);

        for (var i = 0; i < list4.Count; i++) newList.Add(list4[i]);

        return newList;
    }

    /// <summary>
    /// Unregisters both messages that Awake registered; there is no enable or disable pairing here.
    /// </summary>
    private void OnDestroy()
    {
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.user_prop, setUserProp);
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.user_cost, setUserProp);
    }

    public void closeWorkerExtra()
    {
        worker_extra.gameObject.SetActive(false);
    }

    private void openReward()
    {
        // Shows the panel with the payout and the player's gold, and starts the fly-in icon.
        worker_extra.gameObject.SetActive(true);
        var propInfo = PlayerInfo.Instance.getGameProp(selectPropId);
        CustomExtendMethod.GetChildByName(worker_extra, "gold").GetComponent<TextMeshProUGUI>().text =
            profitValue.ToString() + "元";

        envelopeCount = profitValue;
        FlyIconManager.Instance.FlyRedEnvelopeIcon(MainPanelController.Instance.GetRedEnvelopeScreenPosition(),
            envelopeCount);
        CustomExtendMethod.GetChildByName(worker_extra, "txt").GetComponent<TextMeshProUGUI>().text =
            StaticFunction.Instance.FormatFloatDot2(PlayerInfo.Instance.gold) + "元";
        // The gold label first shows gold minus the payout, and updateGold restores the full value
        // 2 s later. For example, with gold 12.5 and payout 0.3 it shows 12.2 and then 12.5.
        goldTxt.GetComponent<TextMeshProUGUI>().text =
            StaticFunction.Instance.FormatFloatDot2(PlayerInfo.Instance.gold - envelopeCount) + "元";
        // Invoke looks the method up by name, so renaming updateGold stops this call without a
        // compile error.
        Invoke("updateGold", 2);
    }

    /// <summary>
    /// Shared by openReward and extraProfitTaskGain; each sets it before the fly-in icon reads it.
    /// </summary>
    private float envelopeCount;

    private void updateGold()
    {
        goldTxt.GetComponent<TextMeshProUGUI>().text =
            StaticFunction.Instance.FormatFloatDot2(PlayerInfo.Instance.gold) + "元";
        // Also refreshes the main panel's gold, so both displays match after the delay.
        MainPanelController.Instance.updateGold();
    }

    public Transform goldTxt;

    /// <summary>
    /// Logs the extra-reward event before the ad; getExtraReward runs only from the ad's callback.
    /// </summary>
    public void onBtn()
    {
        //BI 埋点
        var data = new Dictionary<string, object>(); //创建字典
        data.Add("get_girl_extraReward", 1);
        BIManager.Instance.Track(BIEventName.get_girl_extraReward.ToString(), data);
        NBMediationManager.Instance.ShowRewardedVideo(ShowRewardedVideoType.None, getExtraReward);
    }

    private void getExtraReward()
    {
        HttpManager.Instance.RequestProfitTaskGain(PlayerInfo.Instance.profitTaskID, -1, extraProfitTaskGain);
    }

    /// <summary>
    /// Parses the reply like profitTaskGain, then closes the panel, flies the icon and refreshes
    /// gold after 2 s, without the lowered gold display that openReward uses.
    /// </summary>
    private void extraProfitTaskGain(string jsonStr)
    {
        var jsonData = JsonMapper.ToObject(jsonStr);
        if (!((IDictionary)jsonData).Contains("data"))
        {
            MainUIManager.Instance.ShowTips("红包领取失败！");
            return;
        }

        var dataArr = JsonMapper.ToObject(jsonData["data"]["rewards"].ToString());
        var value = float.Parse(dataArr[0]["value"].ToString());

        MainUIManager.Instance.ShowTips("恭喜获得" + value + "元");
        envelopeCount = value;
        closeWorkerExtra();
        FlyIconManager.Instance.FlyRedEnvelopeIcon(MainPanelController.Instance.GetRedEnvelopeScreenPosition(),
            envelopeCount);
        Invoke("updateGold", 2);
    }
}
