// The game's own classes PlayerInfo and SceneLoadManager and a rule the
// fight rests on, through the game's code.
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using Xunit;

public class GameClassTests : GameTest
{
    [Fact]
    public void ConfigEntriesReadAsTheirCallersIndexThem()
    {
        // game_config answers its data as JSON text whose map entries are JSON text again.
        JsonData cfg = new JsonData();
        cfg["interval"] = 5;
        cfg["level_name"] = "{\"1\":\"[列兵]\",\"2\":\"[上等兵]\"}";
        cfg["withdrawTask"] = "{\"2\":\"[3701-3702]\",\"3\":\"[3101-3102]\"}";
        cfg["user_withdraw_value"] = "{\"1\":0.3,\"2\":\"1\"}";
        JsonData reply = new JsonData();
        reply["code"] = 200;
        reply["data"] = cfg.ToJson();
        // As HttpManager.RequestGameConfigSuccess keeps it.
        PlayerInfo.Instance.gameCfg = JsonMapper.ToObject(JsonMapper.ToObject(reply.ToJson())["data"].ToString());

        Dictionary<string, string> levelName = PlayerInfo.Instance.getCfgData(PlayerInfo.Instance.gameCfg["level_name"].ToString());
        Dictionary<string, string> withdrawTask = PlayerInfo.Instance.getCfgData(PlayerInfo.Instance.gameCfg["withdrawTask"].ToString());
        Dictionary<string, string> withdrawValue = PlayerInfo.Instance.getCfgData(PlayerInfo.Instance.gameCfg["user_withdraw_value"].ToString());

        Assert.Equal("[上等兵]", levelName["2"]);
        Assert.Equal("[3101-3102]", withdrawTask["3"]);
        // Numbers and number strings both come back as text that float.Parse reads.
        Assert.Equal(0.3f, float.Parse(withdrawValue["1"]));
        Assert.Equal(1f, float.Parse(withdrawValue["2"]));
    }

    [Fact]
    public void EnergyComesBackOnePointPerIntervalUpToTheCap()
    {
        PlayerInfo player = PlayerInfo.Instance;
        int now = StaticFunction.Instance.ConvertDateTimeToInt(DateTime.Now);
        player.addVitalityInterval = 5;

        // Two full intervals and 100 s of the third: two points, and the 100 s still count.
        player.vitality = 10;
        player.lastAddVitlityTime = now - 2 * 300 - 100;
        player.CalculateVitality();
        Assert.Equal(12, player.vitality);
        Assert.Equal(now - 100, player.lastAddVitlityTime);

        // More intervals than the cap allows: full, and the countdown starts again.
        player.vitality = player.maxVitality - 1;
        player.lastAddVitlityTime = now - 3 * 300;
        player.CalculateVitality();
        Assert.Equal(player.maxVitality, player.vitality);
        Assert.InRange(player.lastAddVitlityTime, now, now + 1);
    }

    [Fact]
    public void SceneChangeLeavesNoDestroyedObjectInThePools()
    {
        GameFixture.StartFresh();
        // A tip comes from the pool and goes back to it once it has faded.
        AlertManager.Instance.ShowTips("first tip");
        Engine.Run(3f);

        SceneLoadManager.Instance.LoadScene("StartScene");
        Engine.Step();
        AlertManager.Instance.ShowTips("second tip");
        Engine.Step();

        Assert.Contains("second tip", Engine.ScreenText());
    }

    [Fact]
    public void StageStepsAreOrderedByStepWithTheirEventsInListOrder()
    {
        StageProcessInfo process = new StageProcessInfo();
        int[] steps = { 3, 1, 3 };
        foreach (int step in steps)
        {
            StageProcessEventInfo info = new StageProcessEventInfo();
            info.eventStep = step;
            info.enemyID = process.stageProcessEventInfoList.Count + 1;
            process.stageProcessEventInfoList.Add(info);
        }

        process.CreateStepInfoList();

        Assert.Equal(new[] { 1, 3 }, process.stageStepInfoList.ConvertAll(s => s.stepID));
        Assert.Equal(new[] { 1, 3 }, process.stageStepInfoList[1].eventList.ConvertAll(e => e.enemyID));
    }
}
