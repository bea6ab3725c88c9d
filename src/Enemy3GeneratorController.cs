/*
 * Spawns Enemy3 formation fighters from the object pool. GenerateEnemy stores the enemy, action,
 * queue and colour values and arms the generator. FixedUpdate advances a step counter on each
 * unpaused physics step and routes actionType 11 or 12, then queueType 0 or 1, to a spawn routine.
 * Queue 0 spawns the requested fighter alone and stops at once. Queue 1 spawns the requested
 * fighter together with its partner type as a pair at z = 20 and stops later.
 */
using QFramework;
using UnityEngine;

public class Enemy3GeneratorController : EnemyGeneratorController
{
    /* 随机生成的位置 */
    private Vector3 randomGeneratePosition;

    /* 敌人种类 */
    private int enemyType;

    /* 敌人行为 */
    private int actionType;

    /* 敌人颜色 */
    private int colorType;

    private int generateFrameCount;
    private int queueType = 1;
    private void Start()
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
    /// <summary>
    /// Builds a key from the three numbers: enemyType 3, actionType 12 and colorType 0 give
    /// "3_12_0" and the Enemy3_12_0 prefab. The instance is parented under the enemy container and
    /// given the stage life rate.
    /// </summary>
    private GameObject GetEnemyMod(int enemyType, int actionType, int colorType)
    {
        GameObject enemyMod = null;
        switch (enemyType + "_" + actionType + "_" + colorType)
        {
            case "3_11_0":
                //编队战机1
                enemyMod = PoolManager.Instance.GetObject("Prefabs/Enemy/Enemy3/Enemy3_11_0");
                enemyMod.transform.SetParent(MapManager.Instance.enemyContainer);
                break;
            case "3_12_0":
                //编队战机2
                enemyMod = PoolManager.Instance.GetObject("Prefabs/Enemy/Enemy3/Enemy3_12_0");
                enemyMod.transform.SetParent(MapManager.Instance.enemyContainer);
                break;
        }
        enemyMod.GetComponent<EnemyController>().SetLifeRate(StageManager.Instance.enemyLifeRate);
        return enemyMod;
    }

    /* 初始化参数并开始生成敌人 */
    public override void GenerateEnemy(int enemyType, int actionType, int queueType, int colorType = 0)
    {
        // Stored on fields because the spawn routines read them on later FixedUpdate calls.
        this.queueType = queueType;
        this.enemyType = enemyType;
        this.actionType = actionType;
        this.colorType = colorType;
        switch (queueType)
        {
            case 0:
                //不操作
                break;
            case 1:
                //随机生成一个位置
                float x = Random.Range(-1.5f, 1.5f);
                randomGeneratePosition = transform.position + new Vector3(x, 0, 0);
                break;
        }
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
        // Paused steps neither spawn nor advance the counter.
        if (StageManager.Instance.isPause)
        {
            return;
        }
        if (!isGenerating)
        {
            return;
        }
        switch (actionType)
        {
            case 11:
                Generate11(generateFrameCount);
                break;
            case 12:
                Generate12(generateFrameCount);
                break;
        }
        // Advanced after dispatch, so the first routine call sees step 0.
        generateFrameCount += 1;
    }

    /* 编队战机1 */
    private void Generate11(int generateFrameCount)
    {
        if (!isGenerating)
        {
            return;
        }
        switch (queueType)
        {
            case 0:
                Generate11_0(generateFrameCount);
                break;
            case 1:
                Generate11_1(generateFrameCount);
                break;
        }
    }
    private void Generate11_0(int generateFrameCount)
    {
        var enemyMod = GetEnemyMod(enemyType, actionType, colorType);
        // Type 11 takes the left slot, x = -0.7.
        enemyMod.transform.position = new Vector3(-0.7f, 2, 20);
        enemyMod.transform.rotation = Quaternion.LookRotation(transform.forward);
        StopGenerate();
    }
    private void Generate11_1(int generateFrameCount)
    {
        // Spawns only at step 0: the requested type 11 on the left plus a type 12 on the right.
        // Passing 12 directly makes GetEnemyMod load the partner prefab.
        if (generateFrameCount == 0)
        {
            var enemyMod = GetEnemyMod(enemyType, actionType, colorType);
            enemyMod.transform.position = new Vector3(-0.7f, 2, 20);
            enemyMod.transform.rotation = Quaternion.LookRotation(transform.forward);
            var enemyMod2 = GetEnemyMod(enemyType, 12, colorType);
            enemyMod2.transform.position = new Vector3(0.7f, 2, 20);
            enemyMod2.transform.rotation = Quaternion.LookRotation(transform.forward);
        }
        // Stays armed through steps 1 to 10 without spawning and stops at step 11.
        if (generateFrameCount > 10)
        {
            StopGenerate();
        }
    }

    /* 编队战机2 */
    private void Generate12(int generateFrameCount)
    {
        if (!isGenerating)
        {
            return;
        }
        switch (queueType)
        {
            case 0:
                Generate12_0(generateFrameCount);
                break;
            case 1:
                Generate12_1(generateFrameCount);
                break;
        }
    }
    private void Generate12_0(int generateFrameCount)
    {
        var enemyMod = GetEnemyMod(enemyType, actionType, colorType);
        // Type 12 takes the right slot, x = 0.7, matching its place in the pair.
        enemyMod.transform.position = new Vector3(0.7f, 2, 20);
        enemyMod.transform.rotation = Quaternion.LookRotation(transform.forward);
        StopGenerate();
    }
    private void Generate12_1(int generateFrameCount)
    {
        // Same pair as Generate11_1 with the roles swapped: type 12 on the right and type 11 added
        // on the left. Both queue-1 routines therefore produce the same formation.
        if (generateFrameCount == 0)
        {
            var enemyMod = GetEnemyMod(enemyType, actionType, colorType);
            enemyMod.transform.position = new Vector3(0.7f, 2, 20);
            enemyMod.transform.rotation = Quaternion.LookRotation(transform.forward);
            var enemyMod2 = GetEnemyMod(enemyType, 11, colorType);
            enemyMod2.transform.position = new Vector3(-0.7f, 2, 20);
            enemyMod2.transform.rotation = Quaternion.LookRotation(transform.forward);
        }
        if (generateFrameCount > 10)
        {
            StopGenerate();
        }
    }

    private void OnDisable()
    {
        // Removes the OnEnable registrations for pause and resume messages.
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.GamePause, OnPause);
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.GameResume, OnResume);
    }
    private void OnDestroy()
    {
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.GamePause, OnPause);
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.GameResume, OnResume);
    }
}
