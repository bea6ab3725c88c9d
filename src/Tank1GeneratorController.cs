/*
 * Spawns ground tanks from the pooled prefab path in tankDir. GenerateEnemy arms the generator
 * with a generateType, and each unpaused FixedUpdate calls the matching routine with a
 * physics-step counter that it then advances. Type 0 spawns one tank at the generator's position
 * and stops; type 1 spawns three tanks at a fixed point, 100 steps apart. Spawned tanks are
 * parented under a TankContainer child of the generator's grandparent.
 */
using UnityEngine;
using QFramework;

/* 地面坦克生成  */
public class Tank1GeneratorController : TankGeneratorController
{
    private Transform cube;

    /* 随机生成的位置 */
    private Vector3 randomGeneratePosition;

    /* 生成坦克类型 */
    private int generateType;

    private int generateFrameCount;
    private void Start()
    {
        // Hides the child named Cube when the component starts.
        cube = CustomExtendMethod.GetChildByName(transform, "Cube");
        cube.gameObject.SetActive(false);
    }
    private void OnEnable()
    {
        QMsgDispatcher.RegisterLogicMsg(this, QMsgType.GamePause, OnPause);
        QMsgDispatcher.RegisterLogicMsg(this, QMsgType.GameResume, OnResume);
        // Each enable begins idle, clearing any run left over from before the object was disabled.
        StopGenerate();
    }
    public override void OnPause(params object[] paramList)
    {
    }
    public override void OnResume(params object[] paramList)
    {
    }
    /* 获取敌人预设体 */
    private GameObject GetEnemyMod()
    {
        GameObject enemyMod = PoolManager.Instance.GetObject(tankDir);
        // The container is looked up by name under transform.parent.parent, so the generator must
        // sit two levels below the object that owns TankContainer.
        enemyMod.transform.SetParent(CustomExtendMethod.GetChildByName(transform.parent.parent, "TankContainer"));
        // SetParent keeps world scale by changing localScale; resetting it to one makes the tank
        // take on the container's scale instead.
        enemyMod.transform.localScale = Vector3.one;
        enemyMod.GetComponent<EnemyController>().SetLifeRate(StageManager.Instance.enemyLifeRate);
        return enemyMod;
    }

    /* 初始化参数并开始生成敌人 */
    public override void GenerateEnemy(int generateType = 0)
    {
        // Setting generateType after arming still works, because FixedUpdate reads it only on the
        // next physics step.
        StartGenerate();
        this.generateType = generateType;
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
        switch (generateType)
        {
            case 0:
                Generate0(generateFrameCount);
                break;
            case 1:
                Generate1(generateFrameCount);
                break;
        }
        generateFrameCount += 1;
    }

    private void Generate0(int generateFrameCount)
    {
        if (!isGenerating)
        {
            return;
        }
        var enemyMod = GetEnemyMod();
        enemyMod.transform.position = transform.position;
        enemyMod.transform.rotation = Quaternion.LookRotation(transform.forward);
        StopGenerate();
    }

    private void Generate1(int generateFrameCount)
    {
        if (!isGenerating)
        {
            return;
        }
        // Spawns three tanks at steps 0, 100 and 200 at the same world point (-3, 2, 2.5); the
        // generator stops at step 201.
        if (generateFrameCount == 0)
        {
            var enemyMod = GetEnemyMod();
            enemyMod.transform.position = new Vector3(-3, 2, 2.5f);
            enemyMod.transform.rotation = Quaternion.LookRotation(transform.forward);
        }
        else if (generateFrameCount == 100)
        {
            var enemyMod = GetEnemyMod();
            enemyMod.transform.position = new Vector3(-3, 2, 2.5f);
            enemyMod.transform.rotation = Quaternion.LookRotation(transform.forward);
        }
        else if (generateFrameCount == 200)
        {
            var enemyMod = GetEnemyMod();
            enemyMod.transform.position = new Vector3(-3, 2, 2.5f);
            enemyMod.transform.rotation = Quaternion.LookRotation(transform.forward);
        }
        if (generateFrameCount > 200)
        {
            StopGenerate();
        }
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
