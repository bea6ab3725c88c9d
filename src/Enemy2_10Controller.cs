/*
 * Moves an enemy along a DOTweenPath while its model sways between about -70 and 70 degrees, and
 * fires one bullet at the player's plane every three seconds. FixedUpdate runs the sway on each
 * physics step and then FireAction, which alone checks the pause flag. FireAction opens a firing
 * window through StartFire. FireHandler shoots on the first step of that window and closes it
 * through StopFire. Path completion recycles the enemy, and OnDead spawns an explosion and 3 or 4
 * diamonds.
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
public class Enemy2_10Controller : EnemyController
{

    private string explosionDir = "Prefabs/Effect/SmallEnemyExplosion";//爆炸
    private string diamondDir = "Prefabs/DropItem/Diamond";//能量宝石
    private string bulletDir = "Prefabs/EnemyBullet/EnemyBullet";//子弹
    private Transform modelContainer;//模型
    private DOTweenPath tweenPath;


    private float lastFireTime;//上一次发射的时间
    /// <summary>
    /// Seconds between volleys, compared against Time.time in FireAction.
    /// </summary>
    private const float FIRE_INTERVAL = 3.0f;
    /// <summary>
    /// isFiring and fireFrameCount form the firing window. The count is the number of physics steps
    /// since StartFire.
    /// </summary>
    private bool isFiring;
    private int fireFrameCount;
    private void Awake()
    {
        modelContainer = transform.GetChildByName("ModelContainer");
        tweenPath = GetComponent<DOTweenPath>();
    }

    void Start () {
        tweenPath.onComplete.AddListener(OnPathComplete);
        // The model starts tilted at -60, inside the ±70 sway range.
        modelContainer.localRotation = Quaternion.Euler(0, 0, -60);
        // Backdating by 2 seconds brings the first volley after about 1 second instead of 3. Start
        // runs once per component, so a re-enabled pooled instance keeps its last lastFireTime.
        lastFireTime = Time.time - 2.0f;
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
        tweenPath.DORestart();
        QMsgDispatcher.RegisterLogicMsg(this, QMsgType.GamePause, OnPause);
        QMsgDispatcher.RegisterLogicMsg(this, QMsgType.GameResume, OnResume);
    }
    /// <summary>
    /// 暂停
    /// </summary>
    /// <param name="paramList"></param>
    public override void OnPause(params object[] paramList)
    {
        tweenPath.DOPause();
    }
    /// <summary>
    /// 继续
    /// </summary>
    /// <param name="paramList"></param>
    public override void OnResume(params object[] paramList)
    {
        tweenPath.DOPlay();
    }
    /// <summary>
    /// 路径移动完成
    /// </summary>
    public void OnPathComplete()
    {
        ReturnGameObject();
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
        if (rotateDirection == RotateDirection.Left)
        {
            // 0.5 degrees per step, so swinging from -70 to 70 takes about 280 steps.
            modelContainer.localRotation *= Quaternion.Euler(0, 0, 0.5f);
            //左边旋转到了最大角度，转变方向
            if (GetEulerAngle(modelContainer.localRotation.eulerAngles).z > 70)
            {
                rotateDirection = RotateDirection.Right;
            }
        }
        else if (rotateDirection == RotateDirection.Right)
        {
            modelContainer.localRotation *= Quaternion.Euler(0, 0, -0.5f);
            //右边旋转到了最大角度，转变方向
            if (GetEulerAngle(modelContainer.localRotation.eulerAngles).z < -70)
            {
                rotateDirection = RotateDirection.Left;
            }
        }
        // Firing follows the sway in the same step. The sway has no pause check, so the model
        // keeps swinging while the stage is paused.
        FireAction();
    }

    private void FireAction()
    {
        if (StageManager.Instance.isPause)
        {
            return;
        }
        // More than 3 seconds must pass. lastFireTime is set to now before StartFire, so the next
        // volley is timed from this one.
        if (Time.time - lastFireTime > FIRE_INTERVAL)
        {
            lastFireTime = Time.time;
            StartFire();
        }
        // FireHandler runs every unpaused step, so an open window advances even in steps that do
        // not start a volley.
        FireHandler();
    }

    private void StartFire()
    {
        isFiring = true;
        fireFrameCount = 0;
    }

    private void StopFire()
    {
        isFiring = false;
        fireFrameCount = 0;
    }

    private void FireHandler()
    {
        if (!isFiring)
        {
            return;
        }
        // A bullet is created only on the window's first step, so each volley is a single bullet.
        if (fireFrameCount == 0)
        {
            //创建一颗子弹朝飞机进行发射
            GameObject barrageObj = PoolManager.Instance.GetObject(bulletDir);
            barrageObj.transform.SetParent(MapManager.Instance.enemyBulletContainer);
            barrageObj.transform.position = transform.position;
            // LookRotation points the bullet's forward axis at the player plane's current
            // position. It does not lead a moving target.
            barrageObj.transform.rotation = Quaternion.LookRotation(MapManager.Instance.playerPlane.transform.position - transform.position);
        }
        // Trace: counts 0 to 10 keep the window open. At 11, StopFire resets the count to 0, and
        // the increment below leaves it at 1. This has no effect because isFiring is now false and
        // StartFire resets the count.
        if (fireFrameCount > 10)
        {
            StopFire();
        }
        fireFrameCount++;
    }


    /// <summary>
    /// 受伤
    /// </summary>
    public override void OnDemage(int demage)
    {
        // Life drops by the damage. At 0 or below it is clamped to 0 and OnDead runs.
        life -= demage;
        if (life <= 0)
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
        // Ensures the kill is counted and drops are spawned only once per life.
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
        // diamondCount is 3 or 4, and each diamond picks prefab suffix _0, _1 or _2.
        for (int i = 0; i < diamondCount; i++)
        {
            int randomType = Random.Range(0, 3);
            GameObject diamondObj = PoolManager.Instance.GetObject(diamondDir + "_" + randomType);
            diamondObj.transform.SetParent(MapManager.Instance.itemContainer);
            diamondObj.transform.position = transform.position;
            int randomAngle = Random.Range(0, 360);
            float explosionDistance = Random.Range(0.1f, 0.8f);
            // Scatter target on a flat circle around the enemy: 270 degrees at distance 0.6 gives
            // -0.6 on z.
            Vector3 explosionTargetPosition = transform.position + new Vector3(Mathf.Cos(Mathf.Deg2Rad * randomAngle), 0, Mathf.Sin(Mathf.Deg2Rad * randomAngle)) * explosionDistance;
            diamondObj.GetComponent<DiamondController>().SetExplosionTargetPosition(explosionTargetPosition);
            diamondObj.transform.rotation = Quaternion.identity;
        }
    }

    private void OnDisable()
    {
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.GamePause, OnPause);
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.GameResume, OnResume);
    }

    private void OnDestroy()
    {
        // Undoes the AddListener in Start along with the message subscriptions.
        tweenPath.onComplete.RemoveAllListeners();
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.GamePause, OnPause);
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.GameResume, OnResume);
    }
}
