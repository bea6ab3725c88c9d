/*
 * Spawns one boss of the "Boss8" family from the object pool each time GenerateEnemy is called.
 * GenerateEnemy stores the enemy, action, queue and color numbers and raises isGenerating. The
 * next unpaused FixedUpdate routes through actionType and then queueType to a spawn method. That
 * method builds a prefab from those numbers, places it at this generator's position and facing,
 * and calls StopGenerate, so each request yields a single boss. The pause and resume messages are
 * subscribed but their handlers do nothing; pausing is honored by polling
 * StageManager.Instance.isPause instead.
 */
using PathologicalGames;
using QFramework;
using UnityEngine;

public class Boss8GeneratorController : EnemyGeneratorController
{
    /// <summary>
    /// Starts as Queue1 but is overwritten by every GenerateEnemy call, so the default only matters
    /// if FixedUpdate runs before any request.
    /// </summary>
    private int queueType = (int)Define.EnemyGenerateQueueType.Queue1;
    void Start()
    {
    }

    void OnEnable()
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

    Vector3 randomGeneratePosition;
    /// <summary>
    /// These hold the arguments of the latest GenerateEnemy call and are read by FixedUpdate on
    /// each tick until generation stops.
    /// </summary>
    int enemyType;
    int actionType;
    int colorType;
    /// <summary>
    /// Counts generating physics ticks since StartGenerate; it is passed down to the spawn methods,
    /// though neither spawn method here reads it.
    /// </summary>
    int generateFrameCount;

    private GameObject GetEnemyMod(int enemyType, int actionType, int colorType)
    {
        GameObject enemyGameObject = null;
        // For example, enemyType 10008, actionType 1 and colorType 2 give the key "10008_1_2",
        // which selects the Boss8_1_2 prefab.
        string key = enemyType + "_" + actionType + "_" + colorType;
        switch (key)
        {
            case "10008_1_0":
                enemyGameObject = PoolManager.Instance.GetObject("Prefabs/Enemy/Boss8/Boss8_1_0");
                enemyGameObject.transform.SetParent(MapManager.Instance.enemyContainer);
                break;
            case "10008_1_1":
                enemyGameObject = PoolManager.Instance.GetObject("Prefabs/Enemy/Boss8/Boss8_1_1");
                enemyGameObject.transform.SetParent(MapManager.Instance.enemyContainer);
                break;
            case "10008_1_2":
                enemyGameObject = PoolManager.Instance.GetObject("Prefabs/Enemy/Boss8/Boss8_1_2");
                enemyGameObject.transform.SetParent(MapManager.Instance.enemyContainer);
                break;
        }

        // The life rate is applied every time an object is taken from the pool, so a reused boss
        // picks up the current StageManager.Instance.bossLifeRate.
        var enemyController = enemyGameObject.GetComponent<EnemyController>();
        enemyController.SetLifeRate(StageManager.Instance.bossLifeRate);
        return enemyGameObject;
    }

    public override void GenerateEnemy(int enemyType, int actionType, int queueType, int colorType = 0)
    {
        this.queueType = queueType;
        this.enemyType = enemyType;
        this.actionType = actionType;
        this.colorType = colorType;
        StartGenerate();
    }

    private void StartGenerate()
    {
        generateFrameCount = 0;
        this.isGenerating = true;
    }

    public override void StopGenerate()
    {
        generateFrameCount = 0;
        this.isGenerating = false;
    }

    void FixedUpdate()
    {
        // While paused the method returns before the increment, so generateFrameCount stays frozen
        // instead of advancing.
        if (StageManager.Instance.isPause)
        {
            return;
        }

        if (!this.isGenerating)
        {
            return;
        }

        switch (actionType)
        {
            case (int)Define.EnemyActionType.TypeOne:
                Generate1(generateFrameCount);
                break;
        }

        // This runs after the spawn method has already called StopGenerate and reset the count to
        // 0, so after a spawn the count ends at 1 until the next StartGenerate resets it.
        generateFrameCount++;
    }

    private void Generate1(int generateFrameCount)
    {
        if (!isGenerating)
        {
            return;
        }
        switch (queueType)
        {
            case (int)Define.EnemyGenerateQueueType.Queue0:
                Generate1_0(generateFrameCount);
                break;
            case (int)Define.EnemyGenerateQueueType.Queue1:
                Generate1_1(generateFrameCount);
                break;
        }
    }

    private void Generate1_0(int generateFrameCount)
    {
        GameObject gameObject = GetEnemyMod(enemyType, actionType, colorType);
        gameObject.transform.position = transform.position;
        // LookRotation of the generator's forward vector makes the boss face the same direction as
        // this generator.
        gameObject.transform.rotation = Quaternion.LookRotation(transform.forward);
        EnemyController enemyScript = gameObject.GetComponent<EnemyController>();
    
        // Turning generation off here is what limits each request to one boss; without it a new
        // boss would be pulled from the pool every physics tick.
        StopGenerate();
    }

    private void Generate1_1(int generateFrameCount)
    {
        GameObject gameObject = GetEnemyMod(enemyType, actionType, colorType);
        gameObject.transform.position = transform.position;
        gameObject.transform.rotation = Quaternion.LookRotation(transform.forward);
        EnemyController enemyScript = gameObject.GetComponent<EnemyController>();
        
        StopGenerate();
    }

    void OnDisable()
    {
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.GamePause, OnPause);
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.GameResume, OnResume);
    }

    void OnDestroy()
    {
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.GamePause, OnPause);
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.GameResume, OnResume);
    }
}
