/*
 * Spawns one Boss6 enemy per request. GenerateEnemy saves the enemy, action, queue and color
 * values and arms the generator, and the next unpaused FixedUpdate routes through Generate1 to
 * Generate1_0 or Generate1_1 depending on the queue type. Each of those fetches a pooled prefab
 * from GetEnemyMod, sets it at this generator's position and heading, and calls StopGenerate, so a
 * handled request yields one enemy.
 */
using QFramework;
using UnityEngine;

public class Boss6GeneratorController : EnemyGeneratorController
{
    private int queueType = (int)QueueType.MiddleEnemy;

    private Vector3 randomGeneratePosition;

    private int enemyType;
    private int actionType;
    private int colorType;
    private int generateFrameCount;

    // Start is called before the first frame update
    void Start()
    {

    }

    private void OnEnable()
    {
        QMsgDispatcher.RegisterLogicMsg(this, QMsgType.GamePause, this.OnPause);
        QMsgDispatcher.RegisterLogicMsg(this, QMsgType.GameResume, this.OnResume);

    }

    public override void OnPause(params object[] paramList)
    {
    }

    public override void OnResume(params object[] paramList)
    {
    }

    GameObject GetEnemyMod(int enemyType, int actionType, int colorType)
    {
        GameObject obj = null;
        // Example: enemyType 10006, actionType 1 and colorType 0 concatenate to "10006_1_0", which
        // picks the Boss6_1_0 prefab.
        string key = "" + enemyType + "_" + actionType + "_" + colorType;
        if (key == "10006_1_0")
        {
            obj = PoolManager.Instance.GetObject("Prefabs/Enemy/Boss6/Boss6_1_0");
            obj.transform.SetParent(MapManager.Instance.enemyContainer);
        }
        else if (key == "10006_1_1")
        {
            obj = PoolManager.Instance.GetObject("Prefabs/Enemy/Boss6/Boss6_1_1");
            obj.transform.SetParent(MapManager.Instance.enemyContainer);
        }
        else if (key == "10006_1_2")
        {
            obj = PoolManager.Instance.GetObject("Prefabs/Enemy/Boss6/Boss6_1_2");
            obj.transform.SetParent(MapManager.Instance.enemyContainer);
        }
        // Only the three keys above assign obj, so any other combination arrives here with obj
        // null; callers must pass one of those three.
        EnemyController enemyController = obj.GetComponent<EnemyController>();
        // Each pooled boss gets the stage's current bossLifeRate here, before it is returned for
        // placement.
        enemyController.SetLifeRate(StageManager.Instance.bossLifeRate);

        return obj;
    }

    public override void GenerateEnemy(int enemyType, int actionType, int queueType, int colorType = 0)
    {
        this.queueType = queueType;
        this.enemyType = enemyType;
        this.actionType = actionType;
        this.colorType = colorType;
        StartGenerate();
    }

    void StartGenerate()
    {
        generateFrameCount = 0;
        isGenerating = true;
    }

    /// <summary>
    /// The spawn methods call this right after placing their enemy, and outside callers can use it
    /// to abandon a request before it spawns.
    /// </summary>
    public override void StopGenerate()
    {
        this.generateFrameCount = 0;
        isGenerating = false;
    }
    void FixedUpdate()
    {
        // Exiting before the increment means a paused stage neither spawns nor advances the
        // counter.
        if (StageManager.Instance.isPause)
        {
            return;
        }
        if (!isGenerating)
        {
            return;
        }
        // Generate1 is the only handled action. With any other actionType the generator stays
        // armed and the counter keeps growing with no spawn.
        switch (this.actionType)
        {
            case (int)ActionType.Generate1:
                Generate1(generateFrameCount);
                break;
        }
        // StopGenerate already reset the counter to 0 on a spawn step, so it ends at 1 here until
        // StartGenerate clears it.
        this.generateFrameCount++;
    }

    private void Generate1(int generateFrameCount)
    {
        if (!isGenerating)
        {
            return;
        }
        // A queue type outside SmallEnemy and MiddleEnemy matches no case, so the request stays
        // armed and spawns nothing.
        switch (this.queueType)
        {
            case (int)QueueType.SmallEnemy:
                Generate1_0(generateFrameCount);
                break;
            case (int)QueueType.MiddleEnemy:
                Generate1_1(generateFrameCount);
                break;
        }
    }
    /// <summary>
    /// 一个小号独立敌机
    /// </summary>
    private void Generate1_0(int generateFrameCount)
    {
        GameObject newSmallEnemy = GetEnemyMod(this.enemyType, this.actionType, this.colorType);
        newSmallEnemy.transform.position = this.transform.position;
        // The heading comes from the generator's forward with world up, so the enemy does not take
        // on the generator's roll.
        newSmallEnemy.transform.rotation = Quaternion.LookRotation(this.transform.forward);
        EnemyController enemyController = newSmallEnemy.GetComponent<EnemyController>();
        StopGenerate();
    }

    /// <summary>
    /// 1个 小型group 敌机
    /// </summary>
    private void Generate1_1(int generateFrameCount)
    {
        GameObject newEnemy = GetEnemyMod(this.enemyType, this.actionType, this.colorType);
        newEnemy.transform.position = this.transform.position;
        newEnemy.transform.rotation = Quaternion.LookRotation(this.transform.forward);
        EnemyController enemyController = newEnemy.GetComponent<EnemyController>();
        StopGenerate();
    }


    void OnDisable()
    {
        //unregister all events
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.GamePause, this.OnPause);
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.GameResume, this.OnResume);
    }

    void OnDestroy()
    {
        //unregister all events
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.GamePause, this.OnPause);
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.GameResume, this.OnResume);
    }
}
