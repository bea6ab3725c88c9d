// The fight played in the host's FightScene, entered as the game enters it (a new player's login, or
// GO on the main menu), on the server and ad stand-ins: a stage fought from the briefing to the
// results, pause and give up, game over and the revive ad, the in-fight red envelope, the rescued
// girl; and the rules the fight rests on (hits, flash, shield and death; mission flags; drag).
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using Xunit;
using static GameFixture;

public class FightTests : GameTest
{
    private static bool Shown(string path) => Engine.Find(path) != null;

    /// <summary>
    /// Plays on until the condition holds; red envelope offers that a drop brings up meanwhile are
    /// given up (once their button shows).
    /// </summary>
    private static bool Fight(System.Func<bool> until, float seconds)
    {
        return Engine.RunUntil(() =>
        {
            if (Shown("MapUI/RedEnvelopePanel/buttonGiveUp"))
            {
                Engine.Click("MapUI/RedEnvelopePanel/buttonGiveUp");
            }
            return until();
        }, seconds);
    }

    /// <summary>Ends the briefing and waits until the plane has flown in and fights.</summary>
    private static void StartFight()
    {
        Click("MapUI/DialogPanel/buttonContinue");
        Assert.True(Engine.RunUntil(() => PlayerPlaneController.Instance.playerState == PlayerState.Fight, 5f));
        // Whichever of the five guns the plane picks, it is mounted.
        Assert.NotNull(PlayerPlaneController.Instance.playerFireGunController);
    }

    private static Transform Container(string name) => Engine.Find("MapManager/" + name).transform;

    [Fact]
    public void NewPlayerFightsTheFirstStageFromTheBriefingToTheResults()
    {
        EnterFight();
        TMP_Text line = Engine.Find("MapUI/DialogPanel/textDialogContent").GetComponent<TMP_Text>();
        Assert.StartsWith("第1战区", line.text);
        Engine.Run(0.5f);
        Assert.InRange(line.maxVisibleCharacters, 1, line.text.Length - 1);
        Assert.True(Engine.Find("MapUI/DialogPanel").GetComponent<AudioSource>().isPlaying);
        Click("MapUI/DialogPanel/mask");
        Assert.True(line.maxVisibleCharacters >= line.text.Length);
        Click("MapUI/DialogPanel/mask");
        Assert.StartsWith("击落沿途敌机", line.text);
        Assert.Equal(0, line.maxVisibleCharacters);
        Click("MapUI/DialogPanel/buttonContinue");
        Assert.False(Shown("MapUI/DialogPanel"));

        RunUntilShown("MapUI/ReadyPanel", 3f);
        Assert.Equal("Stage 01", Text("MapUI/ReadyPanel/textStage"));
        Assert.True(Fight(() => Shown("MapUI/WarningPanel"), 30f), Engine.ScreenText());
        int kills = FightPlayerInfoManager.Instance.killEnemyCount;
        int diamonds = FightPlayerInfoManager.Instance.diamondCount;
        Assert.True(kills > 0 && diamonds > 0, "nothing shot down");
        Assert.Equal(diamonds * 100 + "", Text("MapUI/FightInfoPanel/textDiamond"));

        Assert.True(Fight(() => Shown("MapUI/FightInfoPanel/bossLifeContainer"), 10f));
        Assert.Equal("波音747", Text("MapUI/FightInfoPanel/bossLifeContainer/textBossName"));
        float fullBar = Engine.Find("MapUI/FightInfoPanel/bossLifeContainer/imageBossLife").GetComponent<RectTransform>().sizeDelta.x;
        Click("MapUI/FightInfoPanel/buttonSheild");
        Assert.NotNull(Engine.Find("Player/SheildContainer/BlueShield(Clone)"));
        Engine.Run(2f);
        Assert.True(Engine.Find("MapUI/FightInfoPanel/bossLifeContainer/imageBossLife").GetComponent<RectTransform>().sizeDelta.x < fullBar);

        // The boss drops diamonds and a red envelope (whose offer is given up), then the stage is won.
        Assert.True(Fight(() => Shown("MapUI/SuccessPanel"), 40f), Engine.ScreenText());
        Assert.False(Shown("MapUI/FightInfoPanel/bossLifeContainer"));
        Assert.DoesNotContain("波音747", Engine.ScreenText());

        // The plane flies off, the after-fight dialog plays, then the results.
        RunUntilShown("MapUI/DialogPanel", 10f);
        Assert.Equal(PlayerState.Exit, PlayerPlaneController.Instance.playerState);
        Click("MapUI/DialogPanel/buttonContinue");
        RunUntilShown("MapUI/StageCompletePanel", 0f);
        FightPlayerInfoManager fight = FightPlayerInfoManager.Instance;
        Assert.True(fight.diamondCount > diamonds + 20, "the boss's diamonds were not picked up");
        Assert.Equal(fight.beDemageTimes + "次", Text("MapUI/StageCompletePanel/textMission1"));
        Assert.Equal(fight.killEnemyCount + "/15", Text("MapUI/StageCompletePanel/textMission2"));
        Assert.Equal(fight.getRedEnvelopeCount + "个", Text("MapUI/StageCompletePanel/textMission3"));
        Assert.Equal("未领取", Text("MapUI/StageCompletePanel/textMission4"));
        Assert.Equal("0.5元", Text("MapUI/StageCompletePanel/textGold"));

        // Claiming the reward records the clear on the server, plays the ad, then the main menu.
        Click("MapUI/StageCompletePanel/buttonContinue");
        Assert.True(Engine.RunUntil(() => Shown("MainUI"), 15f), Engine.ScreenText());
        Assert.Contains("\"battleId\":1", ServerFixture.Post("single/battleList"));
        Assert.Equal(2, DataManager.Instance.currentUnLockStageIndex);
        Assert.True(DataManager.Instance.GetStageMissionCompleteState(1, 1, 3));
        Assert.Equal(0.5f, PlayerInfo.Instance.gold, 3);
    }

    [Fact]
    public void FightMusicPlaysUntilTheBossComesThenTheBossMusic()
    {
        EnterFight();
        StartFight();
        AudioSource fightMusic = Container("AudioFight").GetComponent<AudioSource>();
        AudioSource bossMusic = Container("AudioBoss").GetComponent<AudioSource>();
        Assert.True(Fight(() => Shown("MapUI/WarningPanel"), 30f), Engine.ScreenText());
        Assert.True(fightMusic.isPlaying);
        Assert.False(bossMusic.isPlaying);
        Assert.True(Fight(() => Shown("MapUI/FightInfoPanel/bossLifeContainer"), 10f));
        Assert.True(bossMusic.isPlaying);
        Assert.False(fightMusic.isPlaying);
    }

    [Fact]
    public void AStageClearedWithMostEnemiesShotMeetsTheKillsMission()
    {
        EnterFight();
        StartFight();
        // Three of every four enemies that fly in are shot down at once; the guns see to the rest and the boss.
        int arrived = 0;
        HashSet<EnemyController> before = new HashSet<EnemyController>();
        Assert.True(Fight(() =>
        {
            HashSet<EnemyController> now = new HashSet<EnemyController>(Container("EnemyContainer").GetComponentsInChildren<EnemyController>());
            foreach (EnemyController enemy in now)
            {
                if (!before.Contains(enemy) && !StageManager.Instance.isBossFighting && ++arrived % 4 != 0)
                {
                    enemy.OnDemage(enemy.life);
                }
            }
            before = now;
            return Shown("MapUI/SuccessPanel");
        }, 90f), Engine.ScreenText());
        RunUntilShown("MapUI/DialogPanel", 10f);
        Click("MapUI/DialogPanel/buttonContinue");
        RunUntilShown("MapUI/StageCompletePanel", 0f);
        Assert.Equal(new Color(1f, 0.8f, 0f), Engine.Find("MapUI/StageCompletePanel/textMission2").GetComponent<TMP_Text>().color);
    }

    [Fact]
    public void PauseStopsEveryMoverUntilContinueAndTheFirstStageCannotBeGivenUp()
    {
        EnterFight();
        StartFight();
        Assert.True(Engine.RunUntil(() => Container("EnemyContainer").childCount > 0 && Container("EnemyBulletContainer").childCount > 0, 20f));
        Engine.Run(0.3f);

        Click("MapUI/FightInfoPanel/buttonPause");
        Assert.True(Shown("MapUI/PausePanel"));
        // Diamonds just dropped finish their short burst (a tween the game does not pause).
        Engine.Run(1.1f);
        List<Transform> movers = new List<Transform> { Engine.Find("Player").transform, Engine.Find("MapScene").transform };
        foreach (string container in new[] { "EnemyContainer", "EnemyBulletContainer", "PlayerBulletContainer", "ItemContainer" })
        {
            foreach (Transform t in Container(container))
            {
                movers.Add(t);
            }
        }
        List<Vector3> before = movers.ConvertAll(t => t.position);
        Engine.Run(2f);
        Assert.Equal(before, movers.ConvertAll(t => t.position));

        Click("MapUI/PausePanel/buttonGiveUp");
        Assert.Equal("本关不可以放弃！", Text("MapUI/AlertManager/TipsPanel(Clone)/textTips"));
        Assert.True(Shown("MapUI/PausePanel"));

        Click("MapUI/PausePanel/buttonContinue");
        Assert.False(Shown("MapUI/PausePanel"));
        Engine.Run(0.2f);
        Assert.NotEqual(before, movers.ConvertAll(t => t.position));
    }

    [Fact]
    public void ReturningPlayerGivesUpAStageFromPauseBackToTheMainMenu()
    {
        GameFixture.EnterMainMenu(3);
        Click("MainUI/MainPanel/buttonStart");
        RunUntilShown("MapUI/FightInfoPanel", 10f);
        Assert.Equal(4, (StageManager.Instance.currentBigStageIndex - 1) * 7 + StageManager.Instance.currentLittleStageIndex);
        Engine.Run(2f);
        Click("MapUI/FightInfoPanel/buttonPause");
        Click("MapUI/PausePanel/buttonGiveUp");
        Assert.True(Engine.RunUntil(() => Shown("MainUI/MainPanel"), 5f), Engine.ScreenText());
        Assert.Contains("\"battleId\":3", ServerFixture.Post("single/battleList"));
        // The menu left for the fight no longer polls: only the one shown now does.
        Engine.Run(20f);
    }

    [Fact]
    public void PlaneShotDownShowsGameOverAndTheAdRevivesItForARestart()
    {
        EnterFight();
        StartFight();
        PlayerPlaneController plane = PlayerPlaneController.Instance;
        // A hit that takes the last life, with enemy planes about and the plane not flashing from an earlier hit.
        Assert.True(Fight(() => System.Array.Exists(Container("EnemyContainer").GetComponentsInChildren<EnemyController>(),
            enemy => !(enemy is TankColliderController)) && !plane.isFlash, 20f));
        plane.OnDemage(FightPlayerInfoManager.Instance.life);
        Assert.True(Shown("MapUI/GameOverPanel"));
        Assert.False(Shown("Player"));
        Assert.Equal("0/100", Text("MapUI/FightInfoPanel/textLife"));
        Assert.False(StageManager.Instance.isRun);
        Engine.Run(1f);
        Assert.Equal(0, Container("EnemyContainer").childCount);

        Click("MapUI/GameOverPanel/buttonContinue");
        Assert.True(Engine.RunUntil(() => !Shown("MapUI/GameOverPanel"), 2f));
        Assert.True(Shown("Player"));
        Assert.Equal("100/100", Text("MapUI/FightInfoPanel/textLife"));
        Assert.Equal(new Vector3(0, 2, -5), plane.transform.position);
        // The stage starts over: the plane flies in and the Ready popup shows again.
        RunUntilShown("MapUI/ReadyPanel", 2f);
        Assert.True(Engine.RunUntil(() => plane.playerState == PlayerState.Fight, 2f));
        // Once its waves and boss are shot down, the revived stage is won.
        Assert.True(Fight(() => Shown("MapUI/SuccessPanel"), 120f), Engine.ScreenText());
    }

    [Fact]
    public void RedEnvelopeCaughtInTheFightPausesItAndTheAdPaysItOut()
    {
        EnterFight();
        StartFight();
        // A red envelope as a boss drops it, falling onto the plane.
        GameObject envelope = PoolManager.Instance.GetObject("Prefabs/DropItem/RedEnvelopeItem3");
        envelope.transform.SetParent(Container("ItemContainer"));
        envelope.transform.position = PlayerPlaneController.Instance.transform.position + new Vector3(0, 0, 1);
        string videos = "MapUI/FightInfoPanel/CashProgress/TextTaskDes";
        Assert.Equal("再观看5次视频又可提现啦", Text(videos));
        RunUntilShown("MapUI/RedEnvelopePanel", 1f);
        Assert.True(StageManager.Instance.isPause);
        Assert.Equal("0.5元", Text("MapUI/RedEnvelopePanel/textGold"));
        Assert.False(Shown("MapUI/RedEnvelopePanel/buttonGiveUp"));

        Click("MapUI/RedEnvelopePanel/buttonGetReward");
        Assert.True(Engine.RunUntil(() => !Shown("MapUI/RedEnvelopePanel"), 5f));
        Assert.Equal("获得0.5元的红包！", Text("MapUI/AlertManager/TipsPanel(Clone)/textTips"));
        Assert.False(StageManager.Instance.isPause);
        Assert.True(PlayerPlaneController.Instance.isFlash);
        Assert.Equal("再观看4次视频就可提现啦", Text(videos));
        Engine.Run(2.5f);
        Assert.Equal("0.5元", Text("MapUI/FightInfoPanel/textRedEnvelope"));
    }

    [Fact]
    public void ClearingAStageWithAGirlShowsTheRescuedGirlThenTheMainMenu()
    {
        GameFixture.EnterMainMenu(6);
        Click("MainUI/MainPanel/buttonStart");
        RunUntilShown("MapUI/FightInfoPanel", 10f);
        Engine.Run(1f);
        // The results as the fight's end shows them (the after-fight dialog hands over to them).
        MapUIManager.Instance.ShowPopupPanel(MapPopUpType.StageComplete);
        Engine.Step();
        Click("MapUI/StageCompletePanel/buttonContinue");
        RunUntilShown("MapUI/GirlPanel", 15f);
        Assert.Equal(DataManager.Instance.GetRoleInfo(201).roleName, Text("MapUI/GirlPanel/textName"));
        Assert.Contains("201", ServerFixture.Post("user/prop"));
        Click("MapUI/GirlPanel/buttonContinue");
        Assert.True(Engine.RunUntil(() => Shown("MainUI/MainPanel"), 5f), Engine.ScreenText());
    }

    [Fact]
    public void HitsFlashTheShieldBlocksAndTheLastHitEndsTheFight()
    {
        EnterFight();
        StartFight();
        PlayerPlaneController plane = PlayerPlaneController.Instance;
        FightPlayerInfoManager fight = FightPlayerInfoManager.Instance;
        Assert.True(Fight(() => !plane.isFlash, 3f));
        int life = fight.life, hits = fight.beDemageTimes;
        plane.OnDemage(30);
        Assert.Equal(life - 30, fight.life);
        Assert.Equal(hits + 1, fight.beDemageTimes);
        Assert.Equal(fight.life + "/100", Text("MapUI/FightInfoPanel/textLife"));
        // Flashing after a hit: nothing hurts for two seconds.
        Engine.Run(1.9f);
        plane.OnDemage(30);
        Assert.Equal(life - 30, fight.life);
        Assert.True(Fight(() => !plane.isFlash, 0.3f));

        Click("MapUI/FightInfoPanel/buttonSheild");
        life = fight.life;
        plane.OnDemage(30);
        Assert.Equal(life, fight.life);
        Engine.Run(0.5f);
        Assert.Equal("29", Text("MapUI/FightInfoPanel/textSheildTime"));
        Assert.True(Fight(() => !Shown("Player/SheildContainer/BlueShield(Clone)"), 12f));
        // The shield button waits out its cooldown.
        Click("MapUI/FightInfoPanel/buttonSheild");
        Assert.False(plane.isSheildOpen);

        Assert.True(Fight(() => !plane.isFlash, 3f));
        plane.OnDemage(1000);
        Assert.Equal(0, fight.life);
        Assert.True(plane.isDead);
        Assert.True(Shown("MapUI/GameOverPanel"));
    }

    [Theory]
    [InlineData(5, 15, 1, true)]
    [InlineData(6, 14, 0, false)]
    public void MissionFlagsFollowHitsKillsAndEnvelopes(int hits, int kills, int envelopes, bool complete)
    {
        EnterFight();
        StartFight();
        FightPlayerInfoManager fight = FightPlayerInfoManager.Instance;
        Engine.Run(3f);
        fight.beDemageTimes = hits;
        fight.killEnemyCount = kills;
        fight.getRedEnvelopeCount = envelopes;
        MapUIManager.Instance.ShowPopupPanel(MapPopUpType.StageComplete);
        Engine.Step();
        Color done = new Color(1f, 0.8f, 0f);
        foreach (string mission in new[] { "textMission1", "textMission2", "textMission3" })
        {
            Assert.Equal(complete ? done : Color.red, Engine.Find("MapUI/StageCompletePanel/" + mission).GetComponent<TMP_Text>().color);
        }

        Click("MapUI/StageCompletePanel/buttonContinue");
        for (int i = 0; i < 3; i++)
        {
            Assert.Equal(complete, DataManager.Instance.GetStageMissionCompleteState(1, 1, i));
        }
        Assert.True(DataManager.Instance.GetStageMissionCompleteState(1, 1, 3));
        Assert.Equal(PlayerInfo.Instance.boxCount, envelopes);
    }

    [Fact]
    public void DragMovesThePlaneUpToTheEdgeOfTheField()
    {
        EnterFight();
        Click("MapUI/DialogPanel/buttonContinue");
        Transform plane = Engine.Find("Player").transform;
        // Still flying in: drags are ignored.
        Engine.Drag(200, 0);
        Assert.Equal(0, plane.position.x, 3);
        Assert.True(Engine.RunUntil(() => PlayerPlaneController.Instance.playerState == PlayerState.Fight, 5f));
        Engine.Drag(200, 0);
        Assert.InRange(plane.position.x, 0.9f, 1.01f);
        Engine.Drag(-2000, 2000);
        Assert.Equal(-2.5f, plane.position.x, 2);
        Assert.Equal(4f, plane.position.z, 2);
    }
}
