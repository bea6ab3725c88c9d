using System;
using System.IO;
using UnityEngine;
using Xunit;

public class FightTests
{
    static void P(string s) => File.AppendAllText("/tmp/fightgen/" + Environment.ProcessId + "-stages.txt", s + "\n");
    [Theory]
    [InlineData(2)][InlineData(3)][InlineData(4)][InlineData(5)][InlineData(6)][InlineData(7)][InlineData(8)][InlineData(9)][InlineData(10)]
    public void Scratch(int stage)
    {
        var log = new StringWriter();
        var old = Console.Out;
        Console.SetOut(log);
        var sw = System.Diagnostics.Stopwatch.StartNew();
        string outcome = "timeout";
        try
        {
            GameFixture.StartFresh();
            Engine.Step();
            LoadingPanelController.Instance.StartLogin();
            Engine.RunUntil(() => Engine.Find("MapUI/DialogPanel") != null, 30f);
            FightPlayerInfoManager.Instance.bigStageIndex = (stage - 1) / 7 + 1;
            FightPlayerInfoManager.Instance.littleStageIndex = (stage - 1) % 7 + 1;
            SceneLoadManager.Instance.LoadScene("FightScene");
            Engine.Run(1f);
            Engine.Click("MapUI/DialogPanel/buttonContinue");
            float start = Time.time;
            for (int i = 0; i < 7500; i++)
            {
                Engine.Step();
                PlayerPlaneController.Instance.SetInvincible(true);
                if (Engine.Find("MapUI/RedEnvelopePanel/buttonGiveUp") != null) Engine.Click("MapUI/RedEnvelopePanel/buttonGiveUp");
                if (Engine.Find("MapUI/DialogPanel") != null) Engine.Click("MapUI/DialogPanel/buttonContinue");
                if (Engine.Find("MapUI/StageCompletePanel") != null) { outcome = "complete"; break; }
            }
            var ec = Engine.Find("MapManager/EnemyContainer").transform;
            for (int k = 0; k < ec.childCount; k++) { var e = ec.GetChild(k); var c = e.GetComponent<EnemyController>(); outcome += "\n   " + e.name + " active=" + e.gameObject.activeSelf + " pos=" + e.position + " life=" + c?.life + " state=" + c?.state; }
            var sm = StageManager.Instance;
            outcome += "\n   run=" + sm.isRun + " allIn=" + sm.isAllEnemyEnter + " boss=" + sm.isBossFighting + " pause=" + sm.isPause + " dead=" + PlayerPlaneController.Instance.isDead + " pstate=" + PlayerPlaneController.Instance.playerState;
            outcome += "\n   " + Engine.ScreenText().Replace("\n", " | ").Substring(0, 600);
            outcome += " t=" + (Time.time - start) + " kills=" + FightPlayerInfoManager.Instance.killEnemyCount + " gun=" + FightPlayerInfoManager.Instance.gunType;
        }
        catch (Exception e) { outcome = "test exception " + e; }
        finally
        {
            Console.SetOut(old);
            string l = log.ToString();
            File.WriteAllText("/tmp/fightgen/" + Environment.ProcessId + "-log" + stage + ".txt", l);
            int n = 0;
            foreach (var line in l.Split('\n')) if (line.Contains("Exception") && !line.Contains("Key: 101")) n++;
            P("stage " + stage + " " + outcome + " ms=" + sw.ElapsedMilliseconds + " exceptions=" + n);
        }
    }
}
