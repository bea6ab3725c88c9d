/*
 * Runs an enemy through three states. It flies in until z drops below 3, then holds still and
 * fires one of three guns chosen by difficulty every fireInterval seconds. Once escapeTime has
 * passed since it was enabled, it flies on, and it is recycled below z = -5. Its model sways ±15
 * degrees around local z throughout. OnDead spawns an explosion and one weapon pickup chosen by a
 * 10/30/60 roll. When the unlocked stage index is 1, both enabling and death send an analytics
 * event.
 */
using System.Collections.Generic;
using UnityEngine;
using QFramework;


/// <summary>
/// 敌机的移动方式
/// </summary>
public class Enemy2_8Controller : EnemyController
{
    private string explosionDir = "Prefabs/Effect/SmallEnemyExplosion";//爆炸
    private string powerDir = "Prefabs/DropItem/PowerItem";//黄色的火力增强
    private string randomPowerDir = "Prefabs/DropItem/RandomPowerItem";//问号的火力增强
    private string powerUpDir = "Prefabs/DropItem/PowerUpItem";//火力升级
    private string powerFullDir = "Prefabs/DropItem/PowerFullItem";//火力满级
    private string bulletDir = "Prefabs/EnemyBullet/EnemyBullet";//子弹
    /// <summary>
    /// Measured from generateTime, which OnEnable sets, so time spent in Enter counts toward it.
    /// </summary>
    public float escapeTime = 3;
    private Transform modelContainer;//模型
    private float generateTime;//创建时间
    /// <summary>
    /// StartFire indexes this list with 0, 1 and 2 for Easy, Normal and Hard, so Hard needs at
    /// least three entries.
    /// </summary>
    public List<EnemyFireGunController> fireGunList;

    public float fireInterval = 2;//发射间隔
    private float lastFireTime;//上一次发射的时间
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
        isDead = false;
        autoAimedMissileCount = 0;
        autoFollowedBulletCount = 0;
        life = lifeMax;
        // Reset on each activation, so a pooled instance starts again in Enter with a fresh escape
        // clock.
        generateTime = Time.time;
        state = EnemyState.Enter;
        QMsgDispatcher.RegisterLogicMsg(this, QMsgType.GamePause, OnPause);
        QMsgDispatcher.RegisterLogicMsg(this, QMsgType.GameResume, OnResume);
        // Sends start_stage_1_boss with one property of value 1, but only when
        // currentUnLockStageIndex equals 1.
        if (DataManager.Instance.currentUnLockStageIndex == 1)
        {
            Dictionary<string, object> properties = new Dictionary<string, object>()
            {
                { "start_stage_1_boss",1 }
            };
            BIManager.Instance.Track(BIEventName.start_stage_1_boss.ToString(), properties);
        }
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
    /// 获取欧拉角度
    /// </summary>
    /// <param name="angle"></param>
    /// <returns></returns>
    private Vector3 GetEulerAngle(Vector3 angle)
    {
        if (angle.z > 180)
        {
            angle.z -= 360;
        }
        return angle;
    }
    private void FixedUpdate()
    {
        if (StageManager.Instance.isPause)
        {
            return;
        }
        //绕z轴旋转
        if (rotateDirection == RotateDirection.Left)
        {
            // 0.6 degrees per step. The ±15 limits give a swing of about 50 steps from one side to
            // the other.
            modelContainer.localRotation *= Quaternion.Euler(0, 0, 0.6f);
            //左边旋转到了最大角度，转变方向
            if (GetEulerAngle(modelContainer.localRotation.eulerAngles).z > 15)
            {
                rotateDirection = RotateDirection.Right;
            }
        }else if (rotateDirection == RotateDirection.Right)
        {
            modelContainer.localRotation *= Quaternion.Euler(0, 0, -0.6f);
            //右边旋转到了最大角度，转变方向
            if (GetEulerAngle(modelContainer.localRotation.eulerAngles).z < -15)
            {
                rotateDirection = RotateDirection.Left;
            }
        }
        // Only Enter and Escape translate the enemy, so it stays in place while in Fight.
        if (state == EnemyState.Enter)
        {
            transform.Translate(Vector3.forward * speed);
            if (transform.position.z < 3)
            {
                state = EnemyState.Fight;
            }
        }else if (state == EnemyState.Fight)
        {
            // lastFireTime is never reset in OnEnable. It starts at 0, so on a fresh instance the
            // first check passes as soon as Time.time exceeds fireInterval.
            if (Time.time - lastFireTime > fireInterval)
            {
                StartFire();
                lastFireTime = Time.time;
            }
            //发射一段时间后开溜
            if (Time.time - generateTime > escapeTime)
            {
                // With the default escapeTime of 3 and fireInterval of 2, a long Enter phase can
                // leave time for at most one volley, or none.
                state = EnemyState.Escape;
            }
        }else if(state == EnemyState.Escape)
        {
            transform.Translate(Vector3.forward * speed);
        }
        // Checked in every state, though in practice only movement in Escape brings z below -5.
        if (transform.position.z < -5)
        {
            ReturnGameObject();
        }
    }
    
    private void StartFire()
    {
        // If enemyDifficult matches none of the three values, no gun fires for that interval.
        if (StageManager.Instance.enemyDifficult == EnemyDifficult.Easy)
        {
            fireGunList[0].StartFire();
        }else if (StageManager.Instance.enemyDifficult == EnemyDifficult.Normal)
        {
            fireGunList[1].StartFire();
        }else if (StageManager.Instance.enemyDifficult == EnemyDifficult.Hard)
        {
            fireGunList[2].StartFire();
        }
    }
    /// <summary>
    /// 受伤
    /// </summary>
    public override void OnDemage(int demage)
    {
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
        // randomIndex is 0 to 99. Below 10 (10%) gives the full-power item, 10 to 39 (30%) the
        // power-up item, and 40 to 99 (60%) the random power item.
        int randomIndex = Random.Range(0, 100);
        GameObject powerObj;
        if(randomIndex < 10)
        {
            //火力满级的火力增强物品
            powerObj = PoolManager.Instance.GetObject(powerFullDir);
        }else if (randomIndex < 40)
        {
            //用于直接升级的火力增强物品
            powerObj = PoolManager.Instance.GetObject(powerUpDir);
        }
        else
        {
            powerObj = PoolManager.Instance.GetObject(randomPowerDir);
        }
        powerObj.transform.rotation = Quaternion.identity;
        powerObj.transform.SetParent(MapManager.Instance.itemContainer);
        powerObj.transform.position = transform.position;
        powerObj.transform.rotation = Quaternion.identity;

        // Sends finish_stage_1_boss under the same stage check as the start event in OnEnable.
        if(DataManager.Instance.currentUnLockStageIndex == 1)
        {
            Dictionary<string, object> properties = new Dictionary<string, object>()
            {
                { "finish_stage_1_boss",1 }
            };
            BIManager.Instance.Track(BIEventName.finish_stage_1_boss.ToString(), properties);
        }
    }

    /// <summary>
    /// Matches the registrations in OnEnable, so an inactive pooled instance receives no pause
    /// messages.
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
