/*
 * Flies an enemy straight along its local forward axis while its model spins, and handles its
 * damage, death and diamond drops. OnEnable resets health and counters and subscribes to the pause
 * and resume messages. OnDisable and OnDestroy unsubscribe them, so a pooled instance starts fresh
 * each time it is taken out. FixedUpdate moves the enemy and recycles it once it passes z = -5.
 * OnDemage drains life and calls OnDead, which spawns an explosion and 3 or 4 diamonds.
 */
using UnityEngine;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using DG.Tweening;
using JsonFx.Json.Resolvers;
using QFramework;

/// <summary>
/// 敌机的移动方式
/// </summary>
public class Enemy1_5Controller : EnemyController
{


    private string explosionDir = "Prefabs/Effect/SmallEnemyExplosion";//爆炸
    private string diamondDir = "Prefabs/DropItem/Diamond";//能量宝石
    private string bulletDir = "Prefabs/EnemyBullet/EnemyBullet";//子弹
    private Transform modelContainer;//模型
    /// <summary>
    /// Caches the child named ModelContainer so the spin turns only the model, not the transform
    /// that Translate moves.
    /// </summary>
    private void Awake()
    {
        modelContainer = transform.GetChildByName("ModelContainer");
    }

    void Start () {
		
	}

    /// <summary>
    /// 触发
    /// </summary>
    private void OnEnable()
    {
        // Pooled objects are re-enabled rather than re-created, so every per-life value is reset
        // here and not in Awake.
        isDead = false;
        autoAimedMissileCount = 0;
        autoFollowedBulletCount = 0;
        life = lifeMax;
        QMsgDispatcher.RegisterLogicMsg(this, QMsgType.GamePause, OnPause);
        QMsgDispatcher.RegisterLogicMsg(this, QMsgType.GameResume, OnResume);
    }
    /// <summary>
    /// 暂停
    /// </summary>
    /// <param name="paramList"></param>
    public override void OnPause(params object[] paramList)
    {
        
    }
    /// <summary>
    /// 继续
    /// </summary>
    /// <param name="paramList"></param>
    public override void OnResume(params object[] paramList)
    {
        
    }
    /// <summary>
    /// 移动和回收
    /// </summary>
    private void FixedUpdate()
    {
        if (StageManager.Instance.isPause)
        {
            return;
        }
        // Moves speed units per fixed step with no time scaling, so changing the fixed timestep
        // changes the real speed.
        transform.Translate(Vector3.forward * speed);
        if (transform.position.z < -5)
        {
            ReturnGameObject();
        }
        // 10 degrees per step around the model's local z axis, so a full turn takes 36 steps.
        modelContainer.Rotate(Vector3.forward,10.0f);
    }
    /// <summary>
    /// 受伤
    /// </summary>
    public override void OnDemage(int demage)
    {
        // Example: with life 5, a demage of 8 leaves -3, which is clamped to 0 before OnDead runs.
        life -= demage;
        if(life <= 0)
        {
            life = 0;
            OnDead();
        }
    }
    /// <summary>
    /// 死亡
    /// </summary>
    public override void OnDead()
    {
        // The isDead guard stops a second hit from counting the kill or dropping items twice.
        if (isDead)
        {
            return;
        }
        isDead = true;
        //血量为0，消灭一架飞机
        FightPlayerInfoManager.Instance.killEnemyCount++;
        ReturnGameObject();
        GameObject explosionObj = PoolManager.Instance.GetObject(explosionDir);
        explosionObj.transform.SetParent(MapManager.Instance.explosionEffectContainer);
        explosionObj.transform.position = transform.position;
        explosionObj.transform.rotation = Quaternion.identity;

        //创建能量宝石
        diamondCount = Random.Range(3, 5);
        // With int bounds, Random.Range excludes the maximum, so diamondCount is 3 or 4 and
        // randomType picks prefab suffix _0, _1 or _2.
        for (int i = 0; i < diamondCount; i++)
        {
            int randomType = Random.Range(0, 3);
            GameObject diamondObj = PoolManager.Instance.GetObject(diamondDir + "_" + randomType);
            diamondObj.transform.SetParent(MapManager.Instance.itemContainer);
            diamondObj.transform.position = transform.position;
            int randomAngle = Random.Range(0, 360);
            float explosionDistance = Random.Range(0.1f, 0.8f);
            // The target lies on a circle in the XZ plane around the enemy. An angle of 90 gives
            // direction (0, 0, 1), so a distance of 0.5 puts it 0.5 units further along z.
            Vector3 explosionTargetPosition = transform.position + new Vector3(Mathf.Cos(Mathf.Deg2Rad * randomAngle), 0, Mathf.Sin(Mathf.Deg2Rad * randomAngle)) * explosionDistance;
            diamondObj.GetComponent<DiamondController>().SetExplosionTargetPosition(explosionTargetPosition);
            diamondObj.transform.rotation = Quaternion.identity;
        }
    }

    /// <summary>
    /// This matches the registration in OnEnable, so an inactive pooled instance gets no pause or
    /// resume messages.
    /// </summary>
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
