/*
 * Spawns Enemy4 formation fighters from the object pool, one per request. GenerateEnemy stores the
 * enemy, action, queue and colour values and arms the generator. The next unpaused FixedUpdate
 * routes actionType 1 or 2, then queueType 0 or 1, to a routine that places a single fighter at z
 * = 10 and stops generating in that same step. Queue 0 puts the fighter on the left at x = -0.7
 * and queue 1 on the right at x = 0.7, for either action type.
 */
using QFramework;
using UnityEngine;

public class Enemy4GeneratorController : EnemyGeneratorController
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
    /// Builds a key from the three numbers: enemyType 4, actionType 2 and colorType 0 give "4_2_0"
    /// and the Enemy4_2_0 prefab. The instance goes under the map's enemy container with the stage
    /// life rate applied.
    /// </summary>
    private GameObject GetEnemyMod(int enemyType, int actionType, int colorType)
    {
        GameObject enemyMod = null;
        switch (enemyType + "_" + actionType + "_" + colorType)
        {
            case "4_1_0":
                //编队战机1
                enemyMod = PoolManager.Instance.GetObject("Prefabs/Enemy/Enemy4/Enemy4_1_0");
                enemyMod.transform.SetParent(MapManager.Instance.enemyContainer);
                break;
            case "4_2_0":
                //编队战机2
                enemyMod = PoolManager.Instance.GetObject("Prefabs/Enemy/Enemy4/Enemy4_2_0");
                enemyMod.transform.SetParent(MapManager.Instance.enemyContainer);
                break;
        }
        enemyMod.GetComponent<EnemyController>().SetLifeRate(StageManager.Instance.enemyLifeRate);
        return enemyMod;
    }

    /* 初始化参数并开始生成敌人 */
    public override void GenerateEnemy(int enemyType, int actionType, int queueType, int colorType = 0)
    {
        // Kept on fields because FixedUpdate uses them on a later physics step.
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
        // A paused stage defers the single spawn until it resumes.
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
            case 1:
                Generate1(generateFrameCount);
                break;
            case 2:
                Generate2(generateFrameCount);
                break;
        }
        // Every routine here stops on its first call, so this increment never affects when
        // anything spawns.
        generateFrameCount += 1;
    }

    /* 编队战机1 */
    private void Generate1(int generateFrameCount)
    {
        if (!isGenerating)
        {
            return;
        }
        // queueType picks the side: 0 is left and 1 is right.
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
        var enemyMod = GetEnemyMod(enemyType, actionType, colorType);
        // Places the fighter in the left slot of the pair, at z = 10.
        enemyMod.transform.position = new Vector3(-0.7f, 2, 10);
        enemyMod.transform.rotation = Quaternion.LookRotation(transform.forward);
        StopGenerate();
    }
    private void Generate1_1(int generateFrameCount)
    {
        var enemyMod = GetEnemyMod(enemyType, actionType, colorType);
        // Places the fighter in the right slot; two requests with queueType 0 and 1 form a
        // side-by-side pair.
        enemyMod.transform.position = new Vector3(0.7f, 2, 10);
        enemyMod.transform.rotation = Quaternion.LookRotation(transform.forward);
        StopGenerate();
    }

    /* 编队战机2 */
    private void Generate2(int generateFrameCount)
    {
        if (!isGenerating)
        {
            return;
        }
        switch (queueType)
        {
            case 0:
                Generate2_0(generateFrameCount);
                break;
            case 1:
                Generate2_1(generateFrameCount);
                break;
        }
    }
    private void Generate2_0(int generateFrameCount)
    {
        var enemyMod = GetEnemyMod(enemyType, actionType, colorType);
        // Uses the same left slot as Generate1_0; only the prefab differs.
        enemyMod.transform.position = new Vector3(-0.7f, 2, 10);
        enemyMod.transform.rotation = Quaternion.LookRotation(transform.forward);
        StopGenerate();
    }
    private void Generate2_1(int generateFrameCount)
    {
        var enemyMod = GetEnemyMod(enemyType, actionType, colorType);
        // Uses the same right slot as Generate1_1.
        enemyMod.transform.position = new Vector3(0.7f, 2, 10);
        enemyMod.transform.rotation = Quaternion.LookRotation(transform.forward);
        StopGenerate();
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
