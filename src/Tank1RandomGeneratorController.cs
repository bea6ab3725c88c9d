/*
 * Spawns ground tanks like Tank1GeneratorController, but each spawn picks a prefab path at random
 * from the public tankDirList instead of using tankDir. GenerateEnemy arms it with a generateType.
 * Each unpaused FixedUpdate step calls type 0, which spawns one tank at the generator's position
 * and stops, or type 1, which spawns three tanks at a fixed point 100 steps apart; the step
 * counter then advances. Tanks are parented under the TankContainer child of the generator's
 * grandparent.
 */
using System.Collections.Generic;
using UnityEngine;
using QFramework;

/* 地面坦克1-1随机生成 */
public class Tank1RandomGeneratorController : TankGeneratorController
{
    private Transform cube;
    /// <summary>
    /// Pool paths to choose from; the list needs at least one entry for GetEnemyMod to pick from.
    /// </summary>
    public List<string> tankDirList;

    /* 随机生成的位置 */
    private Vector3 randomGeneratePosition;

    /* 生成坦克类型 */
    private int generateType;

    private int generateFrameCount;
    private void Start()
    {
        cube = CustomExtendMethod.GetChildByName(transform, "Cube");
        cube.gameObject.SetActive(false);
    }
    private void OnEnable()
    {
        QMsgDispatcher.RegisterLogicMsg(this, QMsgType.GamePause, OnPause);
        QMsgDispatcher.RegisterLogicMsg(this, QMsgType.GameResume, OnResume);
        // Every enable starts idle, so an earlier unfinished run does not continue.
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
        // The int overload of Random.Range excludes its upper bound, so with three paths v is 0, 1
        // or 2 with equal chance.
        int v = Random.Range(0, tankDirList.Count);
        string dir = tankDirList[v];
        GameObject enemyMod = PoolManager.Instance.GetObject(dir);
        // Requires the generator to sit two levels below the object that owns TankContainer.
        enemyMod.transform.SetParent(CustomExtendMethod.GetChildByName(transform.parent.parent, "TankContainer"));
        // Overrides the scale compensation that SetParent applies, giving the tank the container's
        // scale.
        enemyMod.transform.localScale = Vector3.one;
        enemyMod.GetComponent<EnemyController>().SetLifeRate(StageManager.Instance.enemyLifeRate);
        return enemyMod;
    }

    /* 初始化参数并开始生成敌人 */
    public override void GenerateEnemy(int generateType = 0)
    {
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
        // Type 0 spawns on the generator itself, then stops in the same step.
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
        // Spawns at steps 0, 100 and 200, with a fresh random prefab each time, and stops at step
        // 201.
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
