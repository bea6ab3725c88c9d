/*
 * Shows how many gift boxes the player holds and counts down to 23:59:00 of the current day, when
 * the boxes expire. init chooses between an empty display and a running countdown. runTime then
 * reschedules itself once a second through Invoke, writing the remaining time on each tick. When
 * time runs out, or is already under three seconds at init, boxCount is set to 0 and saved.
 */
using LitJson;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 宝箱信息
/// </summary>
public class giftBoxTime : MonoBehaviour
{
    private int timeNum;
    public static giftBoxTime Instance;

    void Awake()
    {
        Instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    public void init()
    {
        // Cancelling first keeps repeated init calls, such as the one after a box is claimed, from
        // running two countdowns at once.
        if(IsInvoking("runTime"))
        {
            CancelInvoke("runTime");
        }
        var numText = transform.GetChildByName("num").GetComponent<TextMeshProUGUI>();
        var timeText = transform.GetChildByName("time").GetComponent<TextMeshProUGUI>();
        var imgIcon = transform.GetChildByName("icon1");
        var imgIcon2 = transform.GetChildByName("icon2");
        if (PlayerInfo.Instance.boxCount < 1)
        {
            timeText.text = "";
            numText.text = "X 0";
            imgIcon.gameObject.SetActive(false);
            imgIcon2.gameObject.SetActive(true);
            return;
        }
        DateTime now = DateTime.Now;
        // Seconds left until 23:59:00 today. At 23:00:00 that is 3540; after 23:59:00 the value is
        // negative and falls into the else branch.
        DateTime tagetc = new DateTime(now.Year, now.Month, now.Day, 23, 59, 00);
        TimeSpan ts = tagetc - now;
        timeNum = (int)ts.TotalSeconds;
        if (timeNum > 2)
        {
            imgIcon.gameObject.SetActive(true);
            imgIcon2.gameObject.SetActive(false);
            numText.text = "X "+ PlayerInfo.Instance.boxCount;
            runTime();
        }else
        {
            timeText.text = "";
            numText.text = "X 0";
            imgIcon.gameObject.SetActive(false);
            imgIcon2.gameObject.SetActive(true);
            PlayerInfo.Instance.boxCount = 0;
            PlayerInfo.Instance.SaveBoxCount();
        }
    }

    private void runTime()
    {
        var timeText = transform.GetChildByName("time");
        // Decremented before display, so the first text shown is one second below the value set in
        // init.
        timeNum--;
        var imgIcon = transform.GetChildByName("icon1");
        var imgIcon2 = transform.GetChildByName("icon2");
        if (timeNum <= 0)
        {
            timeText.GetComponent<TextMeshProUGUI>().text = "";
            transform.GetChildByName("num").GetComponent<TextMeshProUGUI>().text= "X 0";
            PlayerInfo.Instance.boxCount = 0;
            imgIcon.gameObject.SetActive(false);
            imgIcon2.gameObject.SetActive(true);
            PlayerInfo.Instance.SaveBoxCount();
            return;
        }
        string times = getS(timeNum);
        timeText.GetComponent<TextMeshProUGUI>().text = times;
        Invoke("runTime",1);
    }

    private string getS(int time)
    {
        int hours = Mathf.FloorToInt(time / 3600);
        // Example: 3725 seconds gives 1 hour, 62 - 60 = 2 minutes and 3725 - 120 - 3600 = 5
        // seconds, shown as 01:02:05 followed by the suffix.
        int minutes = Mathf.FloorToInt(time / 60 - hours * 60);
        int seconds = time - minutes * 60 - hours * 3600;
        string h = hours.ToString();
        string m = minutes.ToString();
        string s = seconds.ToString();
        if (hours < 10)
        {
            h = "0" + h;
        }

        if (minutes < 10)
        {
            m = "0" + m;
        }

        if (seconds < 10)
        {
            s = "0" + s;
        }
        return h + ":" + m + ":" + s + "后消失";
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
