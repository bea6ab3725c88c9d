// Stands in for the ThinkingAnalytics SDK (ThinkingAnalyticsAPI, AUTO_TRACK_EVENTS,
// IDynamicSuperProperties). No network: each event is printed as one line and kept in Events.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace ThinkingAnalytics
{
    [Flags]
    public enum AUTO_TRACK_EVENTS { APP_START = 1, APP_END = 2, APP_INSTALL = 4 }

    public interface IDynamicSuperProperties
    {
        Dictionary<string, object> GetDynamicSuperProperties();
    }

    public class ThinkingAnalyticsAPI
    {
        /// <summary>Every tracked event (name, properties with the super properties added), in order.</summary>
        public static readonly List<(string EventName, Dictionary<string, object> Properties)> Events =
            new List<(string, Dictionary<string, object>)>();

        static IDynamicSuperProperties dynamicSuperProperties;
        static string channel, accountId;
        static long clockOffsetMs;
        static string installedIn;

        /// <summary>
        /// The appId argument is ignored here and in every other method, so all calls share one
        /// Events list, channel and set of super properties. In the SDK it picks which initialised
        /// instance handles the call.
        /// </summary>
        public static void Track(string eventName, Dictionary<string, object> properties, string appId = "")
        {
            Dictionary<string, object> all = properties == null
                ? new Dictionary<string, object>() : new Dictionary<string, object>(properties);
            if (channel != null)
                all["channel"] = channel;
            if (dynamicSuperProperties != null)
                foreach (KeyValuePair<string, object> p in dynamicSuperProperties.GetDynamicSuperProperties())
                    all[p.Key] = p.Value;
            Events.Add((eventName, all));
            DateTime time = DateTime.Now.AddMilliseconds(clockOffsetMs);
            Debug.Log("[TA] " + time.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + GetDistinctId() + " " + eventName
                + " {" + string.Join(", ", all.Select(p => p.Key + "=" + p.Value)) + "}");
        }

        public static void CalibrateTime(long timestamp)
        {
            clockOffsetMs = timestamp - DateTimeOffset.Now.ToUnixTimeMilliseconds();
        }

        public static void CalibrateTimeWithNtp(string ntpServer)
        {
            Debug.Log("[TA] time calibration with NTP server " + ntpServer + " skipped (no network)");
        }

        public static void EnableAutoTrack(AUTO_TRACK_EVENTS events, string appId = "")
        {
            GetDeviceId();
            if ((events & AUTO_TRACK_EVENTS.APP_INSTALL) != 0 && installedIn == Engine.DataDir)
            {
                installedIn = null;
                Track("ta_app_install", null);
            }
            // The APP_END flag is accepted but never tracked. The SDK records ta_app_end when the
            // app goes to the background or quits.
            if ((events & AUTO_TRACK_EVENTS.APP_START) != 0)
                Track("ta_app_start", null);
        }

        public static void SetDynamicSuperProperties(IDynamicSuperProperties dynamicSuperProperties, string appId = "")
        {
            ThinkingAnalyticsAPI.dynamicSuperProperties = dynamicSuperProperties;
        }

        public static void setChannel(string channel)
        {
            ThinkingAnalyticsAPI.channel = channel;
        }

        public static void Identify(string firstId, string appId = "")
        {
            accountId = firstId;
        }

        public static void Flush(string appId = "")
        {
            Debug.Log("[TA] flush: " + Events.Count + " events kept locally (no network)");
        }

        /// <summary>Made on this device's first run (the install) and kept in Engine.DataDir.</summary>
        public static string GetDeviceId()
        {
            string path = Path.Combine(Engine.DataDir, "ta_device_id.txt");
            if (!File.Exists(path))
            {
                installedIn = Engine.DataDir;
                Directory.CreateDirectory(Engine.DataDir);
                File.WriteAllText(path, Guid.NewGuid().ToString());
            }
            return File.ReadAllText(path);
        }

        public static string GetDistinctId(string appId = "")
        {
            return accountId ?? GetDeviceId();
        }
    }
}
