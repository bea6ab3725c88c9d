using System;
using System.IO;
using UnityEngine;
using Xunit;

public class FightTests
{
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
            File.WriteAllText("/tmp/fightgen/screen1.txt", Engine.ScreenText());
            Engine.Click("MapUI/DialogPanel/buttonContinue");
            var sw = System.Diagnostics.Stopwatch.StartNew();
            for (int i = 0; i < 40; i++)
            {
                Engine.Run(1f);
                File.AppendAllText("/tmp/fightgen/progress.txt", i + " ms=" + sw.ElapsedMilliseconds + " objs=" + Engine.ScreenText().Split('\n').Length + " enemies=" + Engine.Find("MapManager/EnemyContainer")?.transform.childCount
                    + " kills=" + FightPlayerInfoManager.Instance.killEnemyCount + " dia=" + FightPlayerInfoManager.Instance.diamondCount
                    + " life=" + FightPlayerInfoManager.Instance.life + " hits=" + FightPlayerInfoManager.Instance.beDemageTimes + "\n");
                if (Engine.Find("MapUI/RedEnvelopePanel") != null) Engine.Click("MapUI/RedEnvelopePanel/buttonGetReward");
                if (Engine.Find("MapUI/StageCompletePanel") != null || Engine.Find("MapUI/DialogPanel") != null && i > 20) break;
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
