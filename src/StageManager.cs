/*
 * Runs one stage. Start reads the stage's settings from DataManager and either starts after half a
 * second or shows a pre-fight dialog. Once running, FixedUpdate counts fixed steps to show a Ready
 * popup and then walk a timed list of steps whose events ask enemy or boss generators to spawn.
 * Pause and resume are broadcast through QMsgDispatcher, and other objects read isPause from the
 * Instance singleton. After every step has run and enemyContainer is empty, generators stop and,
 * two seconds later, the Success panel appears if the player is alive.
 */
using QFramework;
using System.Collections.Generic;
using UnityEngine;

public class StageManager : MonoBehaviour, IMsgSender
{
    /// <summary>
    /// Set in Awake, so the latest StageManager to wake is the one other objects reach.
    /// </summary>
    public static StageManager Instance;

    public int currentBigStageIndex = 1;

    public int currentLittleStageIndex = 1;

    public int enemyGenerateInterval = 2;

    public EnemyDifficult enemyDifficult = EnemyDifficult.Easy;

    public EnemyDifficult bossDifficult = EnemyDifficult.Easy;

    public int demageRate = 100;

    public int enemyLifeRate = 100;

    public int bossLifeRate = 100;

    public int tankRate = 50;
    
    /// <summary>
    /// Added to Time.time in seconds, so after a boss step the next step waits 3,600,000 seconds
    /// unless OnBossDead pulls it in.
    /// </summary>
    public const int bossGenerateInterval = 60 * 60 * 1000;
    public const int bossDeadInterval = 10;
    public bool isBossFighting = false;
    public bool getRedEnvelope = false;
    public bool isPause = false;

    public List<Enemy1GeneratorController> enemy1GeneratorControllerList;

    public List<Enemy2GeneratorController> enemy2GeneratorControllerList;

    public List<Enemy3GeneratorController> enemy3GeneratorControllerList;

    public List<Enemy4GeneratorController> enemy4GeneratorControllerList;

    public Boss1GeneratorController boss1GeneratorController;

    public Boss2GeneratorController boss2GeneratorController;

    public Boss3GeneratorController boss3GeneratorController;

    public Boss4GeneratorController boss4GeneratorController;

    public Boss5GeneratorController boss5GeneratorController;

    public Boss6GeneratorController boss6GeneratorController;

    public Boss7GeneratorController boss7GeneratorController;

    public Boss8GeneratorController boss8GeneratorController;

    public Boss9GeneratorController boss9GeneratorController;

    public Boss10GeneratorController boss10GeneratorController;

    public bool isAllEnemyEnter = false;

    public bool isRun = false;

    /// <summary>
    /// Fixed-step count at which the step list starts; the Ready popup shows at step 60.
    /// </summary>
    int readyFrameCount = 400;

    float stageCompleteTime = 0;

    bool stageCompleteFlag = false;

    bool isSuccessPanelShow = false;

    int frameCount = 0;

    StageProcessInfo currentStageProcessInfo;

    bool isStageProcessStart = false;

    float stageProcessStartTime = 0.0f;

    private int nextStageStepIndex = 0;

    private float nextStepStartTime = 0.0f;

    private StageStepInfo nextStageStepInfo;

    void Awake()
    {
        Instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        this.currentBigStageIndex = FightPlayerInfoManager.Instance.bigStageIndex;
        this.currentLittleStageIndex = FightPlayerInfoManager.Instance.littleStageIndex;
        Debug.LogError("stageIndex:" + currentBigStageIndex + "_" + currentLittleStageIndex);
        // Seven little stages per big stage: big 2, little 3 gives (2-1)*7+3 = 10.
        int stage = (this.currentBigStageIndex - 1) * 7 + this.currentLittleStageIndex;

        StageBaseInfo stageBaseInfo = DataManager.Instance.GetStageBaseInfo(stage);

        this.bossDifficult = (EnemyDifficult)stageBaseInfo.bossDifficulty;
        this.enemyDifficult = (EnemyDifficult)stageBaseInfo.enemyDifficulty;
        this.demageRate = stageBaseInfo.demageRate;
        this.bossLifeRate = stageBaseInfo.bossLifeRate;
        this.enemyLifeRate = stageBaseInfo.enemyLifeRate;
        this.tankRate = stageBaseInfo.tankRate;
        MapManager.Instance.generateTankRate = this.tankRate;


        // Stages below the unlocked index skip the dialog; when a dialog ID is positive the dialog
        // is shown and StartStageManager is not scheduled here.
        if (stage < DataManager.Instance.currentUnLockStageIndex)
        {
            Invoke("StartStageManager", 0.5f);
        }
        else
        {
            if (stageBaseInfo.beforeFightDialogID > 0)
            {
                MapUIManager.Instance.ShowDialog(stageBaseInfo.beforeFightDialogID, DialogType.BeforeFight);
            }
            else
            {
                Invoke("StartStageManager", 0.5f);
            }
        }

        
    }

    /// <summary>
    /// Every list and all ten boss fields must be assigned, since each is called without a null
    /// check.
    /// </summary>
    void StopAllGenerator()
    {
        for(int i=0;i<this.enemy1GeneratorControllerList.Count;i++)
        {
            this.enemy1GeneratorControllerList[i].StopGenerate();
        }

        for (int i = 0; i < this.enemy2GeneratorControllerList.Count; i++)
        {
            this.enemy2GeneratorControllerList[i].StopGenerate();
        }

        for (int i = 0; i < this.enemy3GeneratorControllerList.Count; i++)
        {
            this.enemy3GeneratorControllerList[i].StopGenerate();
        }

        for (int i = 0; i < this.enemy4GeneratorControllerList.Count; i++)
        {
            this.enemy4GeneratorControllerList[i].StopGenerate();
        }

        this.boss1GeneratorController.StopGenerate();
        this.boss2GeneratorController.StopGenerate();
        this.boss3GeneratorController.StopGenerate();
        this.boss4GeneratorController.StopGenerate();
        this.boss5GeneratorController.StopGenerate();
        this.boss6GeneratorController.StopGenerate();
        this.boss7GeneratorController.StopGenerate();
        this.boss8GeneratorController.StopGenerate();
        this.boss9GeneratorController.StopGenerate();
        this.boss10GeneratorController.StopGenerate();
    }

    /// <summary>
    /// IDs 1 to 4 pick an idle regular generator and can yield null when all are busy; 10001 to
    /// 10010 map to the ten boss generators; any other ID logs an error and returns null.
    /// </summary>
    EnemyGeneratorController GetEnemyGeneratorByEnemyID(int enemyID)
    {
        switch(enemyID)
        {
            case 1:
                return GetEnemy1GeneratorController();
            case 2:
                return GetEnemy2GeneratorController();
            case 3:
                return GetEnemy3GeneratorController();
            case 4:
                return GetEnemy4GeneratorController();
            case 10001:
                return this.boss1GeneratorController;
            case 10002:
                return this.boss2GeneratorController;
            case 10003:
                return this.boss3GeneratorController;
            case 10004:
                return this.boss4GeneratorController;
            case 10005:
                return this.boss5GeneratorController;
            case 10006:
                return this.boss6GeneratorController;
            case 10007:
                return this.boss7GeneratorController;
            case 10008:
                return this.boss8GeneratorController;
            case 10009:
                return this.boss9GeneratorController;
            case 10010:
                return this.boss10GeneratorController;
        }
        Debug.LogError("EnemyGenerator ID Error!! " + enemyID);
        return null;
    }

    /// <summary>
    /// Returns the first generator not currently generating, or null if the list is empty or all
    /// are busy.
    /// </summary>
    Enemy1GeneratorController GetEnemy1GeneratorController()
    {
        for(int i=0;i<this.enemy1GeneratorControllerList.Count;i++)
        {
            Enemy1GeneratorController enemy1GeneratorController = this.enemy1GeneratorControllerList[i];
            if(enemy1GeneratorController.isGenerating == false)
            {
                return enemy1GeneratorController;
            }
        }
        return null;
    }

    Enemy2GeneratorController GetEnemy2GeneratorController()
    {
        for (int i = 0; i < this.enemy2GeneratorControllerList.Count; i++)
        {
            Enemy2GeneratorController enemy2GeneratorController = this.enemy2GeneratorControllerList[i];
            if (enemy2GeneratorController.isGenerating == false)
            {
                return enemy2GeneratorController;
            }
        }
        return null;
    }

    Enemy3GeneratorController GetEnemy3GeneratorController()
    {
        for (int i = 0; i < this.enemy3GeneratorControllerList.Count; i++)
        {
            Enemy3GeneratorController enemy3GeneratorController = this.enemy3GeneratorControllerList[i];
            if (enemy3GeneratorController.isGenerating == false)
            {
                return enemy3GeneratorController;
            }
        }
        return null;
    }

    Enemy4GeneratorController GetEnemy4GeneratorController()
    {
        for (int i = 0; i < this.enemy4GeneratorControllerList.Count; i++)
        {
            Enemy4GeneratorController enemy4GeneratorController = this.enemy4GeneratorControllerList[i];
            if (enemy4GeneratorController.isGenerating == false)
            {
                return enemy4GeneratorController;
            }
        }
        return null;
    }

    /// <summary>
    /// If every step has already run, the player becomes invincible and the boss fight is not
    /// stopped; otherwise the hour-long boss wait is replaced by ten seconds from now and fight
    /// audio returns.
    /// </summary>
    public void OnBossDead()
    {
        if (this.isAllEnemyEnter)
        {
            PlayerPlaneController.Instance.SetInvincible(true);
        }
        else
        {
            this.nextStepStartTime = Time.time + 10.0f;
            this.StopBossFight();
        }
    }

    public void StartStageManager()
    {
        this.isRun = true;
        // Sends GenerateTank after EnterFight; frameCount starts counting toward Ready from the
        // next FixedUpdate.
        PlayerPlaneController.Instance.EnterFight();
        QMsgDispatcher.SendLogicMsg(this, QMsgType.GenerateTank);
    }

    public void StopStageManager()
    {
        this.isRun = false;
        this.StopAllGenerator();
    }

    public void Pause()
    {
        // Setting the flag halts this class's FixedUpdate and the missiles' FixedUpdate, and the
        // message lets listeners stop timers and tweens.
        this.isPause = true;
        QMsgDispatcher.SendLogicMsg(this, QMsgType.GamePause);
    }

    public void Resume()
    {
        this.isPause = false;
        QMsgDispatcher.SendLogicMsg(this, QMsgType.GameResume);
        // Resuming delays the next wave by one interval rather than firing one that came due while
        // paused; a later due time, such as the boss's wait, stays.
        this.nextStepStartTime = Mathf.Max(this.nextStepStartTime, Time.time + this.enemyGenerateInterval);
    }

    public void StartBossFight()
    {
        MapManager.Instance.PlayBossAudio();
        // Writes through Instance, the same object as this while it is the singleton.
        Instance.isBossFighting = true;
        QMsgDispatcher.SendLogicMsg(this, QMsgType.ClearTank);
    }

    public void StopBossFight()
    {
        MapManager.Instance.PlayFightAudio();
        Instance.isBossFighting = false;
    }

    public void RestartImmediately()
    {
        this.stageCompleteFlag = false;
        // frameCount returns to 0 so the Ready popup at 60 and the process start at
        // readyFrameCount run again.
        this.frameCount = 0;
        this.StopAllGenerator();
        this.isRun = true;
        this.isAllEnemyEnter = false;
        this.isSuccessPanelShow = false;
        this.getRedEnvelope = false;
        FightInfoPanelController.Instance.HideBossLife();
        this.StopBossFight();
        // Leaves isStageProcessStart false, so no steps run until StartStageProcess fires at
        // readyFrameCount.
        this.StopStageProcess();
        QMsgDispatcher.SendLogicMsg(this, QMsgType.GenerateTank);
    }

    public void Clear()
    {
        // Tanks are cleared by message; the containers below are emptied directly.
        QMsgDispatcher.SendLogicMsg(this, QMsgType.ClearAllTank);
        // Each enemy goes back through its own ReturnGameObject, which moves it out of enemyContainer,
        // so the loop runs from the last child down and skips none.
        for (int i = MapManager.Instance.enemyContainer.childCount - 1; i >= 0; i--)
        {
            Transform childTransform = MapManager.Instance.enemyContainer.GetChild(i);
            childTransform.GetComponent<EnemyController>().ReturnGameObject();
        }

        for (int i = 0; i < MapManager.Instance.enemyBulletContainer.childCount; i++)
        {
            Transform childTransform = MapManager.Instance.enemyBulletContainer.GetChild(i);
            PoolManager.Instance.ReturnObject(childTransform.gameObject);
        }

        for (int i = 0; i < MapManager.Instance.playerBulletContainer.childCount; i++)
        {
            Transform childTransform = MapManager.Instance.playerBulletContainer.GetChild(i);
            PoolManager.Instance.ReturnObject(childTransform.gameObject);
        }

        for (int i = 0; i < MapManager.Instance.itemContainer.childCount; i++)
        {
            Transform childTransform = MapManager.Instance.itemContainer.GetChild(i);
            PoolManager.Instance.ReturnObject(childTransform.gameObject);
        }
    }

    /// <summary>
    /// Generators stop at once, but the Success panel waits two seconds from now.
    /// </summary>
    public void StageComplete()
    {
        Debug.Log("StageComplete!!");
        StopAllGenerator();
        this.stageCompleteTime = Time.time + 2.0f;
        this.stageCompleteFlag = true;
    }

    /// <summary>
    /// Called before the isRun check, so a pending Success panel still appears after
    /// StopStageManager; it shows once, and only if the player is not dead at that moment.
    /// </summary>
    void StageCompleteHandler()
    {
        if (!this.stageCompleteFlag)
            return;
        if (this.stageCompleteTime < Time.time)
        {
            if (!PlayerPlaneController.Instance.isDead)
            {
                if(!isSuccessPanelShow)
                {
                    isSuccessPanelShow = true;
                    MapUIManager.Instance.ShowPopupPanel(MapPopUpType.Success);
                }
            }
        }
    }

    private void FixedUpdate()
    {
        // While paused nothing advances, including frameCount and step timing.
        if (isPause)
            return;
        this.StageCompleteHandler();
        if (!this.isRun)
            return;
        this.StageHandler();
        // Completion needs all steps entered and no enemies left, and the flag keeps StageComplete
        // from being called again.
        if (this.isAllEnemyEnter && MapManager.Instance.enemyContainer.childCount == 0 && this.stageCompleteFlag == false)
        {
            this.StageComplete();
        }
        this.frameCount++;
    }

    /// <summary>
    /// Frame 60 shows Ready, frame readyFrameCount starts the process, and the process handler runs
    /// every call but returns until started.
    /// </summary>
    void StageHandler()
    {
        if (this.frameCount == 60)
        {
            MapUIManager.Instance.ShowPopupPanel(MapPopUpType.Ready);
        }
        else if (this.frameCount == this.readyFrameCount)
        {
            this.StartStageProcess();
        }
        this.StageProcessHandler();
    }

    void StartStageProcess()
    {
        // Analytics event sent only while the unlocked index is 1.
        if (DataManager.Instance.currentUnLockStageIndex == 1)
        {
            Dictionary<string, object> paramters = new Dictionary<string, object>
            {
                { BIEventName.start_stage_1_enemy.ToString(), 1 },
            };
            BIManager.Instance.Track(BIEventName.start_stage_1_enemy.ToString(), paramters);
        }



        int stage = (Instance.currentBigStageIndex - 1) * 7 + Instance.currentLittleStageIndex;

        this.currentStageProcessInfo = DataManager.Instance.GetStageProcessInfo(stage);

        if (this.currentStageProcessInfo == null)
        {
            // Fallback: a missing entry for stage 10 uses the process of stage 3, its little
            // index.
            this.currentStageProcessInfo = DataManager.Instance.GetStageProcessInfo(this.currentLittleStageIndex);
        }

        if (this.currentStageProcessInfo == null)
        {
            // With no process at all the stage counts as fully entered, so it completes once
            // enemyContainer is empty.
            this.isAllEnemyEnter = true;
            return;
        }

        this.isStageProcessStart = true;
        this.stageProcessStartTime = Time.time;

        this.nextStageStepIndex = 0;
        // Due immediately, so StageProcessHandler, called right after in StageHandler, runs the
        // first step in this same fixed step.
        this.nextStepStartTime = Time.time;

        // An empty step list marks everything entered and clears tanks at once.
        if (this.nextStageStepIndex >= this.currentStageProcessInfo.stageStepInfoList.Count)
        {
            this.isAllEnemyEnter = true;
            QMsgDispatcher.SendLogicMsg(this, QMsgType.ClearTank);
            this.nextStageStepInfo = null;
        }
        else
        {
            this.nextStageStepInfo = this.currentStageProcessInfo.stageStepInfoList[this.nextStageStepIndex];
        }
    }

    void StopStageProcess()
    {
        this.isStageProcessStart = false;
        this.stageProcessStartTime = 0.0f;
        this.nextStageStepInfo = null;
    }

    void StageProcessHandler()
    {
        if (!this.isStageProcessStart)
            return;

        if(this.nextStageStepInfo != null)
        {
            if (Time.time >= this.nextStepStartTime)
            {
                this.DoStageStep(this.nextStageStepInfo);
                // The first event decides the wait: type 3 sets the boss wait, any other adds
                // enemyGenerateInterval, so at Time.time 30 with interval 2 the next step is due
                // at 32. eventList must not be empty here.
                if(this.nextStageStepInfo.eventList[0].eventType == 3)
                {
                    this.nextStepStartTime = Time.time + bossGenerateInterval;
                }
                else
                {
                    this.nextStepStartTime = Time.time + this.enemyGenerateInterval;
                }
                
                this.nextStageStepIndex++;
                if (this.nextStageStepIndex >= this.currentStageProcessInfo.stageStepInfoList.Count)
                {
                    // Clearing the next step sends the following call to the else branch, which
                    // marks all entered and stops the process.
                    this.nextStageStepInfo = null;
                    QMsgDispatcher.SendLogicMsg(this, QMsgType.ClearTank);
                    this.nextStepStartTime = Time.time + this.enemyGenerateInterval;
                }
                else
                {
                    this.nextStageStepInfo = this.currentStageProcessInfo.stageStepInfoList[this.nextStageStepIndex];
                }
            }
        }
        else
        {
            this.isAllEnemyEnter = true;
            this.isStageProcessStart = false;
        }


    }

    void DoStageStep(StageStepInfo stageStepInfo)
    {
        // All events of a step run in list order within one fixed step.
        for(int i=0;i<stageStepInfo.eventList.Count;i++)
        {
            StageProcessEventInfo stageProcessEventInfo = stageStepInfo.eventList[i];
            this.DoStageProcessEvent(stageProcessEventInfo);
        }
    }

    void DoStageProcessEvent(StageProcessEventInfo stageProcessEventInfo)
    {
        // Types 0 to 3 spawn through a generator, and a null generator drops that event without
        // retry; type 4 shows the Warning popup; other types do nothing.
        switch(stageProcessEventInfo.eventType)
        {
            case 0:
            case 1:
            case 2:
            case 3:
                EnemyGeneratorController enemyGeneratorController = this.GetEnemyGeneratorByEnemyID(stageProcessEventInfo.enemyID);
                if (enemyGeneratorController != null)
                {
                    enemyGeneratorController.GenerateEnemy(stageProcessEventInfo.enemyID, stageProcessEventInfo.enemyActType, stageProcessEventInfo.enemyQueueType, stageProcessEventInfo.enemySkin);
                }
                break;

            case 4:
                MapUIManager.Instance.ShowPopupPanel(MapPopUpType.Warning);
                break;
        }
    }

    /// <summary>
    /// Frame-based boss timeline: Ready at 60, boss 7 spawned at readyFrameCount, and all marked
    /// entered 200 steps later, at 600 with the default of 400.
    /// </summary>
    void StageBossHandler()
    {
        if(frameCount == 60)
        {
            MapUIManager.Instance.ShowPopupPanel(MapPopUpType.Ready);
        }
        else if(frameCount == this.readyFrameCount)
        {
            this.boss7GeneratorController.GenerateEnemy(10007, 1, 1, 0);
        }
        else if(frameCount == this.readyFrameCount + 200)
        {
            this.isAllEnemyEnter = true;
        }
    }
}
