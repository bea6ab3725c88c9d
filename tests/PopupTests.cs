// Played from the main menu as a returning player reaches it on the server stand-in: the
// popups loaded from their prefabs, the online gift, gift box and helper girls of the menu itself.
// Every button is pressed by its path, as a player taps it.
using System;
using System.IO;
using LitJson;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameFixture;

public class PopupTests : GameTest
{
    /// <summary>
    /// Popups are instantiated from prefabs, so their objects carry the "(Clone)" suffix that Unity
    /// appends; these prefixes are joined with such names throughout.
    /// </summary>
    private const string Popups = "MainUI/PopupPanel/";
    private const string Award = "MainUI/AwardPanel/";

    /// <summary>A registered player with that many stages cleared reaches the main menu, and a second passes.</summary>
    private static void Enter(int clearedStages = 8, Action beforeStart = null)
    {
        EnterMainMenu(clearedStages, beforeStart);
        Engine.Run(1f);
    }

    private static T Popup<T>(string name) where T : Component
    {
        // The failure message carries the whole screen text, so a missing popup shows what was
        // open instead.
        GameObject go = Engine.Find(Popups + name + "(Clone)");
        Assert.True(go != null, name + " is not open\n" + Engine.ScreenText());
        return go.GetComponent<T>();
    }

    private static void AssertTip(string tip)
    {
        // The screen text writes a tip label as textTips followed by its text in quotes, so the
        // tip must match the label's whole text, not just part of it.
        Assert.Contains("textTips \"" + tip + "\"", Engine.ScreenText());
    }

    private static void AssertAward(string amount, string balance)
    {
        // The award panel may appear a little after the claim, hence the wait of up to 5 before
        // its amount and the new balance are read.
        Assert.True(Engine.RunUntil(() => Engine.Find(Award + "gold") != null, 5f), Engine.ScreenText());
        Assert.Equal(amount, Text(Award + "gold"));
        Assert.Equal(balance, Text(Award + "txt"));
        AssertTip("恭喜获得" + amount);
        // The top bar's balance is checked only after two more seconds, as it is compared after
        // the award panel's own figures; the first claim from an empty balance gives "0.5元" for
        // both.
        Engine.Run(2f);
        Assert.Equal(balance, Text("MainUI/MainPanel/Top/Diamond/TextDiamond"));
    }

    private static void AssertFight(int bigStage, int littleStage)
    {
        Assert.True(Engine.RunUntil(() => Engine.Find("MapUI/FightInfoPanel") != null, 5f), Engine.ScreenText());
        // One further step passes before the stage indices are read; with seven stages per big
        // stage, as the stage map's Map2 starting at 08 shows, stage 9 reads as big 2, little 2.
        Engine.Step();
        Assert.Equal(bigStage, StageManager.Instance.currentBigStageIndex);
        Assert.Equal(littleStage, StageManager.Instance.currentLittleStageIndex);
    }

    [Fact]
    public void DailyWelfareClaimsTodaysSignInAndPaysItsRedEnvelopeAfterTheAd()
    {
        Enter();
        Engine.Run(1f);
        Click("MainUI/MainPanel/Middle/ButtonNewbieGift");
        Engine.Run(0.5f);
        string first = Popups + "UIdailyWelfare(Clone)/items/item0/";
        // The first day's row starts with bg1; after the claim it is swapped for bg2.
        Assert.NotNull(Engine.Find(first + "bg1"));
        // A row the server doesn't list stays unfinished.
        Assert.Null(Engine.Find(Popups + "UIdailyWelfare(Clone)/items/item10/bg1"));

        Click(Popups + "UIdailyWelfare(Clone)/btn");
        AssertAward("0.5元", "0.5元");
        // The server's game/info must report the claimed 0.5 as income, so the claim reached the
        // server and not just the screen.
        Assert.Contains("\"income\":0.5,", ServerFixture.Post("game/info"));
        Assert.NotNull(Engine.Find(first + "bg2"));
        Assert.Null(Engine.Find(first + "bg1"));
    }

    [Fact]
    public void LotteryWheelSpinsItsFreeTurnPaysThePrizeAndLogsIt()
    {
        Enter();
        Click("MainUI/MainPanel/Middle/ButtonPrize");
        string wheel = Popups + "UIPrize(Clone)/";
        // The wheel offers one free turn before any spin.
        Assert.Equal("1", Text(wheel + "tishi/num"));

        // A double tap draws once.
        Engine.Click(wheel + "btn0");
        Click(wheel + "btn0");
        Engine.Run(0.2f);
        // Closing while the wheel still turns only shows a tip; the popup stays open for the
        // checks below.
        Click(wheel + "ButtonClose");
        AssertTip("正在抽奖！");
        Engine.Run(2.5f);
        // The server's first lottery log entry names the prize; its id without the first character
        // names the wheel item whose label is the prize title.
        string prizeId = JsonMapper.ToObject(ServerFixture.Post("prizeInfo/list"))["data"][0]["prizeId"].ToString();
        string title = Text(wheel + "wheel/item" + prizeId.Substring(1) + "/name");
        // Prizes ending in 元 are cash and pass through the award panel; starting from an empty
        // balance, the amount and the new balance are the same text.
        if (title.EndsWith("元"))
        {
            AssertAward(title, title);
        }
        else
        {
            AssertTip(title);
        }
        Assert.Equal("4", Text(wheel + "tishi1/num"));

        Click(wheel + "ButtonLog");
        // A log line is today's date, then 抽中, then the prize title.
        Assert.Equal(DateTime.Now.ToString("yyyy-MM-dd") + "抽中" + title, Text(wheel + "logPanel/logContent/logItem(Clone)"));
        Click(wheel + "logPanel/ButtonCloseLog");
        Assert.Null(Engine.Find(wheel + "logPanel"));
    }

    [Fact]
    public void OnlineGiftOpensWhenItsCountdownEndsThenCountsDownTheNextWait()
    {
        Enter();
        Click("MainUI/OnLineGift");
        // Tapping before the countdown ends only shows a tip; sixty seconds of play are enough for
        // the label to turn claimable.
        AssertTip("未到领取时间！");
        Engine.Run(60f);
        Assert.Equal("可领取", Text("MainUI/OnLineGift/timeLbl"));

        Click("MainUI/OnLineGift");
        AssertAward("0.5元", "0.5元");
        // After a claim the label counts down to the next gift again.
        Assert.EndsWith("秒可领取", Text("MainUI/OnLineGift/timeLbl"));
        Assert.Contains("\"num\":4", ServerFixture.Post("user/costPropInfo/6"));
    }

    [Fact]
    public void GiftBoxFromTheFightsOpensAfterTheAdAndCountsOneLess()
    {
        Enter(8, () =>
        {
            // The box count and today's date are written before the game starts, so the menu reads
            // them on entry and shows two boxes.
            PlayerPrefs.SetInt("boxCount", 2);
            PlayerPrefs.SetString("giftBox_time", DateTime.Now.ToString("yyyy-MM-dd"));
        });
        Assert.Equal("X 2", Text("MainUI/GiftBox/num"));
        Assert.EndsWith("后消失", Text("MainUI/GiftBox/time"));

        Click("MainUI/GiftBox");
        Click(Popups + "giftBox(Clone)/ButtonOpen");
        AssertAward("0.5元", "0.5元");
        // Opening a box counts one fewer and closes its popup.
        Assert.Equal("X 1", Text("MainUI/GiftBox/num"));
        Assert.Null(Engine.Find(Popups + "giftBox(Clone)"));
    }

    [Fact]
    public void TaskPanelClaimPaysARedEnvelopeAndTargetTaskClaimEndsInTheTip()
    {
        Enter();
        Engine.Run(1f);
        Click("MainUI/MainPanel/Middle/ButtonDaily");
        Engine.Run(0.5f);
        string row = Popups + "UITask(Clone)/task1/Content1/item(Clone)/";
        Assert.Equal("100%", Text(row + "rateNum"));
        Click(row + "get");
        AssertAward("0.5元", "0.5元");
        Assert.NotNull(Engine.Find(row + "end"));
        string tabs = Popups + "UITask(Clone)/top/";
        Click(tabs + "cj_1");
        Engine.Run(0.5f);
        // Switching to the second tab hides the first tab's rows; switching back shows the claimed
        // row still marked as ended.
        Assert.NotNull(Engine.Find(Popups + "UITask(Clone)/task2/Content2/item(Clone)/nofinish"));
        Assert.Null(Engine.Find(row));
        Click(tabs + "rw_1");
        Assert.NotNull(Engine.Find(row + "end"));
        Click(Popups + "UITask(Clone)/ButtonClose");

        Click("MainUI/MainPanel/Top/TopMiddle/ButtonRankUpGrade");
        Engine.Run(0.5f);
        string panel = Popups + "UITargetTask(Clone)/";
        Assert.Equal("当前2级", Text(panel + "lv"));
        Assert.Null(Engine.Find(panel + "item10/btn1"));
        int slot = 0;
        // Searches slots 0 to 10 for the first goal with a claim button, failing with the screen
        // text if none has one.
        while (Engine.Find(panel + "item" + slot + "/btn1") == null)
        {
            slot++;
            Assert.True(slot < 11, "no goal to claim\n" + Engine.ScreenText());
        }
        Click(panel + "item" + slot + "/btn1");
        Engine.Run(0.5f);
        AssertTip("领取成功！");
        Assert.NotNull(Engine.Find(panel + "item" + slot + "/btn2"));
        // The task row paid 0.5 and the claimed goal pays another 0.5, so the balance reads 1元.
        Assert.Equal("1元", Text("MainUI/MainPanel/Top/Diamond/TextDiamond"));
    }

    [Fact]
    public void ReservationIsBookedTodayAndClaimedTheNextDayOnceWeChatIsBound()
    {
        Enter();
        Click("MainUI/MainPanel/Middle/ButtonRedPacket");
        string panel = Popups + "UISubscribe(Clone)/";
        Assert.NotNull(Engine.Find(panel + "yyPanel"));
        Click(panel + "yyPanel/ButtonAppoint");
        AssertTip("预约成功！");
        Assert.NotNull(Engine.Find(panel + "yycgPanel"));
        Engine.Run(1.5f);
        // After booking, the menu's red packet button counts down to the claim.
        Assert.EndsWith("后提现", Text("MainUI/MainPanel/Middle/ButtonRedPacket/txt"));

        // The next day, with three ads watched, the claim first sends an unbound player to bind WeChat.
        Enter(8, () =>
        {
            PlayerPrefs.SetString("appointTime", DateTime.Now.AddDays(-1).ToString());
            ServerFixture.Post("task/checkFinishTask", "\"typeid\":37,\"num\":3");
        });
        Click("MainUI/MainPanel/Middle/ButtonRedPacket");
        Engine.Run(0.5f);
        Assert.Equal("2.观看视频3次", Text(panel + "txPanel/condition/txt2"));
        Assert.Equal("( 3 / 3 )", Text(panel + "txPanel/condition/num2"));
        Click(panel + "txPanel/up_btn");
        // up_btn opens a panel inside the reservation popup; closing it leaves the popup itself
        // open.
        Click(panel + "UIUpLvel(Clone)/ButtonClose");
        Assert.Null(Engine.Find(panel + "UIUpLvel(Clone)"));
        Click(panel + "txPanel/btn");
        AssertTip("需要绑定微信哦！");
        // An unbound claim closes the reservation popup and opens the withdraw popup, whose bind
        // button is pressed next.
        Assert.Null(Engine.Find(panel));
        Click(Popups + "UIWithdraw(Clone)/wxPanel/bind_btn");
        Engine.Run(0.5f);
        Click(Popups + "UIWithdraw(Clone)/ButtonClose");

        Click("MainUI/MainPanel/Middle/ButtonRedPacket");
        Engine.Run(0.5f);
        Click(panel + "txPanel/btn");
        Engine.Run(0.5f);
        AssertTip("提现成功，极速审批中！");
        // Once claimed, the condition rows are gone from the panel.
        Assert.Null(Engine.Find(panel + "txPanel/condition"));
        Click(panel + "txPanel/openWithdraw");
        Assert.Null(Engine.Find(panel));
        // openWithdraw swaps the reservation popup for the withdraw popup.
        Popup<withdraw>("UIWithdraw");
    }

    [Fact]
    public void WithdrawAsksForWeChatPaysTheNewcomerTierOnceAndRefusesATierAboveTheBalance()
    {
        // Five ads of red envelope 2, at 0.2 each, make a 1元 balance.
        Enter(8, () =>
        {
            for (int ad = 0; ad < 5; ad++)
            {
                ServerFixture.Post("profitTaskinfo/gain/2/-1");
            }
            ServerFixture.Post("task/checkFinishTask", "\"typeid\":37,\"num\":5");
        });
        Click("MainUI/MainPanel/Top/Diamond");
        Engine.Run(0.5f);
        string panel = Popups + "UIWithdraw(Clone)/";
        string tier = panel + "itemPanel/item";
        Assert.Equal("1元", Text(panel + "myPanel/txt"));
        Assert.NotNull(Engine.Find(tier + "4/wmz"));
        Click(tier + "1/tx");
        AssertTip("需要绑定微信哦！");

        Assert.Equal("您尚未绑定提现账户", Text(panel + "wxPanel/txt"));
        Click(panel + "wxPanel/bind_btn");
        Assert.True(Engine.RunUntil(() => Text(panel + "wxPanel/txt") == "已绑定提现账户", 5f), Engine.ScreenText());
        AssertTip("微信绑定成功！");
        Assert.Null(Engine.Find(panel + "wxPanel/bind_btn"));

        Click(tier + "1/tx");
        Engine.Run(0.5f);
        AssertTip("提现成功！");
        // The newcomer tier paid 0.3: 1 − 0.3 leaves 0.7 in the popup and on the top bar alike.
        Assert.Equal("0.7元", Text(panel + "myPanel/txt"));
        Assert.Equal("0.7元", Text("MainUI/MainPanel/Top/Diamond/TextDiamond"));
        // The tiers keep the buttons drawn on opening: the 1元 tier is now above the balance.
        Click(tier + "2/tx");
        AssertTip("余额不足！");
        // The same tier a second time is refused, as it pays only once.
        Click(tier + "1/tx");
        AssertTip("只限新人可提取哦！");

        // The popup is opened anew to read its log, whose entry is the 0.3 just paid.
        Click(panel + "ButtonClose");
        Click("MainUI/MainPanel/Top/Diamond");
        Engine.Run(0.5f);
        Click(panel + "myPanel/ButtonLog");
        Assert.Equal("0.3元", Text(panel + "logPanel/logContent/logItem(Clone)/num"));
    }

    [Fact]
    public void WithdrawPaysTheTierPickedAndTheBoundAccountsAvatarShows()
    {
        // Forty ads of red envelope 1, at 0.5 each, make a balance of 20元.
        Enter(28, () =>
        {
            for (int ad = 0; ad < 40; ad++)
            {
                ServerFixture.Post("profitTaskinfo/gain/1/-1");
            }
        });
        Click("MainUI/MainPanel/Top/Diamond");
        Engine.Run(0.5f);
        string panel = Popups + "UIWithdraw(Clone)/";
        Assert.Equal("20元", Text(panel + "myPanel/txt"));
        Image photo = Engine.Find("MainUI/MainPanel/Top/Photo/mask/ImagePhoto").GetComponent<Image>();
        // The avatar's sprite before binding is kept, and binding must put a different sprite
        // object on the image.
        Sprite blank = photo.sprite;
        Click(panel + "wxPanel/bind_btn");
        Engine.Run(0.5f);
        Assert.NotSame(blank, photo.sprite);

        // Tier 4 takes the whole 20, leaving 0元, and the server records the choice with that
        // amount.
        Click(panel + "itemPanel/item4/tx");
        Engine.Run(0.5f);
        AssertTip("提现成功，极速审批中！");
        Assert.Equal("0元", Text(panel + "myPanel/txt"));
        Assert.Contains("\"choose\":4,\"totalAmount\":20.0", ServerFixture.Post("withdraw/list"));
    }

    [Fact]
    public void TaskPanelTabsListOnlyTheirOwnTaskTypes()
    {
        Enter();
        Engine.Run(1f);
        Click("MainUI/MainPanel/Middle/ButtonDaily");
        Engine.Run(0.5f);
        // Titles come back in row order, so each tab's rows must appear in this order and no
        // others.
        Assert.Equal(new[] { "通关1关", "观看3次视频" }, Titles(Popups + "UITask(Clone)/task1/Content1"));
        Click(Popups + "UITask(Clone)/top/cj_1");
        Engine.Run(0.5f);
        Assert.Equal(new[] { "累计通关10关", "职称升到Lv.3" }, Titles(Popups + "UITask(Clone)/task2/Content2"));
    }

    [Fact]
    public void CashBarMovesOnToTheStageGoalOnceTheVideoTierIsClaimed()
    {
        Enter(8, () =>
        {
            // The video count and the claim of task 13701 are recorded before the start, so the
            // bar reads the stage goal on entry.
            ServerFixture.Post("task/checkFinishTask", "\"typeid\":37,\"num\":5");
            ServerFixture.Post("task/gain/13701");
        });
        string bar = "MainUI/MainPanel/CashProgress/TextTaskDes";
        Assert.Equal("再闯关2次又可提现啦", Text(bar));
        // The menu polls the video tasks every 20 seconds and keeps the stage tasks it read once.
        Engine.Run(45f);
        Assert.Equal("再闯关2次又可提现啦", Text(bar));
    }

    private static string[] Titles(string content)
    {
        // Reads each row's "txt" label in child order, so the array mirrors the list as shown; a
        // missing content object fails on its transform.
        Transform rows = Engine.Find(content).transform;
        string[] titles = new string[rows.childCount];
        for (int i = 0; i < rows.childCount; i++)
        {
            titles[i] = rows.GetChild(i).GetChildByName("txt").GetComponent<TMP_Text>().text;
        }
        return titles;
    }

    [Fact]
    public void HelperGirlsWorkEachAsTapped()
    {
        Enter(14, () =>
        {
            // Both helper girls are granted before the start, so the menu shows a work button for
            // each.
            ServerFixture.Post("user/add", "\"propId\":201,\"num\":1");
            ServerFixture.Post("user/add", "\"propId\":202,\"num\":1");
        });
        string girls = "MainUI/Worker/Content/";
        Click(girls + "work_202/ButtonWork");
        Assert.True(Engine.RunUntil(() => Engine.Find(girls + "work_202/getAward") != null, 3f), Engine.ScreenText());
        Click(girls + "work_201/ButtonWork");
        Assert.True(Engine.RunUntil(() => Engine.Find(girls + "work_201/getAward") != null, 3f), Engine.ScreenText());
        Assert.Equal("x2", Text(girls + "work_201/TextCola"));
        Assert.Equal("x2", Text(girls + "work_202/TextCola"));
        // 202's reward is still waiting to be collected after 201 was set to work too.
        Assert.NotNull(Engine.Find(girls + "work_202/getAward"));
    }

    [Fact]
    public void ProfileShowsThePlayer()
    {
        Enter();
        Click("MainUI/MainPanel/Top/Photo");
        string panel = Popups + "UIUserInfo(Clone)/";
        JsonData account = JsonMapper.ToObject(ServerFixture.Post("user/find"));
        Assert.Equal("id: " + account["uid"], Text(panel + "infoPanel/id"));
        Assert.Equal(account["fullName"].ToString(), Text(panel + "infoPanel/name"));
        Assert.Equal("Lv.2上等兵", Text(panel + "infoPanel/lv/txt"));
        Assert.Equal("0元", Text(panel + "gold/num"));
        Assert.Equal("1.0.0", Text(panel + "vs"));
        Click(panel + "ButtonWithdraw");
        Assert.Null(Engine.Find(panel));
        Popup<withdraw>("UIWithdraw");
    }

    [Fact]
    public void PlaneColourChoiceDressesTheMenuModelAndTheNextFightsPlane()
    {
        Enter();
        Click("MainUI/MainPanel/buttonChangeColor");
        string panel = Popups + "UIChangeColor(Clone)/";
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try
        {
            Click(panel + "ButtonDress1");
            Assert.Contains("dressID:1005", log.ToString());
            Click(panel + "ButtonClose");
            Assert.Null(Engine.Find(panel));

            // The log is cleared before the fight, so the final assertion proves the fight's plane
            // printed the dress again.
            log.GetStringBuilder().Clear();
            Click("MainUI/MainPanel/buttonStart");
            AssertFight(2, 2);
        }
        finally
        {
            Console.SetOut(console);
        }
        Assert.Contains("dressID:1005", log.ToString());
    }

    [Fact]
    public void CashIsShownToTheCent()
    {
        // The server's red envelopes 1-6 pay 0.5 + 0.2 + 0.4 + 0.3 + 0.5 + 0.2.
        Enter(8, () =>
        {
            for (int id = 1; id <= 6; id++)
            {
                ServerFixture.Post("profitTaskinfo/gain/" + id + "/-1");
            }
        });
        // Summing these amounts as doubles need not give exactly 2.1, so the label must round to
        // the cent.
        Assert.Equal("2.1元", Text("MainUI/MainPanel/Top/Diamond/TextDiamond"));
    }

    [Fact]
    public void HelperGirlWorksIsCollectedAndHerEnergyIsRefilledByAnAd()
    {
        Enter(7, () => ServerFixture.Post("user/add", "\"propId\":201,\"num\":1"));
        string girl = "MainUI/Worker/Content/work_201/";
        string extra = "MainUI/Worker/worker_extra/";
        Assert.Equal(DataManager.Instance.GetRoleInfo(201).roleName, Text(girl + "TextName"));
        // After each work the count shows 2, then 1, then 0; each collection pays 0.5 and offers
        // an extra 0.5.
        for (int power = 2; power >= 0; power--)
        {
            Click(girl + "ButtonWork");
            Assert.True(Engine.RunUntil(() => Engine.Find(girl + "getAward") != null, 3f), Engine.ScreenText());
            Assert.Equal("x" + power, Text(girl + "TextCola"));
            Click(girl + "getAward");
            Engine.Run(0.5f);
            AssertTip("恭喜获得0.5元");
            Assert.Equal("0.5元", Text(extra + "gold"));
            // The first time the extra reward is taken after its ad, then it is declined.
            Click(extra + (power == 2 ? "ButtonGet" : "ButtonClose"));
            Engine.Run(0.5f);
            Assert.Null(Engine.Find(extra));
        }
        Engine.Run(2f);
        Assert.Equal("2元", Text("MainUI/MainPanel/Top/Diamond/TextDiamond"));

        // With no energy left, the girl offers getPower; its ad adds one point, and the work
        // button comes back.
        Click(girl + "getPower");
        Engine.Run(0.5f);
        AssertTip("体力 + 1");
        Assert.Equal("x1", Text(girl + "TextCola"));
        Assert.NotNull(Engine.Find(girl + "ButtonWork"));
    }

    [Fact]
    public void NewDayPromptResetsTheStagesAndTheirMissionsToTheFirst()
    {
        Enter(8, () =>
        {
            // A last fight dated the day before makes the start button offer the reset popup; the
            // stored mission flags must be cleared by the reset.
            PlayerPrefs.SetInt("lastFightTime", StaticFunction.Instance.ConvertDateTimeToInt(DateTime.Now.AddDays(-1)));
            PlayerPrefs.SetString("stageMissionCompleteData", "[{\"missionCompleteFlagList\":[true,false,false,true]}]");
        });
        Click("MainUI/MainPanel/buttonStart");
        Click(Popups + "UIResetStage(Clone)/ButtonReset");
        Engine.Run(0.5f);
        Assert.Null(Engine.Find(Popups + "UIResetStage(Clone)"));
        // The reset brings the unlocked stage back to the first, so the start button then flies
        // stage 1 of big stage 1.
        Assert.Equal(1, DataManager.Instance.currentUnLockStageIndex);

        Click("MainUI/MainPanel/buttonSelect");
        Assert.Equal("关卡 : 01", Text("MainUI/StagePanel/textMissionName"));
        for (int mission = 1; mission <= 4; mission++)
        {
            Assert.Equal("MissionNotComplete", Engine.Find("MainUI/StagePanel/Mission" + mission).GetComponent<Image>().sprite.name);
        }
        Click("MainUI/StagePanel/buttonBack");

        Click("MainUI/MainPanel/buttonStart");
        AssertFight(1, 1);
    }

    [Fact]
    public void AllStagesClearedPromptCancelledStartsTheSelectedStage()
    {
        // With all 105 stages cleared and seven per big stage, the last stage is big 15, little 7,
        // and cancelling the prompt flies it.
        Enter(105);
        Click("MainUI/MainPanel/buttonStart");
        Click(Popups + "UIResetStage(Clone)/ButtonCancel");
        AssertFight(15, 7);
    }
}
