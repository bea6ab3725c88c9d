// The older battle template's jobs, played in its host scene "GameMain": fly and fire, enemies and the
// boss shot down for coins, the coin target's level-up, raiders, game over, and SystemSaveMain's switches.
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class OldBattleTests : GameTest
{
    // The battle scene from its start, with the sound, music and language switches given.
    static GameMainData StartBattle(bool sound = true, int language = 0)
    {
        Engine.Reset();
        Engine.DataDir = Path.Combine(Path.GetTempPath(), "old-battle-" + Guid.NewGuid().ToString("N"));
        // A fresh process has these; other fixtures clear the game's statics.
        SU_Level.Setting = new DefficultySetting();
        SystemSaveMain.mySave.Sound_Key = sound;
        SystemSaveMain.mySave.Music_Key = sound;
        SystemSaveMain.mySave.LanguageID = language;
        SystemSaveMain.mySave.Pot_Offset = 0;
        OldBattleScene.Register();
        Engine.LoadScene(OldBattleScene.Name);
        Engine.Run(0.1f);
        // A plane that no stray shot brings down before a test is done.
        GameMainData.Instance.AllPlan.PlanBlood = GameMainData.Instance.AllPlan.PlanBloodMax = 100;
        return GameMainData.Instance;
    }

    static bool OnScreen(string text) => Engine.ScreenText().Contains(text);

    // The first live enemy of the three kinds the waves send.
    static Enemy AnyEnemy() =>
        (Engine.Find("Enemy1(Clone)/Plane") ?? Engine.Find("Enemy2(Clone)/Plane") ?? Engine.Find("Enemy3(Clone)/Plane"))?.GetComponent<Enemy>();

    [Fact]
    public void PlaneFliesWhereTheFingerDragsAndFires()
    {
        GameMainData data = StartBattle();
        Transform plane = Engine.Find("Player").transform;

        Engine.Drag(200, -100);
        Engine.Run(4);

        Assert.InRange(plane.position.x, 1.9f, 2.01f);
        Assert.InRange(plane.position.z, -4.01f, -3.9f);
        Assert.NotEmpty(data.BulletGroup);
        Assert.True(Engine.RunUntil(() => OnScreen("Missile(Clone)"), 2));
    }

    // Steers the plane under the boss's first unbroken part, as a player would; true once it is shot down.
    static bool ChaseBoss(GameMainData data)
    {
        GameObject boss = Engine.Find("Boss_1(Clone)");
        foreach (Enemy_BossSysetm_Element part in boss ? boss.GetComponentsInChildren<Enemy_BossSysetm_Element>() : new Enemy_BossSysetm_Element[0])
        {
            if (!part.Over_Key)
            {
                data.PlanGoPos = new Vector3(part.transform.position.x, 0, -4);
                data.PlayerPlanMove_Key = true;
                break;
            }
        }
        return OnScreen("Boss_1_die(Clone)");
    }

    [Fact]
    public void EnemiesAndTheBossTakeHitsDieAndDropCoinsThePlaneCollects()
    {
        GameMainData data = StartBattle();
        Assert.True(Engine.RunUntil(() => OnScreen("Boss_1(Clone)"), 1));

        Assert.True(Engine.RunUntil(() => ChaseBoss(data), 30));
        Assert.False(OnScreen("Boss_1(Clone)"));
        Assert.True(Engine.RunUntil(() => OnScreen("Boo_Die(Clone)") && OnScreen("\"-1\""), 10));
        Assert.True(Engine.RunUntil(() => data.Now_Money >= 100 && data.GoldCoinGroup.Count == 0, 30));
    }

    [Fact]
    public void MeetingTheCoinTargetRaisesTheEnemyLevel()
    {
        GameMainData data = StartBattle();
        float blood = SU_Level.Setting.Blood;
        Assert.Equal(5, data.EnemyLevel);

        data.Now_Money = (int)SU_Level.Setting.TargetCoin;
        Assert.True(Engine.RunUntil(() => data.EnemyLevel == 6, 30));

        Assert.Equal(blood * 1.3f, SU_Level.Setting.Blood, 3);
        // The wave after the target comes once the last wave's enemies are gone.
        Assert.True(Engine.RunUntil(() => AnyEnemy()?.myBloodMax > 0, 5));
        Assert.Equal(SU_Level.Setting.Blood, AnyEnemy().myBloodMax);
    }

    [Fact]
    public void RaiderTakesCoinsAndPaysThemBackWithLevelUpWhenShot()
    {
        GameMainData data = StartBattle();
        CyreVik_Tools.Create_GoldStars(11, new Vector3(0, 0, 4), 1);
        Engine.Run(0.1f);
        Enemy_Marauder raider = Engine.Find("Marauder0(Clone)").GetComponent<Enemy_Marauder>();

        CyreVik_Tools.InitMoney(10, raider.transform.position);
        Engine.Run(0.1f);
        Assert.Equal(10, raider.myMemony);

        float taken = 0;
        Assert.True(Engine.RunUntil(() => { if (data.Now_Kill == 0) taken = raider.myMemony; return data.Now_Kill == 1; }, 30));
        Assert.True(OnScreen("LevelUp(Clone)"));
        // Shot down, it drops what it took times 1 + 0.3 * GetGoldCoin_AddBlood (2).
        Assert.Equal(taken * 1.6f, raider.myMemony, 3);
    }

    [Fact]
    public void LosingThePlaneEndsTheGameAndHeadsForMenuMain()
    {
        GameMainData data = StartBattle();
        Transform plane = Engine.Find("Player").transform;
        data.AllPlan.PlanBlood = 0;
        UnityEngine.Object.Instantiate(Resources.Load("Enemy/Enemy0"), plane.position + Vector3.forward, Quaternion.Euler(0, 180, 0));

        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try
        {
            Assert.True(Engine.RunUntil(() => data.GameOver_Key, 2));
            Assert.Null(Engine.Find("Player"));
            Assert.True(OnScreen("Plane_6_die(Clone)"));
            Assert.True(OnScreen("RenJump(Clone)"));
            Engine.Run(10.1f);
        }
        finally
        {
            Console.SetOut(console);
        }
        Assert.Contains("'MenuMain'", log.ToString());
        Assert.Equal(0, SystemSaveMain.mySave.myAddMoney);
        Assert.True(DateTime.UtcNow - SystemSaveMain.mySave.myTime < TimeSpan.FromMinutes(1));
    }

    [Fact]
    public void SoundMusicAndTextsFollowTheSavedSwitches()
    {
        StartBattle(sound: true, language: 0);
        Assert.True(Engine.RunUntil(() => Muise_Sound.FX_Sound.list_Sound.Count > 0, 1));
        Assert.True(Engine.Find("Sound").GetComponent<AudioSource>().isPlaying);
        Assert.True(OnScreen("LevelLabel \"<Level> \""));

        StartBattle(sound: false, language: 1);
        Assert.False(Engine.RunUntil(() => Muise_Sound.FX_Sound.list_Sound.Count > 0, 1));
        Assert.False(Engine.Find("Sound").GetComponent<AudioSource>().isPlaying);
        Assert.True(OnScreen("LevelLabel \"<等级> \""));
    }
}
