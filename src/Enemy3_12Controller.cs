/*
 * Runs an enemy that follows a DOTweenPath, rocks its model within about ±20 degrees and fires
 * three aimed bullets per volley every two seconds. OnEnable resets life, flags, the fire timer,
 * the spawn time and the tilt, restarts the path and registers pause and resume handlers for the
 * tween. The path's end triggers nothing. After escapeTime seconds, FixedUpdate moves the object
 * forward each step and returns it once z drops below -4. Death counts the kill and spawns an
 * explosion, 3 or 4 diamonds and one item from the RedEnvelopeItem4 prefab.
 */
using System;
using DG.Tweening;
using DG.Tweening.Plugins;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;
using QFramework;
using UnityEngine;

public class Enemy3_12Controller : EnemyController
{
    Transform modelContainer;   // 模型容器

    DOTweenPath tweenPath;      // 飞行轨迹
    private string explosionDir = "Prefabs/Effect/SmallEnemyExplosion";
    private string diamondDir = "Prefabs/DropItem/Diamond";
    private string bulletDir = "Prefabs/EnemyBullet/EnemyBullet";
    private string redEnvelope4Dir = "Prefabs/DropItem/RedEnvelopeItem4";
    /// <summary>
    /// Seconds after enable before the plane starts moving forward each step.
    /// </summary>
    public float escapeTime = 10f;      // 飞机存活时间
    /// <summary>
    /// Set in OnEnable and compared with Time.time to start the escape movement.
    /// </summary>
    float generateTime;                 // 飞机生产时间

    /// <summary>
    /// A volley starts once Time.time exceeds this by more than FIRE_INTERVAL.
    /// </summary>
    float lastFireTime;     // 最后开火时间
    const float FIRE_INTERVAL = 2.0f;   // 开火时间间隔
    bool isFiring;                      // 是否正在开火，每一帧都检查，只有大于开火时间间隔执行开火操作
    /// <summary>
    /// FixedUpdate steps since the volley began; shots fire at counts 0, 5 and 10.
    /// </summary>
    int fireFrameCount;                 // 开火帧计数


    void Awake()
    {
        // 获取模型容器
        modelContainer = transform.GetChildByName("ModelContainer");

        // 获取飞行路径
        tweenPath = this.GetComponent<DOTweenPath>();
    }

    void Start()
    {
        // 飞行轨迹结束回调
        tweenPath.onComplete.AddListener(OnPathComplete);
    }

    void OnEnable()
    {
        isDead = false;
        autoAimedMissileCount = 0;
        autoFollowedBulletCount = 0;
        life = lifeMax;
        // Each enable replays the path from its start for a reused object.
        tweenPath.DORestart();

        // 首次开火时间
        lastFireTime = Time.time + 1.0f;            // 这样设置可以避免第一次开火时间太短的问题
        // Because lastFireTime above lies 1 second ahead and the interval is 2 seconds, the first
        // volley comes more than 3 seconds after enable. This line starts the escape countdown.
        generateTime = Time.time;
        // Levels the model so the swing starts from 0 degrees on every activation.
        modelContainer.localRotation = Quaternion.Euler(0, 0, 0);

        //注册事件监听消息
        QMsgDispatcher.RegisterLogicMsg(this, QMsgType.GamePause, OnPause);
        QMsgDispatcher.RegisterLogicMsg(this, QMsgType.GameResume, OnResume);
    }

    #region 游戏暂停和继续的事件
    // 游戏暂停的事件
    public override void OnPause(params object[] paramList)
    {
        // Only the tween pauses; FixedUpdate stops on its own through the isPause check.
        tweenPath.DOPause();
    }

    // 游戏继续的事件
    public override void OnResume(params object[] paramList)
    {
        tweenPath.DOPlay();
    }
    #endregion

    /// <summary>
    /// The path's completion callback is empty, so the object's position afterwards changes only
    /// through the escape step in FixedUpdate.
    /// </summary>
    public void OnPathComplete()
    {
        // 飞机逃跑了
    }

    #region 飞行角度换算
    //移动角度    -180- 0-180  --- >  0---> 360
    private Vector3 GetEulerAngle(Vector3 angle)
    {
        // Maps z from [0, 360) to signed form, e.g. 345 becomes -15, so the ±20 limits compare
        // correctly.
        if (angle.z > 180)
        {
            angle.z = angle.z - 360;
        }
        return angle;
    }
    #endregion

    void FixedUpdate()
    {
        if (StageManager.Instance.isPause)
            return;

        // Turns 0.5 degrees per step and reverses past +20 or -20, so a full swing takes about 80
        // steps.
        if (rotateDirection == RotateDirection.Left)
        {
            modelContainer.localRotation = modelContainer.localRotation * Quaternion.Euler(0, 0, 0.5f);
            if (GetEulerAngle(modelContainer.localRotation.eulerAngles).z > 20)
            {
                rotateDirection = RotateDirection.Right;
            }
        }
        else if (rotateDirection == RotateDirection.Right)
        {
            modelContainer.localRotation = modelContainer.localRotation * Quaternion.Euler(0, 0, -0.5f);
            if (GetEulerAngle(modelContainer.localRotation.eulerAngles).z < -20)
            {
                rotateDirection = RotateDirection.Left;
            }
        }

        // 飞机逃走的过程
        if (Time.time - generateTime > escapeTime)
        {
            // Moves speed units per step along the object's own forward axis, with no time
            // scaling.
            transform.Translate(Vector3.forward * speed);
        }

        // 开炮操作
        FireAction();

        // 超出区域销毁
        if (transform.position.z < -4f)
        {
            // The object is handed back once below z = -4, checked every unpaused step.
            ReturnGameObject();
        }
    }

    #region 开炮操作的方法
    /// <summary>
    /// 开炮操作
    /// </summary>
    private void FireAction()
    {
        // 判断是否可以开炮
        if (Time.time - lastFireTime > FIRE_INTERVAL)
        {
            // Restarting the timer at each volley start spaces volleys just over FIRE_INTERVAL
            // apart.
            lastFireTime = Time.time;

            // 开始开炮的动作
            StartFire();
        }

        // 开炮操作的处理
        FireHandler();
    }

    /// <summary>
    /// 开始开炮
    /// </summary>
    private void StartFire()
    {
        isFiring = true;
        fireFrameCount = 0;
    }

    /// <summary>
    /// 停止开炮
    /// </summary>
    private void StopFire()
    {
        isFiring = false;
        fireFrameCount = 0;
    }

    /// <summary>
    /// 开炮操作的处理
    /// </summary>
    private void FireHandler()
    {
        // Runs every step; it returns at once outside a volley.
        if (!isFiring)
            return;
        // 判断是哪一帧
        if (fireFrameCount == 0)
        {
            GameObject bulletGo = PoolManager.Instance.GetObject(bulletDir);
            bulletGo.transform.SetParent(MapManager.Instance.enemyBulletContainer);
            bulletGo.transform.position = this.transform.position;
            // Each of the three shots is aimed at where the player is at that step.
            bulletGo.transform.rotation = Quaternion.LookRotation(MapManager.Instance.playerPlane.transform.position - this.transform.position);
        }
        else if (fireFrameCount == 5)
        {
            GameObject bulletGo = PoolManager.Instance.GetObject(bulletDir);
            bulletGo.transform.SetParent(MapManager.Instance.enemyBulletContainer);
            bulletGo.transform.position = this.transform.position;
            bulletGo.transform.rotation = Quaternion.LookRotation(MapManager.Instance.playerPlane.transform.position - this.transform.position);
        }
        else if (fireFrameCount == 10)
        {
            GameObject bulletGo = PoolManager.Instance.GetObject(bulletDir);
            bulletGo.transform.SetParent(MapManager.Instance.enemyBulletContainer);
            bulletGo.transform.position = this.transform.position;
            bulletGo.transform.rotation = Quaternion.LookRotation(MapManager.Instance.playerPlane.transform.position - this.transform.position);
        }

        // 结束开火
        if (fireFrameCount > 10)
        {
            // The volley ends at count 11. The increment below leaves the count at 1 until
            // StartFire resets it to 0.
            StopFire();
        }
        fireFrameCount++;
    }
    #endregion

    #region 死亡与受伤
    // 受伤处理
    public override void OnDemage(int demage)
    {
        // Life is clamped at 0 once the enemy is killed.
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
        // Further hits after death stop here, so kill count and drops happen once.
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
        // The excluded int maximum makes diamondCount 3 or 4 and each type 0, 1 or 2.
        for (int i = 0; i < diamondCount; i++)
        {
            int diamondType = UnityEngine.Random.Range(0, 3);
            string prefabDir = diamondDir + "_" + diamondType;
            GameObject newDiamondGameObject = PoolManager.Instance.GetObject(prefabDir);
            newDiamondGameObject.transform.SetParent(MapManager.Instance.itemContainer);
            newDiamondGameObject.transform.position = this.transform.position;

            // 重新设置钻石爆炸后的位置
            int ran = UnityEngine.Random.Range(0, 360);
            // Radius 0.3 to 0.8 around the enemy in the XZ plane; e.g. angle 180 and radius 0.8
            // give an offset of about (-0.8, 0, 0).
            float ranRadius = UnityEngine.Random.Range(0.3f, 0.8f);
            Vector3 explosionPosition = this.transform.position + new Vector3(Mathf.Cos(Mathf.Deg2Rad * ran), 0, Mathf.Sin(Mathf.Deg2Rad * ran)) * ranRadius;
            newDiamondGameObject.GetComponent<DiamondController>().SetExplosionTargetPosition(explosionPosition);
            newDiamondGameObject.transform.rotation = Quaternion.identity;
        }

        // 生产礼物
        GameObject newReadEnvelopeGameObject = PoolManager.Instance.GetObject(redEnvelope4Dir);
        // One item from the RedEnvelopeItem4 prefab drops on every death, alongside the diamonds.
        newReadEnvelopeGameObject.transform.rotation = Quaternion.identity;
        newReadEnvelopeGameObject.transform.SetParent(MapManager.Instance.itemContainer);
        newReadEnvelopeGameObject.transform.position = this.transform.position;
        newReadEnvelopeGameObject.transform.rotation = Quaternion.identity;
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
        // Removes the path listener added in Start.
        tweenPath.onComplete.RemoveAllListeners();

        //取消注册事件监听消息
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.GamePause, OnPause);
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.GameResume, OnResume);
    }
    #endregion
}
