using System;
using System.IO;
using UnityEngine;
using Xunit;

public class FightTests
{
    static void P(string s) => File.AppendAllText("/tmp/fightgen/flow.txt", s + "\n");
    [Fact]
    public void Scratch()
    {
        var log = new StringWriter();
        var old = Console.Out;
        Console.SetOut(log);
        try
        {
            GameFixture.StartFresh();
            Engine.Step();
            LoadingPanelController.Instance.StartLogin();
            Engine.RunUntil(() => Engine.Find("MapUI/DialogPanel") != null, 30f);
            Engine.Run(1f);
            P("dialog: " + Engine.ScreenText().Substring(Engine.ScreenText().IndexOf("DialogPanel")).Split("\n  F")[0]);
            Engine.Click("MapUI/DialogPanel/buttonContinue");
            var sw = System.Diagnostics.Stopwatch.StartNew();
            string last = "";
            for (int i = 0; i < 3000; i++)
            {
                Engine.Step();
                string s = "";
                foreach (var n in new[] { "ReadyPanel", "WarningPanel", "SuccessPanel", "DialogPanel", "RedEnvelopePanel", "StageCompletePanel", "GameOverPanel", "GirlPanel", "FightInfoPanel/bossLifeContainer" })
                    if (Engine.Find("MapUI/" + n) != null) s += n + " ";
                if (Engine.Find("MainUI") != null) s += "MAIN";
                if (s != last) { P(Time.time + " ms=" + sw.ElapsedMilliseconds + " " + s + " kills=" + FightPlayerInfoManager.Instance.killEnemyCount + " dia=" + FightPlayerInfoManager.Instance.diamondCount + " life=" + FightPlayerInfoManager.Instance.life + " hits=" + FightPlayerInfoManager.Instance.beDemageTimes + " gun=" + FightPlayerInfoManager.Instance.gunType + " lvl=" + FightPlayerInfoManager.Instance.gunLevel + " pb=" + Engine.Find("MapManager/PlayerBulletContainer").transform.childCount); last = s; }
                if (s.Contains("RedEnvelopePanel") && Engine.Find("MapUI/RedEnvelopePanel/buttonGiveUp") != null) Engine.Click("MapUI/RedEnvelopePanel/buttonGiveUp");
                if (s.Contains("DialogPanel") && Time.time > 20) Engine.Click("MapUI/DialogPanel/buttonContinue");
                if (s.Contains("StageCompletePanel")) { P(Engine.ScreenText().Substring(Engine.ScreenText().IndexOf("StageCompletePanel"))); Engine.Click("MapUI/StageCompletePanel/buttonContinue"); }
                if (s.Contains("MAIN")) break;
            }
            File.WriteAllText("/tmp/fightgen/screen2.txt", Engine.ScreenText());
        }
        finally
        {
            Console.SetOut(old);
            File.WriteAllText("/tmp/fightgen/log.txt", log.ToString());
        }
    }
}
