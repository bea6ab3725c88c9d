/*
 * Spawns Enemy2 prefabs from the object pool based on a stored enemy type, action type, queue type
 * and colour. GenerateEnemy records these values and arms the generator. Each unpaused FixedUpdate
 * then routes by actionType (8, 9 or 10) and then by queueType (0 or 1) to a spawn routine,
 * passing a physics-step counter that it advances afterwards. A routine either spawns one enemy
 * and stops at once, or spawns on fixed step counts and stops later. GetEnemyMod turns the three
 * numbers into a prefab path, parents the instance under the map's enemy container and applies the
 * stage life rate.
 */
using QFramework;
using UnityEngine;

public class Enemy2GeneratorController : EnemyGeneratorController
{
    /* 随机生成的位置 */
    private Vector3 randomGeneratePosition;

    /* 敌人种类 */
    private int enemyType;

    /* 敌人行为 */
    private int actionType;

    /* 敌人颜色 */
    private int colorType;

    /// <summary>
    /// Counts physics steps since StartGenerate; the timed routines compare it with exact values
    /// such as 0, 20 and 40.
    /// </summary>
    private int generateFrameCount;
    /// <summary>
    /// Starts at 1, but GenerateEnemy overwrites it before any spawning happens.
    /// </summary>
    private int queueType = 1;
    private void Start()
    {
    }
    /// <summary>
    /// Registers pause and resume messages while the object is enabled. The handlers are empty, so
    /// pausing takes effect through the isPause check in FixedUpdate.
    /// </summary>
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
    /// Builds a key from the three numbers: enemyType 2, actionType 9 and colorType 0 give "2_9_0"
    /// and the Enemy2_9_0 prefab. It takes that prefab from the pool, puts it under the map's enemy
    /// container and scales its life by the stage's enemyLifeRate before the caller positions it.
    /// </summary>
    private GameObject GetEnemyMod(int enemyType, int actionType, int colorType)
    {
        GameObject enemyMod = null;
        switch (enemyType + "_" + actionType + "_" + colorType)
        {
            case "2_8_0":
                /* 正向扫射 */
                enemyMod = PoolManager.Instance.GetObject("Prefabs/Enemy/Enemy2/Enemy2_8_0");
                enemyMod.transform.SetParent(MapManager.Instance.enemyContainer);
                break;
            case "2_9_0":
                /* 正向快速扫射 */
                enemyMod = PoolManager.Instance.GetObject("Prefabs/Enemy/Enemy2/Enemy2_9_0");
                enemyMod.transform.SetParent(MapManager.Instance.enemyContainer);
                break;
            case "2_10_0":
                /* 反向扫射 */
                enemyMod = PoolManager.Instance.GetObject("Prefabs/Enemy/Enemy2/Enemy2_10_0");
                enemyMod.transform.SetParent(MapManager.Instance.enemyContainer);
                break;
        }
        enemyMod.GetComponent<EnemyController>().SetLifeRate(StageManager.Instance.enemyLifeRate);
        return enemyMod;
    }

    /* 初始化参数并开始生成敌人 */
    public override void GenerateEnemy(int enemyType, int actionType, int queueType, int colorType = 0)
    {
        // The values go on fields because the spawn routines read them on later FixedUpdate calls,
        // not from these arguments.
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
        // Arms the generator last, so the fields above are set before the next FixedUpdate reads
        // them.
        StartGenerate();
    }
    private void StartGenerate()
    {
        generateFrameCount = 0;
        isGenerating = true;
    }
    public override void StopGenerate()
    {
        // FixedUpdate increments the counter after a routine calls this, so it reads 1 after a
        // stop; StartGenerate sets it back to 0 before the next run.
        generateFrameCount = 0;
        isGenerating = false;
    }
    private void FixedUpdate()
    {
        // While paused, nothing spawns and the counter does not advance, so timed sequences resume
        // at the same step.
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
            case 8:
                Generate8(generateFrameCount);
                break;
            case 9:
                Generate9(generateFrameCount);
                break;
            case 10:
                Generate10(generateFrameCount);
                break;
        }
        // Advanced after the routine runs, so the first call sees 0 and spawns its first enemy on
        // the very first step.
        generateFrameCount += 1;
    }

    /* 正向扫射 */
    private void Generate8(int generateFrameCount)
    {
        if (!isGenerating)
        {
            return;
        }
        // queueType 0 spawns at a fresh random offset and 1 at a fixed offset to the left; both
        // finish in one step.
        switch (queueType)
        {
            case 0:
                Generate8_0(generateFrameCount);
                break;
            case 1:
                Generate8_1(generateFrameCount);
                break;
        }
    }
    private void Generate8_0(int generateFrameCount)
    {
        // Draws a new random x offset for each spawn, independent of the one GenerateEnemy stored.
        float x = Random.Range(-1.5f, 1.5f);
        var enemyMod = GetEnemyMod(enemyType, actionType, colorType);
        enemyMod.transform.position = transform.position + new Vector3(x, 0, 0);
        // Turns the spawned enemy to face along the generator's own forward direction.
        enemyMod.transform.rotation = Quaternion.LookRotation(transform.forward);
        StopGenerate();
    }
    private void Generate8_1(int generateFrameCount)
    {
        var enemyMod = GetEnemyMod(enemyType, actionType, colorType);
        enemyMod.transform.position = this.transform.position + new Vector3(-1, 0, 0);
        enemyMod.transform.rotation = Quaternion.LookRotation(transform.forward);
        StopGenerate();
    }
    /// <summary>
    /// Mirror of Generate8_1 that places the enemy one unit to the right of the generator.
    /// </summary>
    private void Generate8_2(int generateFrameCount)
    {
        var enemyMod = GetEnemyMod(enemyType, actionType, colorType);
        enemyMod.transform.position = transform.position + new Vector3(1, 0, 0);
        enemyMod.transform.rotation = Quaternion.LookRotation(transform.forward);
        StopGenerate();
    }

    /* 正向快速扫射 */
    private void Generate9(int generateFrameCount)
    {
        if (!isGenerating)
        {
            return;
        }
        switch (queueType)
        {
            case 0:
                Generate9_0(generateFrameCount);
                break;
            case 1:
                Generate9_1(generateFrameCount);
                break;
        }
    }
    private void Generate9_0(int generateFrameCount)
    {
        var enemyMod = GetEnemyMod(enemyType, actionType, colorType);
        // Uses a fixed world position, not one relative to the generator.
        enemyMod.transform.position = new Vector3(-3, 2, 2);
        enemyMod.transform.rotation = Quaternion.LookRotation(transform.forward);
        StopGenerate();
    }
    private void Generate9_1(int generateFrameCount)
    {
        // Spawns three enemies at steps 0, 20 and 40 at the same world point; under the default
        // 0.02 s fixed timestep they are 0.4 s apart.
        if (generateFrameCount == 0)
        {
            var enemyMod = GetEnemyMod(enemyType, actionType, colorType);
            enemyMod.transform.position = new Vector3(-3, 2, 2);
            enemyMod.transform.rotation = Quaternion.LookRotation(transform.forward);
        }
        else if (generateFrameCount == 20)
        {
            var enemyMod = GetEnemyMod(enemyType, actionType, colorType);
            enemyMod.transform.position = new Vector3(-3, 2, 2);
            enemyMod.transform.rotation = Quaternion.LookRotation(transform.forward);
        }
        else if (generateFrameCount == 40)
        {
            var enemyMod = GetEnemyMod(enemyType, actionType, colorType);
            enemyMod.transform.position = new Vector3(-3, 2, 2);
            enemyMod.transform.rotation = Quaternion.LookRotation(transform.forward);
        }
        // Stops at step 41, one step after the last spawn.
        if (generateFrameCount > 40)
        {
            StopGenerate();
        }
    }

    /* 反向扫射 */
    private void Generate10(int generateFrameCount)
    {
        if (!isGenerating)
        {
            return;
        }
        switch (queueType)
        {
            case 0:
                Generate10_0(generateFrameCount);
                break;
            case 1:
                Generate10_1(generateFrameCount);
                break;
        }
    }
    private void Generate10_0(int generateFrameCount)
    {
        var enemyMod = GetEnemyMod(enemyType, actionType, colorType);
        // Uses the same left-side world point as Generate9_0.
        enemyMod.transform.position = new Vector3(-3, 2, 2);
        enemyMod.transform.rotation = Quaternion.LookRotation(transform.forward);
        StopGenerate();
    }
    private void Generate10_1(int generateFrameCount)
    {
        if (generateFrameCount == 0)
        {
            var enemyMod = GetEnemyMod(enemyType, actionType, colorType);
            // Uses the right side (x = 3), unlike the 9 sequence, with the same 0/20/40 timing and
            // a stop at step 41.
            enemyMod.transform.position = new Vector3(3, 2, 2);
            enemyMod.transform.rotation = Quaternion.LookRotation(transform.forward);
        }
        else if (generateFrameCount == 20)
        {
            var enemyMod = GetEnemyMod(enemyType, actionType, colorType);
            enemyMod.transform.position = new Vector3(3, 2, 2);
            enemyMod.transform.rotation = Quaternion.LookRotation(transform.forward);
        }
        else if (generateFrameCount == 40)
        {
            var enemyMod = GetEnemyMod(enemyType, actionType, colorType);
            enemyMod.transform.position = new Vector3(3, 2, 2);
            enemyMod.transform.rotation = Quaternion.LookRotation(transform.forward);
        }
        if (generateFrameCount > 40)
        {
            StopGenerate();
        }
    }

    private void OnDisable()
    {
        // Undoes the OnEnable registrations, so a disabled generator receives no pause or resume
        // messages.
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.GamePause, OnPause);
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.GameResume, OnResume);
    }
    private void OnDestroy()
    {
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.GamePause, OnPause);
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.GameResume, OnResume);
    }
}
