/*
 * Sets up analytics for the whole session and forwards custom events to it. Awake keeps the object
 * across scene loads, publishes it as Instance and calibrates event time from the device clock,
 * then from an NTP server. Start enables automatic app start, end and install events, registers
 * this object as the source of a per-event time property, sets the channel, identifies the user by
 * device ID and flushes.
 */
using System.Collections.Generic;
using UnityEngine;
using ThinkingAnalytics;

public class BIManager : MonoBehaviour, IDynamicSuperProperties
{
    public static BIManager Instance;

    /// <summary>
    /// Supplies the dynamic super property registered in Start, building a new dictionary that
    /// holds only the current local time.
    /// </summary>
    public Dictionary<string, object> GetDynamicSuperProperties()
    {
        Dictionary<string, object> dictionaryAPI = new Dictionary<string, object>();
        dictionaryAPI.Add("KEY_DYNAMIC_Time", System.DateTime.Now);
        return dictionaryAPI;
    }

    void Awake()
    {
        DontDestroyOnLoad(this);
        Instance = this;
        ThinkingAnalyticsAPI.CalibrateTime(StaticFunction.Instance.ConvertDateTimeToLong(System.DateTime.Now));
        ThinkingAnalyticsAPI.CalibrateTimeWithNtp("ntp.aliyun.com");
    }

    void Start()
    {
        //调用自动追踪事件方法
        ThinkingAnalyticsAPI.EnableAutoTrack(AUTO_TRACK_EVENTS.APP_START | AUTO_TRACK_EVENTS.APP_END
                            | AUTO_TRACK_EVENTS.APP_INSTALL, "");
        //调用动态公共属性方法
        ThinkingAnalyticsAPI.SetDynamicSuperProperties(this, "");
        //更改渠道属性
        ThinkingAnalyticsAPI.setChannel("fkcyx");
        //调用登录方法来关联统一账号体系
        ThinkingAnalyticsAPI.Identify(ThinkingAnalyticsAPI.GetDeviceId(), "");
        //获取当前的distinct ID
        Debug.Log("TA.TAExample - current disctinct ID is: " + ThinkingAnalyticsAPI.GetDistinctId(""));
        //获取GetDeviceId
        Debug.Log("TA.TAExample - the device ID is: " + ThinkingAnalyticsAPI.GetDeviceId());
        //调用立即发送事件数据方法
        ThinkingAnalyticsAPI.Flush("");
    }

    /// <summary>
    /// 追踪事件
    /// </summary>
    public void Track(string eventName,Dictionary<string, object> properties)
    {
        ThinkingAnalyticsAPI.Track(eventName, properties, "");
    }
}
