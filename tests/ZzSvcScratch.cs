using System.Collections.Generic;
using QFramework;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;
public class ZzSvcScratch
{
    private class R : IMsgReceiver { }
    [Fact]
    public void Scratch()
    {
        GameFixture.StartFresh();
        Engine.Step();
        Engine.Run(0.1f);
        bool closed = false;
        new R().RegisterLogicMsg(QMsgType.InterstitialAdClosed, p => closed = true);
        NBMediationManager.Instance.ShowInterstitial();
        Assert.True(Engine.RunUntil(() => closed, 1f));
        GameObject b = new GameObject("B"); b.AddComponent<AppoBanner>();
        Engine.Run(1f);
        Assert.True(NBMediation.Agent.isBannerReady("YOUR_BANNER_SLOT_ID"));
        Object.Destroy(b); Engine.Step();
        Assert.False(NBMediation.Agent.isBannerReady("YOUR_BANNER_SLOT_ID"));
        string got = null;
        WeChat.WeChatSDK.Auth((o, u, t) => got = o + "|" + u + "|" + t);
        Assert.Null(got); Engine.Step(); Assert.NotNull(got);
        string again = null; WeChat.WeChatSDK.Auth((o, u, t) => again = o + "|" + u + "|" + t); Engine.Step();
        Assert.Equal(got, again);
        var ex = Assert.ThrowsAny<System.Exception>(() => new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity").Call("Foo"));
        System.Console.WriteLine(ex.Message + " / " + got);
        System.Console.WriteLine(new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity").Call<string>("GetAppVersionName"));
    }
}
