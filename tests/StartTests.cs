// Played from the host's start scene on the server stand-in: consent, login, the
// main menu's energy and sign-in, stage select, alerts, tips and the energy ad.
using System;
using System.Linq;
using ThinkingAnalytics;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameFixture;

public class StartTests : GameTest
{
    [Fact]
    public void FirstRunShowsTheTermsThenRegistersAndFliesTheFirstStage()
    {
        GameFixture.StartFresh();
        Engine.Step();
        // A first run opens on the consent panel; reading the terms and closing them leaves it in
        // place.
        Assert.NotNull(Engine.Find("LoadingPanel/ServiceAndPolicyPanel"));
        Click("LoadingPanel/ServiceAndPolicyPanel/ButtonService");
        Engine.Step();
        Click("LoadingPanel/ServicePanel/buttonClose");
        Assert.Null(Engine.Find("LoadingPanel/ServicePanel"));
        Engine.Run(1f);
        Assert.Equal("", PlayerInfo.Instance.tokenId);

        Click("LoadingPanel/ServiceAndPolicyPanel/ButtonAgree");
        Engine.Run(1f);
        Assert.Null(Engine.Find("LoadingPanel/ServiceAndPolicyPanel"));
        // While loading, the progress label ends in a percent sign.
        Assert.EndsWith("%", Text("LoadingPanel/textProgress"));
        // A first run goes straight into the first fight, with no main menu in between.
        RunUntilShown("MapUI/FightInfoPanel");
        Assert.True(PlayerInfo.Instance.isRegister);
        // Only the first page of the stage list arrives.
        Assert.Null(DataManager.Instance.GetStageServerInfo(2));
        // The first fight's cost takes one point of energy, leaving 29.
        Assert.True(Engine.RunUntil(() => PlayerInfo.Instance.vitality == 29, 5f));
        Assert.Contains("第1战区", Engine.ScreenText());
    }

    [Fact]
    public void ReturningPlayerGoesStraightToTheMainMenuWithEnergyThatRegains()
    {
        // One energy use is posted before the start, so the menu opens at 29/30 with a countdown
        // running.
        GameFixture.EnterMainMenu(3, () => ServerFixture.Post("update/vitality"));
        Assert.Null(Engine.Find("LoadingPanel/ServiceAndPolicyPanel"));
        Assert.False(PlayerInfo.Instance.isRegister);
        Assert.Equal("29/30", Text("MainUI/MainPanel/textVitality"));
        Assert.Matches(@"\d\d:\d\d", Text("MainUI/MainPanel/textVitalityTime"));

        // One interval later the countdown's point is regained and the countdown hides at the cap.
        PlayerInfo.Instance.lastAddVitlityTime -= PlayerInfo.Instance.addVitalityInterval * 60 + 1;
        Engine.Step();
        Assert.Equal("30/30", Text("MainUI/MainPanel/textVitality"));
        Assert.Null(Engine.Find("MainUI/MainPanel/textVitalityTime"));
    }

    [Fact]
    public void MainMenuSignsInOncePerDayAndShowsTheRewardBadge()
    {
        GameFixture.EnterMainMenu(3);
        Assert.Null(Engine.Find("MainUI/MainPanel/Middle/ButtonNewbieGift/red"));
        // The menu signs in by itself; three seconds later the server holds exactly one sign-in,
        // dated today, and the badge shows.
        Engine.Run(3f);
        string today = DateTime.Now.ToString("yyyy-MM-dd");
        Assert.Single(LitJson.JsonMapper.ToObject(ServerFixture.Post("sign/list"))["data"]);
        Assert.Contains(today, ServerFixture.Post("sign/list"));
        Assert.NotNull(Engine.Find("MainUI/MainPanel/Middle/ButtonNewbieGift/red"));
    }

    [Fact]
    public void StageSelectShowsTheUnlockedStagesAndGoSpendsEnergyForTheFight()
    {
        GameFixture.EnterMainMenu(8);
        Click("MainUI/MainPanel/buttonSelect");
        Engine.Step();
        Assert.Null(Engine.Find("MainUI/MainPanel"));
        // With eight stages cleared the selection rests on stage 09; 08 is drawn as cleared, 09 as
        // current, and Map2's Stage3 has no label.
        Assert.Equal("关卡 : 09", Text("MainUI/StagePanel/textMissionName"));
        Assert.Equal("08", Text("MainUI/StagePanel/MapContent/Map2/Stage1/TextBlack"));
        Assert.Equal("09", Text("MainUI/StagePanel/MapContent/Map2/Stage2/TextWhite"));
        Assert.Null(Engine.Find("MainUI/StagePanel/MapContent/Map2/Stage3/TextBlack"));
        Assert.NotNull(Engine.Find("MainUI/StagePanel/MapContent/Map2/Line3/2"));

        // A locked stage can't be picked; an unlocked one shows its mission flags.
        DataManager.Instance.SetStageMissionComplete(2, 1, 0);
        Click("MainUI/StagePanel/MapContent/Map2/Stage3");
        Assert.Equal("关卡 : 09", Text("MainUI/StagePanel/textMissionName"));
        Click("MainUI/StagePanel/MapContent/Map2/Stage1");
        Assert.Equal("关卡 : 08", Text("MainUI/StagePanel/textMissionName"));
        Assert.Equal("MissionComplete", Engine.Find("MainUI/StagePanel/Mission1").GetComponent<Image>().sprite.name);
        Assert.Equal("MissionNotComplete", Engine.Find("MainUI/StagePanel/Mission2").GetComponent<Image>().sprite.name);

        Click("MainUI/StagePanel/buttonGO");
        RunUntilShown("MapUI/FightInfoPanel");
        Engine.Step();
        // Going spends one of the 30 energy points and flies big stage 2, little stage 1, that is
        // stage 08.
        Assert.Equal(29, PlayerInfo.Instance.vitality);
        Assert.Equal(2, StageManager.Instance.currentBigStageIndex);
        Assert.Equal(1, StageManager.Instance.currentLittleStageIndex);
    }

    [Fact]
    public void GoWithNoEnergyOffersAnAdThatStartsTheStage()
    {
        GameFixture.EnterMainMenu(3, () =>
        {
            // Thirty energy uses before the start leave 0/30.
            for (int i = 0; i < 30; i++)
            {
                ServerFixture.Post("update/vitality");
            }
        });
        Assert.Equal("0/30", Text("MainUI/MainPanel/textVitality"));
        Click("MainUI/MainPanel/buttonSelect");
        Engine.Step();
        // Clearing the recorded events leaves only those sent by the alert and its ad.
        ThinkingAnalyticsAPI.Events.Clear();

        Click("MainUI/StagePanel/buttonGO");
        Engine.Step();
        Assert.Contains("体力不足", Text("AlertManager/AlertPanel(Clone)/textContent"));
        // Cancel closes the alert and leaves the stage panel open, so GO can be pressed again.
        Click("AlertManager/AlertPanel(Clone)/buttonCancel");
        Engine.Run(1f);
        Assert.Null(Engine.Find("AlertManager/AlertPanel(Clone)"));
        Assert.NotNull(Engine.Find("MainUI/StagePanel"));

        Click("MainUI/StagePanel/buttonGO");
        Engine.Step();
        // The alert's second OK button watches the ad and then starts the stage, recording all
        // three events.
        Click("AlertManager/AlertPanel(Clone)/buttonOK2");
        RunUntilShown("MapUI/FightInfoPanel");
        string[] events = ThinkingAnalyticsAPI.Events.Select(e => e.EventName).ToArray();
        Assert.Contains("vitality_ad", events);
        Assert.Contains("show_ad", events);
        Assert.Contains("start_stage", events);
    }

    [Fact]
    public void TipFadesAway()
    {
        GameFixture.EnterMainMenu(3);
        Click("MainUI/GiftBox");
        // The gift box with no boxes only shows a tip, which is gone three seconds later.
        Assert.Equal("无红包可领", Text("MainUI/AlertContainer/TipsPanel(Clone)/textTips"));
        Engine.Run(3f);
        Assert.Null(Engine.Find("MainUI/AlertContainer/TipsPanel(Clone)"));
    }
}
