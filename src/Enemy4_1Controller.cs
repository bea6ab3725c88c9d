/*
 * Controls an enemy that hops between random points, firing from a difficulty-chosen gun each time
 * it arrives, and later flies away. OnEnable sets the state to Enter. FixedUpdate then steers
 * toward targetPosition, switches to Fight on arrival and starts one gun from fireGunList. After
 * fireInterval seconds it picks a new point and returns to Enter. Once escapeTime seconds have
 * passed since enable, the Fight branch sets a far target and switches to Escape, where the object
 * is returned on arrival. Falling below z = -5 returns it in any state, and death counts the kill
 * and scatters diamonds.
 */
using System.Collections.Generic;
using DG.Tweening;
using DG.Tweening.Plugins;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;
using QFramework;
using UnityEngine;

public class Enemy4_1Controller : EnemyController
{
    Transform modelContainer;   // 模型容器

    public float escapeTime = 40f;      // 飞机存活时间
    float generateTime;                 // 飞机生产时间

    /// <summary>
    /// Time of the latest arrival; the Fight state lasts until fireInterval seconds after it.
    /// </summary>
    float startFireTime;
    private float fireInterval = 1.5f;

    /// <summary>
    /// Vector3.zero means no target yet, and FixedUpdate replaces it with a random point.
    /// </summary>
    Vector3 targetPosition;

    /// <summary>
    /// Indexed by difficulty in StartFire (0 Easy, 1 Normal, 2 Hard), so Hard needs at least three
    /// entries.
    /// </summary>
    public List<EnemyFireGunController> fireGunList;

    private string explosionDir = "Prefabs/Effect/SmallEnemyExplosion";
    private string diamondDir = "Prefabs/DropItem/Diamond";
    private string bulletDir = "Prefabs/EnemyBullet/EnemyBullet";
    void Awake()
    {
        // 获取模型容器
        modelContainer = transform.GetChildByName("ModelContainer");
    }

    void Start()
    { }

    void OnEnable()
    {
        isDead = false;

        autoAimedMissileCount = 0;
        autoFollowedBulletCount = 0;
        life = lifeMax;

        // Start of the escapeTime countdown.
        generateTime = Time.time;

        state = EnemyState.Enter;

        //注册事件监听消息
        QMsgDispatcher.RegisterLogicMsg(this, QMsgType.GamePause, OnPause);
        QMsgDispatcher.RegisterLogicMsg(this, QMsgType.GameResume, OnResume);

        // A caller can replace this through SetRandomTargetPosition while the state is still
        // Enter.
        targetPosition = Vector3.zero;          // 这里写上目标位置为原点，这样可以随机生成目标
    }

    // 游戏暂停的事件
    public override void OnPause(params object[] paramList)
    {
    }

    // 游戏继续的事件
    public override void OnResume(params object[] paramList)
    {
    }

    #region 飞行角度换算
    //移动角度    -180- 0-180  --- >  0---> 360
    private Vector3 GetEulerAngle(Vector3 angle)
    {
        // Shifts z above 180 down by 360, e.g. 300 becomes -60.
        if (angle.z > 180)
        {
            angle.z = angle.z - 360;
        }
        return angle;
    }
    #endregion

    // 获取随机目标
    private Vector3 GetRandomTarget()
    {
        // Targets lie at x from -2.5 to 2.5 and z from -1 to 2, always at height 2.
        float target_x = UnityEngine.Random.Range(-2.5f, 2.5f);
        float target_z = UnityEngine.Random.Range(-1f, 2f);
        return new Vector3(target_x, 2f, target_z);
    }
    // 获取随机一个目标位置
    private Vector3 GetRandomTargetPosition()
    {
        Vector3 target = GetRandomTarget();
        // Redraws until the target is at least 0.5 units away; e.g. from (0, 2, 0), a draw of
        // (0.3, 2, 0.2) is about 0.36 away and is rejected.
        while (Vector3.Distance(transform.position, target) < 0.5f)
        { target = GetRandomTarget(); }
        return target;
    }

    // 设置随机目标
    public void SetRandomTargetPosition(Vector3 targetPosition)
    {
        // Ignored outside Enter, so a fighting or escaping plane keeps its own target.
        if (state != EnemyState.Enter) { return; }

        this.targetPosition = targetPosition;
    }

    // 获取逃开时目标
    private Vector3 GetEscapeTargetPosition()
    {
        float target_x = UnityEngine.Random.Range(-2.5f, 2.5f);
        // Escape targets share the height 2 and lie at z = 10 with a random x.
        return new Vector3(target_x, 2f, 10f);
    }

    void FixedUpdate()
    {
        // While paused, no movement, state change or firing happens.
        if (StageManager.Instance.isPause)
            return;

        // 飞机进入状态
        if (state == EnemyState.Enter)
        {
            // 飞机随机生成时，生成的目标为原点，所以这里要判断若目标为原点的话，就随机生成一个目标位置
            if (targetPosition == Vector3.zero)
            {
                // Returns right after choosing, so movement toward the new target starts on the
                // next step.
                targetPosition = GetRandomTargetPosition();
                return;
            }

            // 飞机飞行过去
            Quaternion r_target = Quaternion.LookRotation(targetPosition - this.transform.position);
            // Lerp with 0.3 turns the plane 30 percent of the remaining angle toward the target
            // each step; it then moves forward by speed along its new heading.
            transform.rotation = Quaternion.Lerp(transform.rotation, r_target, 0.3f);
            transform.Translate(Vector3.forward * speed);

            // 距离目标较近时，设置为战斗状态
            if (Vector3.Distance(targetPosition, transform.position) < 0.1f)
            {
                // Within 0.1 units counts as arrival; the gun starts and the Fight timer begins.
                state = EnemyState.Fight; // 判断为战斗状态

                StartFire();
                startFireTime = Time.time;
            }
        }
        else if (state == EnemyState.Fight)
        {
            // After fireInterval seconds of Fight, a new random point is chosen and the plane
            // returns to Enter.
            if (Time.time - startFireTime > fireInterval)
            {
                // 重新设置目标
                targetPosition = GetRandomTargetPosition();

                state = EnemyState.Enter;
            }

            // Checked only in Fight, so escape starts at the first fight after escapeTime. If both
            // checks pass on one step, this later assignment wins and the state becomes Escape.
            if (Time.time - generateTime > escapeTime)
            {
                // 重新设置目标  这个目标是逃走的目标
                targetPosition = GetEscapeTargetPosition();
                state = EnemyState.Escape;
            }
        }
        else if (state == EnemyState.Escape)
        {
            // 飞机飞行过去
            Quaternion r_target = Quaternion.LookRotation(targetPosition - this.transform.position);
            transform.rotation = Quaternion.Lerp(transform.rotation, r_target, 0.3f);
            transform.Translate(Vector3.forward * speed);

            // 到达逃跑目标时回收
            if (Vector3.Distance(targetPosition, transform.position) < 0.1f)
            {
                // Arriving within 0.1 units of the escape point hands the object back.
                ReturnGameObject();
            }
        }

        // 超出区域销毁
        if (transform.position.z < -5f)
        {
            // Runs after the state branch, in every state.
            ReturnGameObject();
        }
    }

    /// <summary>
    /// Any difficulty other than Easy, Normal or Hard starts no gun.
    /// </summary>
    public void StartFire()
    {
        // 根据难度开火
        if (StageManager.Instance.enemyDifficult == EnemyDifficult.Easy)
        {
            fireGunList[0].StartFire();
        }
        else if (StageManager.Instance.enemyDifficult == EnemyDifficult.Normal)
        {
            fireGunList[1].StartFire();
        }
        else if (StageManager.Instance.enemyDifficult == EnemyDifficult.Hard)
        {
            fireGunList[2].StartFire();
        }
    }

    #region 死亡与受伤
    // 受伤处理
    public override void OnDemage(int demage)
    {
        // Life is clamped at 0 on the killing hit.
        life -= demage;
        if (life <= 0)
        {
            life = 0;

            // 敌机死亡
            OnDead();
        }
    }

    // 飞机死亡
    public override void OnDead()
    {
        // Later hits after death stop here, so the kill is counted once.
        if (isDead)
            return;
        isDead = true;
        FightPlayerInfoManager.Instance.killEnemyCount++;
        ReturnGameObject();

        // 生成爆炸效果对象
        GameObject go = PoolManager.Instance.GetObject(explosionDir);
        go.transform.SetParent(MapManager.Instance.explosionEffectContainer);
        go.transform.position = this.transform.position;
        go.transform.rotation = Quaternion.identity;

        // 随机生产钻石
        diamondCount = UnityEngine.Random.Range(3, 5);
        // diamondCount is 3 or 4 and each type 0, 1 or 2, since int Range excludes its maximum.
        for (int i = 0; i < diamondCount; i++)
        {
            int diamondType = UnityEngine.Random.Range(0, 3);
            string prefabDir = diamondDir + "_" + diamondType;
            GameObject newDiamondGameObject = PoolManager.Instance.GetObject(prefabDir);
            newDiamondGameObject.transform.SetParent(MapManager.Instance.itemContainer);
            newDiamondGameObject.transform.position = this.transform.position;

            // 重新设置钻石爆炸后的位置
            int ran = UnityEngine.Random.Range(0, 360);
            // Radius 0.1 to 0.8 around the enemy in the XZ plane; e.g. angle 90 and radius 0.1
            // give an offset of about (0, 0, 0.1).
            float ranRadius = UnityEngine.Random.Range(0.1f, 0.8f);
            Vector3 explosionPosition = this.transform.position + new Vector3(Mathf.Cos(Mathf.Deg2Rad * ran), 0, Mathf.Sin(Mathf.Deg2Rad * ran)) * ranRadius;
            newDiamondGameObject.GetComponent<DiamondController>().SetExplosionTargetPosition(explosionPosition);
            newDiamondGameObject.transform.rotation = Quaternion.identity;
        }
    }
    #endregion

    #region 生命周期函数
    /// <summary>
    /// 当组件设置为失效时调用;
    /// </summary>
    void OnDisable()
    {
        //取消注册事件监听消息
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.GamePause, OnPause);
        // Stops an inactive object from handling pause and resume messages.
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.GameResume, OnResume);
    }

    private void OnDestroy()
    {
        //取消注册事件监听消息
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.GamePause, OnPause);
        // Unregisters both handlers again as the object is destroyed.
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.GameResume, OnResume);
    }
    #endregion
}
