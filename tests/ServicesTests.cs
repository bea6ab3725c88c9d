// The phone's services (ads, analytics, the Android activity) reached through the game's own managers
// in the start scene, and the splash ad the main menu shows when the app comes back from the background.
using System;
using System.Collections.Generic;
using System.IO;
using NBMediation;
using QFramework;
using ThinkingAnalytics;
using UnityEngine;
using Xunit;

public class ServicesTests : GameTest
{
    /// <summary>
    /// An empty receiver, so the test can register its own handler for the closed message and
    /// remove it again afterwards.
    /// </summary>
    private class Receiver : IMsgReceiver { }

    [Fact]
    public void RewardedVideoRunsTheCallbackThenSendsClosedWithItsType()
    {
        GameFixture.StartFresh();
        // The start scene's first frame inits the SDK; the ads are ready a frame or two later.
        Engine.Step();
        // Waits at most 1 second for an ad to be ready, and fails the test if none is.
        Assert.True(Engine.RunUntil(Agent.isRewardedVideoReady, 1f));
        List<string> seen = new List<string>();
        // p[0] is the ad type the closed message carries, so AddVitality should show up as "closed
        // AddVitality".
        VoidDelegate.WithParams closed = p => seen.Add("closed " + p[0]);
        Receiver receiver = new Receiver();
        receiver.RegisterLogicMsg(QMsgType.RewardedVideoClosed, closed);
        try
        {
            NBMediationManager.Instance.ShowRewardedVideo(ShowRewardedVideoType.AddVitality, () => seen.Add("callback"));
            // Nothing before the ad has played and rewarded.
            Assert.Empty(seen);
            // Gives the ad up to 2 seconds to produce both entries: the callback and the closed
            // message.
            Assert.True(Engine.RunUntil(() => seen.Count == 2, 2f));
        }
        finally
        {
            // Unregistering in finally keeps the handler from outliving this test, even when an
            // assertion fails.
            receiver.UnRegisterLogicMsg(QMsgType.RewardedVideoClosed, closed);
        }
        // The order matters: the callback runs before the closed message is sent.
        Assert.Equal(new[] { "callback", "closed AddVitality" }, seen);
        // Once the ad closes, the pending type goes back to None.
        Assert.Equal(ShowRewardedVideoType.None, NBMediationManager.Instance.showRewardedVideoType);
        Assert.False(NBMediationManager.Instance.noAD);
    }

    [Fact]
    public void TrackedEventReachesAnalyticsWithTheDynamicTime()
    {
        GameFixture.StartFresh();
        Engine.Step();
        BIManager.Instance.Track(BIEventName.show_ad.ToString(), new Dictionary<string, object> { { "show_ad", 1 } });
        (string name, Dictionary<string, object> properties) = ThinkingAnalyticsAPI.Events[^1];
        Assert.Equal("show_ad", name);
        Assert.Equal(1, properties["show_ad"]);
        // The caller never passes this time, so the tracking path must have added it.
        Assert.IsType<DateTime>(properties["KEY_DYNAMIC_Time"]);
    }

    [Fact]
    public void DeviceIdComesFromTheAndroidActivity()
    {
        GameFixture.StartFresh();
        Engine.Step();
        using (AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (AndroidJavaObject activity = up.GetStatic<AndroidJavaObject>("currentActivity"))
        {
            string androidId = activity.Call<string>("GetAndroidID");
            Assert.NotEmpty(androidId);
            Assert.Equal(androidId, PlayerInfo.Instance.divceID);
        }
    }

    [Fact]
    public void BackFromTheBackgroundTheMainMenuShowsTheSplashAd()
    {
        GameFixture.EnterMainMenu(1);
        // The splash ad only shows up as a console line, so the console is captured here and
        // restored in finally.
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try
        {
            // One second in the background must not show the splash ad yet.
            Engine.RunCommands(new StringReader("pause\nwait 1\n"), TextWriter.Null);
            Assert.DoesNotContain("splash ad", log.ToString());
            // Resuming is what should trigger it.
            Engine.RunCommands(new StringReader("resume\n"), TextWriter.Null);
        }
        finally
        {
            Console.SetOut(console);
        }
        Assert.Contains("[Android] the splash ad activity would show now", log.ToString());
    }
}
