// Job 1 (log in / register) through the game's own HttpManager chain against the server stand-in.
using System;
using System.Collections.Generic;
using QFramework;
using UnityEngine;
using Xunit;

public class LoginTests
{
    /// <summary>Records which logic messages were sent while it lives.</summary>
    private class Messages : IMsgReceiver, IDisposable
    {
        private readonly Dictionary<string, VoidDelegate.WithParams> handlers = new Dictionary<string, VoidDelegate.WithParams>();
        public readonly List<string> Sent = new List<string>();

        public Messages(params string[] names)
        {
            foreach (string name in names)
            {
                handlers[name] = delegate { Sent.Add(name); };
                this.RegisterLogicMsg(name, handlers[name]);
            }
        }

        public void Dispose()
        {
            foreach (KeyValuePair<string, VoidDelegate.WithParams> h in handlers)
            {
                this.UnRegisterLogicMsg(h.Key, h.Value);
            }
        }
    }

    private static bool LogIn(Messages messages)
    {
        // A first run: the consent panel's button starts the login.
        Assert.True(Engine.Click("LoadingPanel/ServiceAndPolicyPanel/ButtonAgree"));
        return Engine.RunUntil(() => messages.Sent.Contains(QMsgType.RequestSingleBattleListSuccess), 20f);
    }

    [Fact]
    public void NewPlayerRegistersAndGetsTheFirstStage()
    {
        GameFixture.StartFresh();
        Engine.Step();
        using (Messages messages = new Messages(QMsgType.RefreshVitality, QMsgType.RefreshMoney, QMsgType.RequestSingleBattleListSuccess))
        {
            Assert.True(LogIn(messages));
            Assert.Contains(QMsgType.RefreshVitality, messages.Sent);
            Assert.Contains(QMsgType.RefreshMoney, messages.Sent);
        }
        Assert.True(PlayerInfo.Instance.isRegister);
        Assert.StartsWith("游客", PlayerInfo.Instance.fullName);
        Assert.NotEqual("", PlayerInfo.Instance.tokenId);
        Assert.Equal(30, PlayerInfo.Instance.vitality);
        Assert.Equal(5, PlayerInfo.Instance.addVitalityInterval);
        Assert.Equal(1, DataManager.Instance.currentUnLockStageIndex);
        Assert.False(DataManager.Instance.allStageClear);
        Assert.NotNull(DataManager.Instance.GetStageServerInfo(1));
        Assert.Null(DataManager.Instance.GetStageServerInfo(2));
    }

    [Fact]
    public void ReturningPlayerOnANewServerStartIsFoundByItsDeviceAndGoesToTheMainMenu()
    {
        GameFixture.StartFresh();
        Engine.Step();
        using (Messages messages = new Messages(QMsgType.RequestSingleBattleListSuccess))
        {
            Assert.True(LogIn(messages));
        }
        string uid = PlayerInfo.Instance.user_uid;
        ServerFixture.Post("battle/gain/1");
        ServerFixture.Stop();
        ServerFixture.Restart();

        GameFixture.StartAgain();
        Assert.True(Engine.RunUntil(() => Engine.Find("MainUI/MainPanel") != null, 20f), Engine.ScreenText());
        Assert.False(PlayerInfo.Instance.isRegister);
        Assert.Equal(uid, PlayerInfo.Instance.user_uid);
        Assert.Equal(2, DataManager.Instance.currentUnLockStageIndex);
    }

    [Fact]
    public void StoppedServerShowsTheTimeoutAlertAndOkRetries()
    {
        GameFixture.StartFresh();
        Engine.Step();
        ServerFixture.Stop();
        using (Messages messages = new Messages(QMsgType.NetworkTimeOut, QMsgType.RequestSingleBattleListSuccess))
        {
            try
            {
                Assert.True(Engine.Click("LoadingPanel/ServiceAndPolicyPanel/ButtonAgree"));
                Assert.True(Engine.RunUntil(() => messages.Sent.Contains(QMsgType.NetworkTimeOut), 20f));
                Engine.Step();
                Assert.Contains("网络连接超时", Engine.ScreenText());
                Assert.DoesNotContain(QMsgType.RequestSingleBattleListSuccess, messages.Sent);
            }
            finally
            {
                ServerFixture.Restart();
            }

            Assert.True(Engine.Click("AlertManager/AlertPanel(Clone)/buttonOK"));
            Assert.True(Engine.RunUntil(() => messages.Sent.Contains(QMsgType.RequestSingleBattleListSuccess), 20f));
        }
        Assert.True(PlayerInfo.Instance.isRegister);
    }
}
