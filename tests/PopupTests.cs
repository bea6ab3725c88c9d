using System;
using TMPro;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class PopupTests
{
    private readonly ITestOutputHelper output;
    public PopupTests(ITestOutputHelper output) { this.output = output; }
    void P(string s) { output.WriteLine("@@" + s); }
    T Pop<T>(string name) where T : Component { var go = Engine.Find("MainUI/PopupPanel/" + name + "(Clone)"); P(name + " found " + (go != null)); return go == null ? null : go.GetComponent<T>(); }
    string Sub(string root) { var s = Engine.ScreenText(); int i = s.IndexOf(root); return i < 0 ? "(no " + root + ")" : s.Substring(i, Math.Min(2500, s.Length - i)); }

    [Fact]
    public void Scratch()
    {
        GameFixture.StartFresh();
        ServerFixture.Post("user/register");
        ServerFixture.Post("battle/gain/7");
        ServerFixture.Post("user/add");
        ServerFixture.Post("battle/gain/14");
        ServerFixture.Post("user/add");
        PlayerPrefs.SetInt("lookedServiceAndPolicyFlag", 1);
        PlayerPrefs.SetInt("boxCount", 2);
        PlayerPrefs.SetString("giftBox_time", DateTime.Now.ToString("yyyy-MM-dd"));
        Assert.True(Engine.RunUntil(() => MainPanelController.Instance != null && MainPanelController.Instance.gameObject.activeInHierarchy, 20f));
        Engine.Run(3f);
        P(Sub("GiftBox"));
        P(Sub("Worker"));
        P("== giftbox");
        Engine.Click("MainUI/GiftBox");
        Engine.Run(0.1f);
        var box = Pop<UIGiftBox>("giftBox");
        box.onBtn();
        Engine.Run(1f);
        P(Sub("AwardPanel"));
        P(Sub("GiftBox"));
        P("gold " + PlayerInfo.Instance.gold + ServerFixture.Post("game/info"));
        P("== online");
        Engine.Click("MainUI/OnLineGift");
        Engine.Run(0.5f);
        P(Sub("AlertContainer"));
        Engine.Run(60f);
        P(Sub("OnLineGift"));
        Engine.Click("MainUI/OnLineGift");
        Engine.Run(1f);
        P(Sub("OnLineGift"));
        P(Sub("AwardPanel"));
        P("== worker");
        Engine.Click("MainUI/Worker/Content/work_202/ButtonWork");
        Engine.Run(3f);
        P(Sub("Worker"));
        Engine.Click("MainUI/Worker/Content/work_202/getAward");
        Engine.Run(2f);
        P(Sub("Worker"));
        P("gold " + PlayerInfo.Instance.gold + ServerFixture.Post("game/info"));
    }
}
