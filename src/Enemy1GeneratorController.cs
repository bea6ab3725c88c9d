/*
 * Spawns waves of pooled Enemy1 prefabs on a fixed-tick schedule. GenerateEnemy stores the enemy,
 * action, queue and color types in fields, and StartGenerate then zeroes a tick counter and sets
 * isGenerating. Each unpaused FixedUpdate routes on actionType to a GenerateN method, which routes
 * on queueType to a GenerateN_M pattern. That pattern spawns enemies at set counter values and
 * then calls StopGenerate. GetEnemyMod turns the three type numbers into a prefab path, takes an
 * instance from PoolManager, parents it under the map's enemy container and applies the stage's
 * life rate. A new GenerateEnemy call replaces the stored types and restarts the counter, so it
 * cuts short any wave still running.
 */
using QFramework;
using UnityEngine;

public class Enemy1GeneratorController : EnemyGeneratorController
{
    /// <summary>
    /// Chooses the spawn pattern inside the action group. The starting value of 1 holds only until
    /// GenerateEnemy overwrites it.
    /// </summary>
    int queueType = 1;
    /// <summary>
    /// Shared spawn point for queueType 1 and 3. GenerateEnemy picks it once per request, so Generate5_3
    /// places every enemy of its wave at the same spot. Generate5_4 picks a new point before each
    /// spawn.
    /// </summary>
    Vector3 randomGeneratePosition;
    /// <summary>
    /// These type numbers come from the latest GenerateEnemy call. Every GenerateN_M method passes
    /// these fields, not its own arguments, to GetEnemyMod. actionType also picks the GenerateN
    /// branch in FixedUpdate.
    /// </summary>
    int enemyType = 0;
    int actionType = 0;
    int colorType = 0;

    // Start is called before the first frame update
    void Start()
    {
    }

    /// <summary>
    /// Listens for the pause and resume messages while the object is enabled. OnDisable and
    /// OnDestroy remove the same two listeners.
    /// </summary>
    void OnEnable()
    {
        //QFramework消息监听
        QMsgDispatcher.RegisterLogicMsg(this, QMsgType.GamePause, OnPause);
        QMsgDispatcher.RegisterLogicMsg(this, QMsgType.GameResume, OnResume);
    }

    /// <summary>
    /// Both handlers are empty. During a pause, spawning is held because FixedUpdate polls
    /// StageManager.Instance.isPause, not because of these messages.
    /// </summary>
    public override void OnPause(params object[] paramList)
    {
    }

    public override void OnResume(params object[] paramList)
    {
    }

    /// <summary>
    /// Maps a type triple to a pooled prefab. For example, (1, 5, 0) builds the key "1_5_0" and
    /// loads Prefabs/Enemy/Enemy1/Enemy1_5_0. The switch only covers enemyType 1, colorType 0 and
    /// actionType 1, 2, 3, 5, 6 or 7, so callers must stay within those six combinations. The
    /// parameters shadow the fields of the same names.
    /// </summary>
    GameObject GetEnemyMod(int enemyType, int actionType, int colorType)
    {
        GameObject enemy = null;
        string str = enemyType + "_" + actionType + "_" + colorType;
        switch (str)
        {
            case "1_1_0":
                enemy = PoolManager.Instance.GetObject("Prefabs/Enemy/Enemy1/Enemy1_1_0");
                // The enemy is parented under the shared container before the caller sets its
                // world position, so where it ends up does not depend on the container's
                // transform.
                enemy.transform.SetParent(MapManager.Instance.enemyContainer);
                break;
            case "1_2_0":
                enemy = PoolManager.Instance.GetObject("Prefabs/Enemy/Enemy1/Enemy1_2_0");
                enemy.transform.SetParent(MapManager.Instance.enemyContainer);
                break;
            case "1_3_0":
                enemy = PoolManager.Instance.GetObject("Prefabs/Enemy/Enemy1/Enemy1_3_0");
                enemy.transform.SetParent(MapManager.Instance.enemyContainer);
                break;
            case "1_5_0":
                enemy = PoolManager.Instance.GetObject("Prefabs/Enemy/Enemy1/Enemy1_5_0");
                enemy.transform.SetParent(MapManager.Instance.enemyContainer);
                break;
            case "1_6_0":
                enemy = PoolManager.Instance.GetObject("Prefabs/Enemy/Enemy1/Enemy1_6_0");
                enemy.transform.SetParent(MapManager.Instance.enemyContainer);
                break;
            case "1_7_0":
                enemy = PoolManager.Instance.GetObject("Prefabs/Enemy/Enemy1/Enemy1_7_0");
                enemy.transform.SetParent(MapManager.Instance.enemyContainer);
                break;
        }
        // The stage's life rate is read when the enemy is spawned and passed to its
        // EnemyController, once for each enemy taken from the pool.
        enemy.GetComponent<EnemyController>().SetLifeRate(StageManager.Instance.enemyLifeRate);
        return enemy;
    }

    /// <summary>
    /// Callers start a wave here. colorType defaults to 0, the only color in the prefab table. The
    /// arguments are copied into the fields before StartGenerate, because every pattern reads the
    /// fields on later ticks rather than these parameters.
    /// </summary>
    public override void GenerateEnemy(int enemyType, int actionType, int queueType, int colorType = 0)
    {
        this.queueType = queueType;
        this.enemyType = enemyType;
        this.actionType = actionType;
        this.colorType = colorType;
        // The random point is picked here only for queueType 1 and 3. Generate5_3 uses it for every
        // spawn, so the whole wave lines up in one column that is up to 1.5 units to either side
        // of the spawner.
        if (queueType == 1 || queueType == 3)
        {
            float randomGeneratePositionX = UnityEngine.Random.Range(-1.5f, 1.5f);
            randomGeneratePosition = this.transform.position + new UnityEngine.Vector3(randomGeneratePositionX, 0, 0);
        }
        // Zeroing the counter means a wave started while another is running begins again at tick 0
        // with the new types.
        StartGenerate();
    }
    /// <summary>
    /// Counts the FixedUpdate ticks in which generation ran since StartGenerate. Paused ticks
    /// return before the increment, so a pause delays the remaining spawns instead of skipping
    /// them.
    /// </summary>
    int generateFrameCount = 0;

    void StartGenerate()
    {
        generateFrameCount = 0;
        isGenerating = true;
    }

    /// <summary>
    /// Clearing isGenerating ends the wave. Each pattern calls this on the first tick after its
    /// last spawn, and the counter is reset as well.
    /// </summary>
    public override void StopGenerate()
    {
        generateFrameCount = 0;
        isGenerating = false;
    }

    /// <summary>
    /// Drives every wave. The pause and isGenerating checks return before the counter increments.
    /// The increment comes after dispatch, so the first generating tick is seen as 0. An actionType
    /// with no case here, such as 4, spawns nothing, but the counter still advances.
    /// </summary>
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
        switch (actionType)
        {
            case 1://左方
                Generate1(generateFrameCount);
                break;
            case 2://右方
                Generate2(generateFrameCount);
                break;
            case 3://对着英雄
                Generate3(generateFrameCount);
                break;
            case 5://屏幕
                Generate5(generateFrameCount);
                break;
            case 6://屏幕-普通
                Generate6(generateFrameCount);
                break;
            case 7://屏幕-中级
                Generate7(generateFrameCount);
                break;
        }
        generateFrameCount++;
    }

    /// <summary>
    /// Routes the left-side group by queueType. A queueType other than 0 or 1 matches no case,
    /// spawns nothing and never reaches StopGenerate. In that case isGenerating stays true until
    /// StopGenerate is called from outside.
    /// </summary>
    void Generate1(int generateFrameCount)
    {
        if (!isGenerating)
        {
            return;
        }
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

    /// <summary>
    /// Places one enemy at the fixed world point (-3, 2, 2.5), then stops on that same first tick.
    /// </summary>
    void Generate1_0(int generateFrameCount)
    {
        GameObject enemy = GetEnemyMod(enemyType, actionType, colorType);
        enemy.transform.position = new Vector3(-3f, 2f, 2.5f);
        // LookRotation of the spawner's forward vector gives the enemy the spawner's facing, with
        // world up as its up axis. Every pattern in this class sets rotation this way.
        enemy.transform.rotation = Quaternion.LookRotation(this.transform.forward);
        StopGenerate();
    }

    /// <summary>
    /// Spawns five enemies at one fixed point, one every 20 ticks: 0, 20, 40, 60 and 80. queueType
    /// 1 also sets randomGeneratePosition in GenerateEnemy, but this pattern does not read it.
    /// </summary>
    void Generate1_1(int generateFrameCount)
    {
        if (generateFrameCount == 0)
        {
            GameObject enemy = GetEnemyMod(enemyType, actionType, colorType);
            enemy.transform.position = new Vector3(-3f, 2f, 2.5f);
            enemy.transform.rotation = Quaternion.LookRotation(this.transform.forward);
        }
        else if (generateFrameCount == 20)
        {
            GameObject enemy = GetEnemyMod(enemyType, actionType, colorType);
            enemy.transform.position = new Vector3(-3f, 2f, 2.5f);
            enemy.transform.rotation = Quaternion.LookRotation(this.transform.forward);
        }
        else if (generateFrameCount == 40)
        {
            GameObject enemy = GetEnemyMod(enemyType, actionType, colorType);
            enemy.transform.position = new Vector3(-3f, 2f, 2.5f);
            enemy.transform.rotation = Quaternion.LookRotation(this.transform.forward);
        }
        else if (generateFrameCount == 60)
        {
            GameObject enemy = GetEnemyMod(enemyType, actionType, colorType);
            enemy.transform.position = new Vector3(-3f, 2f, 2.5f);
            enemy.transform.rotation = Quaternion.LookRotation(this.transform.forward);
        }
        else if (generateFrameCount == 80)
        {
            GameObject enemy = GetEnemyMod(enemyType, actionType, colorType);
            enemy.transform.position = new Vector3(-3f, 2f, 2.5f);
            enemy.transform.rotation = Quaternion.LookRotation(this.transform.forward);
        }
        // This check comes after the spawn chain, so tick 80 still spawns. Generation then ends on
        // tick 81, the first count above 80.
        if (generateFrameCount > 80)
        {
            StopGenerate();
        }
    }

    /// <summary>
    /// Routes the right-side group the same way Generate1 does. Only queueType 0 and 1 are handled.
    /// </summary>
    void Generate2(int generateFrameCount)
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

    /// <summary>
    /// Mirror of Generate1_0 on the other side: one enemy at (3, 2, 2.5), then stop.
    /// </summary>
    void Generate2_0(int generateFrameCount)
    {
        GameObject enemy = GetEnemyMod(enemyType, actionType, colorType);
        enemy.transform.position = new Vector3(3f, 2f, 2.5f);
        enemy.transform.rotation = Quaternion.LookRotation(this.transform.forward);
        StopGenerate();
    }

    /// <summary>
    /// Mirror of Generate1_1: five enemies at (3, 2, 2.5) on ticks 0, 20, 40, 60 and 80, then stop
    /// on tick 81.
    /// </summary>
    void Generate2_1(int generateFrameCount)
    {
        if (generateFrameCount == 0)
        {
            GameObject enemy = GetEnemyMod(enemyType, actionType, colorType);
            enemy.transform.position = new Vector3(3f, 2f, 2.5f);
            enemy.transform.rotation = Quaternion.LookRotation(this.transform.forward);
        }
        else if (generateFrameCount == 20)
        {
            GameObject enemy = GetEnemyMod(enemyType, actionType, colorType);
            enemy.transform.position = new Vector3(3f, 2f, 2.5f);
            enemy.transform.rotation = Quaternion.LookRotation(this.transform.forward);
        }
        else if (generateFrameCount == 40)
        {
            GameObject enemy = GetEnemyMod(enemyType, actionType, colorType);
            enemy.transform.position = new Vector3(3f, 2f, 2.5f);
            enemy.transform.rotation = Quaternion.LookRotation(this.transform.forward);
        }
        else if (generateFrameCount == 60)
        {
            GameObject enemy = GetEnemyMod(enemyType, actionType, colorType);
            enemy.transform.position = new Vector3(3f, 2f, 2.5f);
            enemy.transform.rotation = Quaternion.LookRotation(this.transform.forward);
        }
        else if (generateFrameCount == 80)
        {
            GameObject enemy = GetEnemyMod(enemyType, actionType, colorType);
            enemy.transform.position = new Vector3(3f, 2f, 2.5f);
            enemy.transform.rotation = Quaternion.LookRotation(this.transform.forward);
        }
        if (generateFrameCount > 80)
        {
            StopGenerate();
        }
    }


    /// <summary>
    /// Routes the group that spawns around the spawner itself. As with the side groups, only
    /// queueType 0 and 1 are handled.
    /// </summary>
    void Generate3(int generateFrameCount)
    {
        if (!isGenerating)
        {
            return;
        }
        switch (queueType)
        {
            case 0:
                Generate3_0(generateFrameCount);
                break;
            case 1:
                Generate3_1(generateFrameCount);
                break;
        }
    }

    /// <summary>
    /// Places one enemy level with the spawner, shifted by a random x in [-1.5, 1.5]. The pick is
    /// made here because queueType 0 skips the pick in GenerateEnemy.
    /// </summary>
    void Generate3_0(int generateFrameCount)
    {
        float randomGeneratePositionX = UnityEngine.Random.Range(-1.5f, 1.5f);
        GameObject enemy = GetEnemyMod(enemyType, actionType, colorType);
        enemy.transform.position = this.transform.position + new UnityEngine.Vector3(randomGeneratePositionX, 0, 0);
        enemy.transform.rotation = Quaternion.LookRotation(this.transform.forward);
        StopGenerate();
    }

    /// <summary>
    /// Builds a widening spread of five enemies. Tick 0 places one at the spawner, tick 20 a pair
    /// at x ±0.8, and tick 40 a pair at ±1.6. Generation stops on tick 41. Separate ifs give the
    /// same result as else-if here, because only one tick value can match per call.
    /// </summary>
    void Generate3_1(int generateFrameCount)
    {
        if (generateFrameCount == 0)
        {
            GameObject enemy = GetEnemyMod(enemyType, actionType, colorType);
            // Offsets are added to the spawner's current position on each spawn tick. If the
            // spawner moves mid-wave, later rows follow it.
            enemy.transform.position = this.transform.position;
            enemy.transform.rotation = Quaternion.LookRotation(this.transform.forward);
        }
        if (generateFrameCount == 20)
        {
            GameObject enemy = GetEnemyMod(enemyType, actionType, colorType);
            enemy.transform.position = this.transform.position + new UnityEngine.Vector3(0.8f, 0, 0);
            enemy.transform.rotation = Quaternion.LookRotation(this.transform.forward);
            // The second enemy of the pair comes from its own GetEnemyMod call, with the mirrored
            // offset.
            GameObject enemy1 = GetEnemyMod(enemyType, actionType, colorType);
            enemy1.transform.position = this.transform.position + new UnityEngine.Vector3(-0.8f, 0, 0);
            enemy1.transform.rotation = Quaternion.LookRotation(this.transform.forward);
        }
        if (generateFrameCount == 40)
        {
            GameObject enemy = GetEnemyMod(enemyType, actionType, colorType);
            enemy.transform.position = this.transform.position + new UnityEngine.Vector3(1.6f, 0, 0);
            enemy.transform.rotation = Quaternion.LookRotation(this.transform.forward);
            GameObject enemy1 = GetEnemyMod(enemyType, actionType, colorType);
            enemy1.transform.position = this.transform.position + new UnityEngine.Vector3(-1.6f, 0, 0);
            enemy1.transform.rotation = Quaternion.LookRotation(this.transform.forward);
        }
        if (generateFrameCount > 40)
        {
            StopGenerate();
        }
    }

    //屏幕-低级
    void Generate5(int generateFrameCount)
    {
        if (!isGenerating)
        {
            return;
        }
        // This screen group handles queueType 0 through 5, while the other groups handle only 0
        // and 1.
        switch (queueType)
        {
            case 0:
                Generate5_0(generateFrameCount);
                break;
            case 1:
                Generate5_1(generateFrameCount);
                break;
            case 2:
                Generate5_2(generateFrameCount);
                break;
            case 3:
                // Uses the single point chosen in GenerateEnemy, which fills
                // randomGeneratePosition whenever queueType is 1 or 3, so each such wave gets a
                // freshly picked point.
                Generate5_3(generateFrameCount);//中间随机间隔30帧
                break;
            case 4:
                Generate5_4(generateFrameCount);//单个随机间隔30帧
                break;
            case 5:
                Generate5_5(generateFrameCount);
                break;
        }
    }



    //屏幕-低级
    void Generate5_0(int generateFrameCount)
    {
        // Same single random placement as Generate3_0, with the prefab chosen by this actionType.
        float randomGeneratePositionX = UnityEngine.Random.Range(-1.5f, 1.5f);
        GameObject enemy = GetEnemyMod(enemyType, actionType, colorType);
        enemy.transform.position = this.transform.position + new UnityEngine.Vector3(randomGeneratePositionX, 0, 0);
        enemy.transform.rotation = Quaternion.LookRotation(this.transform.forward);
        StopGenerate();
    }

    /// <summary>
    /// Spawns three enemies 30 ticks apart at x +1 from the spawner, then stops on tick 61. The
    /// offset is applied to the spawner's position at each spawn tick.
    /// </summary>
    void Generate5_1(int generateFrameCount)
    {
        if (generateFrameCount == 0)
        {
            GameObject enemy = GetEnemyMod(enemyType, actionType, colorType);
            enemy.transform.position = this.transform.position + new UnityEngine.Vector3(1f, 0, 0);
            enemy.transform.rotation = Quaternion.LookRotation(this.transform.forward);
        }
        else if (generateFrameCount == 30)
        {
            GameObject enemy = GetEnemyMod(enemyType, actionType, colorType);
            enemy.transform.position = this.transform.position + new UnityEngine.Vector3(1f, 0, 0);
            enemy.transform.rotation = Quaternion.LookRotation(this.transform.forward);
        }
        else if (generateFrameCount == 60)
        {
            GameObject enemy = GetEnemyMod(enemyType, actionType, colorType);
            enemy.transform.position = this.transform.position + new UnityEngine.Vector3(1f, 0, 0);
            enemy.transform.rotation = Quaternion.LookRotation(this.transform.forward);
        }
        if (generateFrameCount > 60)
        {
            StopGenerate();
        }
    }

    /// <summary>
    /// Mirror of Generate5_1 at x -1: spawns on ticks 0, 30 and 60, then stops on tick 61.
    /// </summary>
    void Generate5_2(int generateFrameCount)
    {
        if (generateFrameCount == 0)
        {
            GameObject enemy = GetEnemyMod(enemyType, actionType, colorType);
            enemy.transform.position = this.transform.position + new UnityEngine.Vector3(-1f, 0, 0);
            enemy.transform.rotation = Quaternion.LookRotation(this.transform.forward);
        }
        else if (generateFrameCount == 30)
        {
            GameObject enemy = GetEnemyMod(enemyType, actionType, colorType);
            enemy.transform.position = this.transform.position + new UnityEngine.Vector3(-1f, 0, 0);
            enemy.transform.rotation = Quaternion.LookRotation(this.transform.forward);
        }
        else if (generateFrameCount == 60)
        {
            GameObject enemy = GetEnemyMod(enemyType, actionType, colorType);
            enemy.transform.position = this.transform.position + new UnityEngine.Vector3(-1f, 0, 0);
            enemy.transform.rotation = Quaternion.LookRotation(this.transform.forward);
        }
        if (generateFrameCount > 60)
        {
            StopGenerate();
        }
    }

    /// <summary>
    /// Spawns five enemies on ticks 0, 30, 60, 90 and 120 at the stored point, then stops on tick
    /// 121. The point is stored, not recomputed, so a spawner that moves during the wave does not
    /// shift the column.
    /// </summary>
    void Generate5_3(int generateFrameCount)
    {
        if (generateFrameCount == 0)
        {
            GameObject enemy = GetEnemyMod(enemyType, actionType, colorType);
            enemy.transform.position = randomGeneratePosition;
            enemy.transform.rotation = Quaternion.LookRotation(this.transform.forward);
        }
        else if (generateFrameCount == 30)
        {
            GameObject enemy = GetEnemyMod(enemyType, actionType, colorType);
            enemy.transform.position = randomGeneratePosition;
            enemy.transform.rotation = Quaternion.LookRotation(this.transform.forward);
        }
        else if (generateFrameCount == 60)
        {
            GameObject enemy = GetEnemyMod(enemyType, actionType, colorType);
            enemy.transform.position = randomGeneratePosition;
            enemy.transform.rotation = Quaternion.LookRotation(this.transform.forward);
        }
        else if (generateFrameCount == 90)
        {
            GameObject enemy = GetEnemyMod(enemyType, actionType, colorType);
            enemy.transform.position = randomGeneratePosition;
            enemy.transform.rotation = Quaternion.LookRotation(this.transform.forward);
        }
        else if (generateFrameCount == 120)
        {
            GameObject enemy = GetEnemyMod(enemyType, actionType, colorType);
            enemy.transform.position = randomGeneratePosition;
            enemy.transform.rotation = Quaternion.LookRotation(this.transform.forward);
        }
        if (generateFrameCount > 120)
        {
            StopGenerate();
        }
    }

    /// <summary>
    /// Five enemies 30 ticks apart, each at a freshly picked random x within ±1.5 of the spawner.
    /// The pick overwrites randomGeneratePosition, but a later Generate5_3 wave picks its own point
    /// in GenerateEnemy.
    /// </summary>
    void Generate5_4(int generateFrameCount)
    {
        // Each spawn tick pairs a fresh pick with the spawn, so successive x offsets are
        // independent, for example 0.7, then -1.2, then 0.1.
        if (generateFrameCount == 0)
        {
            float randomGeneratePositionX = UnityEngine.Random.Range(-1.5f, 1.5f);
            randomGeneratePosition = this.transform.position + new UnityEngine.Vector3(randomGeneratePositionX, 0, 0);

            GameObject enemy = GetEnemyMod(enemyType, actionType, colorType);
            enemy.transform.position = randomGeneratePosition;
            enemy.transform.rotation = Quaternion.LookRotation(this.transform.forward);
        }
        else if (generateFrameCount == 30)
        {
            float randomGeneratePositionX = UnityEngine.Random.Range(-1.5f, 1.5f);
            randomGeneratePosition = this.transform.position + new UnityEngine.Vector3(randomGeneratePositionX, 0, 0);

            GameObject enemy = GetEnemyMod(enemyType, actionType, colorType);
            enemy.transform.position = randomGeneratePosition;
            enemy.transform.rotation = Quaternion.LookRotation(this.transform.forward);
        }
        else if (generateFrameCount == 60)
        {
            float randomGeneratePositionX = UnityEngine.Random.Range(-1.5f, 1.5f);
            randomGeneratePosition = this.transform.position + new UnityEngine.Vector3(randomGeneratePositionX, 0, 0);

            GameObject enemy = GetEnemyMod(enemyType, actionType, colorType);
            enemy.transform.position = randomGeneratePosition;
            enemy.transform.rotation = Quaternion.LookRotation(this.transform.forward);
        }
        else if (generateFrameCount == 90)
        {
            float randomGeneratePositionX = UnityEngine.Random.Range(-1.5f, 1.5f);
            randomGeneratePosition = this.transform.position + new UnityEngine.Vector3(randomGeneratePositionX, 0, 0);

            GameObject enemy = GetEnemyMod(enemyType, actionType, colorType);
            enemy.transform.position = randomGeneratePosition;
            enemy.transform.rotation = Quaternion.LookRotation(this.transform.forward);
        }
        else if (generateFrameCount == 120)
        {
            float randomGeneratePositionX = UnityEngine.Random.Range(-1.5f, 1.5f);
            randomGeneratePosition = this.transform.position + new UnityEngine.Vector3(randomGeneratePositionX, 0, 0);

            GameObject enemy = GetEnemyMod(enemyType, actionType, colorType);
            enemy.transform.position = randomGeneratePosition;
            enemy.transform.rotation = Quaternion.LookRotation(this.transform.forward);
        }
        if (generateFrameCount > 120)
        {
            StopGenerate();
        }
    }

    /// <summary>
    /// Same widening five-enemy layout as Generate3_1, reached through actionType 5 with queueType
    /// 5. It stops on tick 41.
    /// </summary>
    void Generate5_5(int generateFrameCount)
    {
        if (generateFrameCount == 0)
        {
            GameObject enemy = GetEnemyMod(enemyType, actionType, colorType);
            enemy.transform.position = this.transform.position;
            enemy.transform.rotation = Quaternion.LookRotation(this.transform.forward);
        }
        if (generateFrameCount == 20)
        {
            GameObject enemy = GetEnemyMod(enemyType, actionType, colorType);
            enemy.transform.position = this.transform.position + new UnityEngine.Vector3(0.8f, 0, 0);
            enemy.transform.rotation = Quaternion.LookRotation(this.transform.forward);
            GameObject enemy1 = GetEnemyMod(enemyType, actionType, colorType);
            enemy1.transform.position = this.transform.position + new UnityEngine.Vector3(-0.8f, 0, 0);
            enemy1.transform.rotation = Quaternion.LookRotation(this.transform.forward);
        }
        if (generateFrameCount == 40)
        {
            GameObject enemy = GetEnemyMod(enemyType, actionType, colorType);
            enemy.transform.position = this.transform.position + new UnityEngine.Vector3(1.6f, 0, 0);
            enemy.transform.rotation = Quaternion.LookRotation(this.transform.forward);
            GameObject enemy1 = GetEnemyMod(enemyType, actionType, colorType);
            enemy1.transform.position = this.transform.position + new UnityEngine.Vector3(-1.6f, 0, 0);
            enemy1.transform.rotation = Quaternion.LookRotation(this.transform.forward);
        }
        if (generateFrameCount > 40)
        {
            StopGenerate();
        }
    }

    /// <summary>
    /// Routes actionType 6. Only queueType 0 and 1 are handled, as in the side groups.
    /// </summary>
    void Generate6(int generateFrameCount)
    {
        if (!isGenerating)
        {
            return;
        }
        switch (queueType)
        {
            case 0:
                Generate6_0(generateFrameCount);
                break;
            case 1:
                Generate6_1(generateFrameCount);
                break;
        }
    }

    /// <summary>
    /// Same placement as Generate1_0 at (-3, 2, 2.5). Only the prefab differs, because GetEnemyMod
    /// picks Enemy1_6_0 from actionType 6.
    /// </summary>
    void Generate6_0(int generateFrameCount)
    {
        GameObject enemy = GetEnemyMod(enemyType, actionType, colorType);
        enemy.transform.position = new Vector3(-3f, 2f, 2.5f);
        enemy.transform.rotation = Quaternion.LookRotation(this.transform.forward);
        StopGenerate();
    }

    /// <summary>
    /// Same five-spawn, 20-tick schedule as Generate1_1 at (-3, 2, 2.5), using the actionType 6
    /// prefab and stopping on tick 81.
    /// </summary>
    void Generate6_1(int generateFrameCount)
    {
        if (generateFrameCount == 0)
        {
            GameObject enemy = GetEnemyMod(enemyType, actionType, colorType);
            enemy.transform.position = new Vector3(-3f, 2f, 2.5f);
            enemy.transform.rotation = Quaternion.LookRotation(this.transform.forward);
        }
        else if (generateFrameCount == 20)
        {
            GameObject enemy = GetEnemyMod(enemyType, actionType, colorType);
            enemy.transform.position = new Vector3(-3f, 2f, 2.5f);
            enemy.transform.rotation = Quaternion.LookRotation(this.transform.forward);
        }
        else if (generateFrameCount == 40)
        {
            GameObject enemy = GetEnemyMod(enemyType, actionType, colorType);
            enemy.transform.position = new Vector3(-3f, 2f, 2.5f);
            enemy.transform.rotation = Quaternion.LookRotation(this.transform.forward);
        }
        else if (generateFrameCount == 60)
        {
            GameObject enemy = GetEnemyMod(enemyType, actionType, colorType);
            enemy.transform.position = new Vector3(-3f, 2f, 2.5f);
            enemy.transform.rotation = Quaternion.LookRotation(this.transform.forward);
        }
        else if (generateFrameCount == 80)
        {
            GameObject enemy = GetEnemyMod(enemyType, actionType, colorType);
            enemy.transform.position = new Vector3(-3f, 2f, 2.5f);
            enemy.transform.rotation = Quaternion.LookRotation(this.transform.forward);
        }
        if (generateFrameCount > 80)
        {
            StopGenerate();
        }
    }


    /// <summary>
    /// Routes actionType 7. Only queueType 0 and 1 are handled.
    /// </summary>
    void Generate7(int generateFrameCount)
    {
        if (!isGenerating)
        {
            return;
        }
        switch (queueType)
        {
            case 0:
                Generate7_0(generateFrameCount);
                break;
            case 1:
                Generate7_1(generateFrameCount);
                break;
        }
    }

    /// <summary>
    /// Same placement as Generate2_0 at (3, 2, 2.5), with the Enemy1_7_0 prefab chosen from
    /// actionType 7.
    /// </summary>
    void Generate7_0(int generateFrameCount)
    {
        GameObject enemy = GetEnemyMod(enemyType, actionType, colorType);
        enemy.transform.position = new Vector3(3f, 2f, 2.5f);
        enemy.transform.rotation = Quaternion.LookRotation(this.transform.forward);
        StopGenerate();
    }

    /// <summary>
    /// Same five-spawn, 20-tick schedule as Generate2_1 at (3, 2, 2.5), using the actionType 7
    /// prefab and stopping on tick 81.
    /// </summary>
    void Generate7_1(int generateFrameCount)
    {
        if (generateFrameCount == 0)
        {
            GameObject enemy = GetEnemyMod(enemyType, actionType, colorType);
            enemy.transform.position = new Vector3(3f, 2f, 2.5f);
            enemy.transform.rotation = Quaternion.LookRotation(this.transform.forward);
        }
        else if (generateFrameCount == 20)
        {
            GameObject enemy = GetEnemyMod(enemyType, actionType, colorType);
            enemy.transform.position = new Vector3(3f, 2f, 2.5f);
            enemy.transform.rotation = Quaternion.LookRotation(this.transform.forward);
        }
        else if (generateFrameCount == 40)
        {
            GameObject enemy = GetEnemyMod(enemyType, actionType, colorType);
            enemy.transform.position = new Vector3(3f, 2f, 2.5f);
            enemy.transform.rotation = Quaternion.LookRotation(this.transform.forward);
        }
        else if (generateFrameCount == 60)
        {
            GameObject enemy = GetEnemyMod(enemyType, actionType, colorType);
            enemy.transform.position = new Vector3(3f, 2f, 2.5f);
            enemy.transform.rotation = Quaternion.LookRotation(this.transform.forward);
        }
        else if (generateFrameCount == 80)
        {
            GameObject enemy = GetEnemyMod(enemyType, actionType, colorType);
            enemy.transform.position = new Vector3(3f, 2f, 2.5f);
            enemy.transform.rotation = Quaternion.LookRotation(this.transform.forward);
        }
        if (generateFrameCount > 80)
        {
            StopGenerate();
        }
    }

    /// <summary>
    /// Removes both listeners, so a disabled spawner gets no pause or resume messages. OnEnable
    /// adds them back when it is enabled again.
    /// </summary>
    void OnDisable()
    {
        //QFramework消息取消监听
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.GamePause, OnPause);
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.GameResume, OnResume);
    }

    /// <summary>
    /// Repeats the removal of the two listeners that OnEnable registered, this time on the destroy
    /// path.
    /// </summary>
    void OnDestroy()
    {
        //QFramework消息取消监听
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.GamePause, OnPause);
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.GameResume, OnResume);
    }
}
