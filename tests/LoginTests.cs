// Login through the game's own HttpManager chain: a returning player found again, and logging in with no
// network; the first run's login itself is StartTests.FirstRunShowsTheTermsThenRegistersAndFliesTheFirstStage.
using System;
using System.Collections.Generic;
using QFramework;
using UnityEngine;
using Xunit;

public class LoginTests : GameTest
{
    /// <summary>Records which logic messages were sent while it lives.</summary>
    private class Messages : IMsgReceiver, IDisposable
    {
        private readonly Dictionary<string, VoidDelegate.WithParams> handlers = new Dictionary<string, VoidDelegate.WithParams>();
        /// <summary>
        /// Gets a name appended each time its message arrives, in arrival order, so a name can
        /// appear more than once.
        /// </summary>
        public readonly List<string> Sent = new List<string>();

        public Messages(params string[] names)
        {
            foreach (string name in names)
            {
                // Each foreach iteration has its own name variable in C#, so every handler records
                // its own message name.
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

    [Fact]
    public void ReturningPlayerOnANewServerStartIsFoundByItsDeviceAndGoesToTheMainMenu()
    {
        GameFixture.StartFresh();
        Engine.Step();
        // Sent only gets its message once the consent button below starts the login, so
        // registering before the click misses nothing; the list-success message marks the whole
        // login chain as finished.
        using (Messages messages = new Messages(QMsgType.RequestSingleBattleListSuccess))
        {
            // A first run: the consent panel's button starts the login.
            Assert.True(Engine.Click("LoadingPanel/ServiceAndPolicyPanel/ButtonAgree"));
            Assert.True(Engine.RunUntil(() => messages.Sent.Contains(QMsgType.RequestSingleBattleListSuccess), 20f));
        }
        // The uid is kept from the first run so the second start can be checked to reach the same
        // account instead of a new one.
        string uid = PlayerInfo.Instance.user_uid;
        // This record is posted while the first server is still up; the final assertion expects it
        // back after the restart as unlocked stage index 2.
        ServerFixture.Post("battle/gain/1");
        ServerFixture.Stop();
        ServerFixture.Restart();

        // No consent click follows this start: the assertion requires the main menu to come up by
        // itself, within a limit of 20.
        GameFixture.StartAgain();
        Assert.True(Engine.RunUntil(() => Engine.Find("MainUI/MainPanel") != null, 20f), Engine.ScreenText());
        // isRegister false shows this login found an existing player rather than registering one.
        Assert.False(PlayerInfo.Instance.isRegister);
        Assert.Equal(uid, PlayerInfo.Instance.user_uid);
        Assert.Equal(2, DataManager.Instance.currentUnLockStageIndex);
    }

    [Fact]
    public void StoppedServerShowsTheTimeoutAlertAndOkRetries()
    {
        GameFixture.StartFresh();
        Engine.Step();
        // The server stops after the first step and before the consent click, so the login request
        // started by the click has nothing to reach.
        ServerFixture.Stop();
        using (Messages messages = new Messages(QMsgType.NetworkTimeOut, QMsgType.RequestSingleBattleListSuccess))
        {
            // The finally restarts the server even when an assertion fails, so the retry below and
            // any later test don't run against a stopped server.
            try
            {
                Assert.True(Engine.Click("LoadingPanel/ServiceAndPolicyPanel/ButtonAgree"));
                Assert.True(Engine.RunUntil(() => messages.Sent.Contains(QMsgType.NetworkTimeOut), 20f));
                // One more step lets the alert raised by the timeout message reach the screen
                // before its text is read.
                Engine.Step();
                Assert.Contains("网络连接超时", Engine.ScreenText());
                Assert.DoesNotContain(QMsgType.RequestSingleBattleListSuccess, messages.Sent);
            }
            finally
            {
                ServerFixture.Restart();
            }

            // The same Messages instance is still registered here, so the success of the retried
            // login is recorded in the list already holding the timeout.
            Assert.True(Engine.Click("AlertManager/AlertPanel(Clone)/buttonOK"));
            Assert.True(Engine.RunUntil(() => messages.Sent.Contains(QMsgType.RequestSingleBattleListSuccess), 20f));
        }
        // The retry starts from a fresh first run, so it ends by registering a new player.
        Assert.True(PlayerInfo.Instance.isRegister);
    }
}
