/*
 * Spawns one pooled boss in front of this generator on request. GenerateEnemy stores the enemy,
 * action, queue and color types and sets isGenerating. The next unpaused FixedUpdate routes by
 * actionType and then queueType to Generate1_0 or Generate1_1. Each of these takes the prefab from
 * GetEnemyMod, places it at the generator's position facing its forward, and calls StopGenerate,
 * so each request produces a single boss. Pause and resume messages are registered in OnEnable and
 * removed in OnDisable and OnDestroy, while the pause check itself reads
 * StageManager.Instance.isPause.
 */
using QFramework;
using UnityEngine;

public class Boss10GeneratorController : EnemyGeneratorController
{
    private int queueType = 1;
    private Vector3 randomGeneratePosition;


    private int enemyType;
    private int actionType;
    private int colorType;
    private int generateFrameCount;

    void Start()
    {
    }

    private void OnEnable()
    {
        QMsgDispatcher.RegisterLogicMsg(this, QMsgType.GamePause, OnPause);
        QMsgDispatcher.RegisterLogicMsg(this, QMsgType.GameResume, OnResume);

    }

    public override void OnPause(params object[] paramList)
    {
    }
    public override void OnResume(params object[] paramList)
    {
    }

    private GameObject GetEnemyMod(int enemyType, int actionType, int colorType)
    {
        GameObject selelctGO = null;

        // The three types are joined into a key: for example 10010, 1 and 2 give "10010_1_2",
        // which loads Boss10_1_2. Only the three keys below pick a prefab.
        string typeStr = enemyType + "_" + actionType + "_" + colorType;
        switch (typeStr)
        {
            case "10010_1_0":
                {
                    selelctGO = PoolManager.Instance.GetObject("Prefabs/Enemy/Boss10/Boss10_1_0");
                    selelctGO.transform.SetParent(MapManager.Instance.enemyContainer);
                    break;
                }
            case "10010_1_1":
                {
                    selelctGO = PoolManager.Instance.GetObject("Prefabs/Enemy/Boss10/Boss10_1_1");
                    selelctGO.transform.SetParent(MapManager.Instance.enemyContainer);
                    break;
                }
            case "10010_1_2":
                {
                    selelctGO = PoolManager.Instance.GetObject("Prefabs/Enemy/Boss10/Boss10_1_2");
                    selelctGO.transform.SetParent(MapManager.Instance.enemyContainer);
                    break;
                }
        }
        // Boss health is scaled by the stage's bossLifeRate each time an instance is taken from
        // the pool.
        selelctGO.GetComponent<EnemyController>().SetLifeRate(StageManager.Instance.bossLifeRate);
        return selelctGO;
    }

    public override void GenerateEnemy(int enemyType, int actionType, int queueType,int colorType = 0)
    {
        // The values are stored in fields because spawning happens later, in FixedUpdate, not in
        // this call.
        this.queueType = queueType;
        this.enemyType = enemyType;
        this.actionType = actionType;
        this.colorType = colorType;
        StartGenerate();
    }

    private void StartGenerate()
    {
        generateFrameCount = 0;
        isGenerating = true;
    }

    public override void StopGenerate()
    {
        generateFrameCount = 0;
        isGenerating = false;
    }

    private void FixedUpdate()
    {
        if (StageManager.Instance.isPause)
        {
            return;
        }
        if (!isGenerating)
        {
            return;
        }
        // Only actionType 1 spawns anything; any other value leaves isGenerating true and the
        // counter rising with no spawn.
        switch (actionType)
        {
            case 1:
                Generate1(generateFrameCount);
                break;
        }
        generateFrameCount++;
    }

    private void Generate1(int generateFrameCount)
    {
        if (!isGenerating)
        {
            return;
        }
        // Queue types 0 and 1 run identical code; any other value spawns nothing.
        switch (queueType)
        {
            case 0:
                Generate1_0(generateFrameCount);
                break;
            case 1:
                Generate1_1(generateFrameCount);
                break;
        }
    }

    private void Generate1_0(int generateFrameCount)
    {
        GameObject go = GetEnemyMod(enemyType, actionType, colorType);
        go.transform.position = this.transform.position;
        go.transform.rotation = Quaternion.LookRotation(this.transform.forward);
        EnemyController ec = go.GetComponent<EnemyController>();
        // Generation ends right after the spawn, so the next physics step does not create a second
        // boss.
        StopGenerate();
    }

    private void Generate1_1(int generateFrameCount)
    {
        GameObject go = GetEnemyMod(enemyType, actionType, colorType);
        go.transform.position = this.transform.position;
        go.transform.rotation = Quaternion.LookRotation(this.transform.forward);
        EnemyController ec = go.GetComponent<EnemyController>();
        StopGenerate();
    }

    private void OnDisable()
    {
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.GamePause, OnPause);
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.GameResume, OnResume);

    }

    private void OnDestroy()
    {
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.GamePause, OnPause);
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.GameResume, OnResume);
    }
}
