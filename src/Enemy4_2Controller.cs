/*
 * Drives a pooled flying enemy through a three-state loop kept in the inherited state field.
 * OnEnable resets it to Enter with no waypoint. FixedUpdate then picks a random waypoint, steers
 * to it, switches to Fight and starts one gun chosen by StageManager difficulty, and after
 * fireInterval picks a new waypoint and returns to Enter. Once escapeTime has passed since
 * enabling, it heads for a point at z=10 and returns itself to the pool on arrival. OnDemage
 * lowers life; OnDead counts the kill, returns the object and spawns an explosion and a
 * red-envelope drop where it was.
 */
using QFramework;
using UnityEngine;
using System.Collections.Generic;

public class Enemy4_2Controller : EnemyController
{
    //fightscene上时间
    public float escapeTime = 15f;

    private Transform modelContainer;
    /// <summary>
    /// Pool keys passed to PoolManager.GetObject; OnDead spawns from explosionDir and from either
    /// redEnvelope3Dir or redEnvelope4Dir.
    /// </summary>
    private string explosionDir = "Prefabs/Effect/SmallEnemyExplosion";
    private string diamondDir = "Prefabs/DropItem/Diamond";
    private string redEnvelopeDir = "Prefabs/DropItem/RedEnvelopeItem";
    private string redEnvelope2Dir = "Prefabs/DropItem/RedEnvelopeItem2";
    private string redEnvelope3Dir = "Prefabs/DropItem/RedEnvelopeItem3";
    private string redEnvelope4Dir = "Prefabs/DropItem/RedEnvelopeItem4";
    private string bulletDir = "Prefabs/EnemyBullet/EnemyBullet";

    /// <summary>
    /// Seconds spent in Fight before FixedUpdate rolls a new waypoint and goes back to Enter.
    /// </summary>
    private float fireInterval = 1.5f;
    /// <summary>
    /// Time.time captured in OnEnable, so escapeTime counts from each reuse out of the pool, not
    /// from first creation.
    /// </summary>
    private float generateTime;
    /// <summary>
    /// Set when Enter reaches its waypoint; the Fight branch measures fireInterval from here.
    /// </summary>
    private float startFireTime;

    /// <summary>
    /// Current waypoint in world space. Vector3.zero means unset, and the Enter branch replaces it
    /// with a random waypoint before moving.
    /// </summary>
    private Vector3 targetPosition;
    /// <summary>
    /// Indexed by difficulty in StartFire (0 Easy, 1 Normal, 2 Hard), so Hard needs at least three
    /// entries.
    /// </summary>
    public List<EnemyFireGunController> fireGunList;

    private void Awake()
    {
        modelContainer = transform.GetChildByName("ModelContainer");
    }

    void Start()
    {
    }

    private void OnEnable()
    {
        // Pooled instances are reused, so all per-life state is reset on each enable rather than
        // once in Start.
        isDead = false;
        autoAimedMissileCount = 0;
        autoFollowedBulletCount = 0;
        life = lifeMax;
        generateTime = Time.time;

        state = EnemyState.Enter;

        // Registered on every enable and removed again in OnDisable, so an instance waiting
        // inactive in the pool receives no pause or resume messages.
        QMsgDispatcher.RegisterLogicMsg(this, QMsgType.GamePause, OnPause);
        QMsgDispatcher.RegisterLogicMsg(this, QMsgType.GameResume, OnResume);

        // Zero marks the waypoint as unset so the first FixedUpdate picks one;
        // SetRandomTargetPosition can supply one first.
        targetPosition = Vector3.zero;
    }

    public override void OnPause(params object[] paramList)
    {
    }

    public override void OnResume(params object[] paramList)
    {
    }

    /// <summary>
    /// Folds a z angle above 180 into the negative range, e.g. 270 becomes -90; values at or below
    /// 180 pass through unchanged.
    /// </summary>
    private Vector3 GetEulerAngle(Vector3 angle)
    {
        if (angle.z > 180)
        {
            angle.z = angle.z - 360;
        }
        return angle;
    }

    private Vector3 GetRandomTarget()
    {
        // Waypoints lie on the y=2 plane, with x between -2.5 and 2.5 and z between -2 and 3.
        float x = Random.Range(-2.5f, 2.5f);
        float z = Random.Range(-2f, 3);
        return new Vector3(x, 2, z);
    }

    private Vector3 GetRandomTargetPosition()
    {
        Vector3 randomTargetPosition = GetRandomTarget();
        // Rerolls until the waypoint is at least 0.5 away; a target inside the 0.1 arrival radius
        // would end Enter on the next step without any movement.
        while (Vector3.Distance(transform.position, randomTargetPosition) < 0.5f)
        {
            randomTargetPosition = GetRandomTarget();
        }
        return randomTargetPosition;
    }

    public void SetRandomTargetPosition(Vector3 targetPosition)
    {
        // Ignored outside Enter, so a fighting or escaping enemy keeps its current course.
        if (state != EnemyState.Enter)
        {
            return;
        }
        this.targetPosition = targetPosition;
    }

    private Vector3 GetEscapeTargetPosition()
    {
        // Escape points share y=2 but sit at z=10, beyond the z range used for waypoints.
        float x = Random.Range(-2.5f, 2.5f);
        return new Vector3(x, 2, 10);
    }

    private void FixedUpdate()
    {
        // A paused step skips all logic, but Time.time keeps running, so the fireInterval and
        // escapeTime checks see the paused time when play resumes.
        if (StageManager.Instance.isPause)
        {
            return;
        }
        if (state == EnemyState.Enter)
        {
            // The first step after enabling only picks the waypoint and returns; movement begins
            // on the following step.
            if (targetPosition == Vector3.zero)
            {
                targetPosition = GetRandomTargetPosition();
                return;
            }
            Quaternion newDirection = Quaternion.LookRotation(targetPosition - this.transform.position);
            // Turns 30% of the remaining angle each step, then moves speed units along the new
            // local forward, so the path curves into the waypoint.
            transform.rotation = Quaternion.Lerp(transform.rotation, newDirection, 0.3f);
            this.transform.Translate(Vector3.forward * speed);

            // Arrival within 0.1 units switches state at once, so StartFire runs once per arrival,
            // not every step.
            if (Vector3.Distance(targetPosition, this.transform.position) < 0.1f)
            {
                state = EnemyState.Fight;
                StartFire();
                startFireTime = Time.time;
            }
        }
        else if (state == EnemyState.Fight)
        {
            // Both checks run in the same step; escape is tested second, so when both are due
            // Escape wins and its target overwrites the new waypoint.
            if (Time.time - startFireTime > fireInterval)
            {
                targetPosition = GetRandomTargetPosition();
                state = EnemyState.Enter;
            }
            if (Time.time - generateTime > escapeTime)
            {
                targetPosition = GetEscapeTargetPosition();
                state = EnemyState.Escape;
            }
        }
        else if (state == EnemyState.Escape)
        {
            Quaternion newDirection = Quaternion.LookRotation(targetPosition - this.transform.position);
            transform.rotation = Quaternion.Lerp(transform.rotation, newDirection, 0.3f);
            this.transform.Translate(Vector3.forward * speed);

            if (Vector3.Distance(targetPosition, this.transform.position) < 0.1f)
            {
                ReturnGameObject();
            }
        }

        // Applies in every state: once the enemy is past z=-5 it is returned to the pool.
        if (transform.position.z < -5)
        {
            ReturnGameObject();
        }
    }

    public void StartFire()
    {
        // Any other difficulty value starts no gun.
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

    public override void OnDemage(int demage)
    {
        // Example: life 10 and damage 15 give -5, which is clamped to 0 before OnDead runs.
        life -= demage;
        if (life <= 0)
        {
            life = 0;
            OnDead();
        }
    }

    public override void OnDead()
    {
        // Stops a second kill count and a second drop when more hits land after life reaches 0.
        if (isDead)
        {
            return;
        }
        isDead = true;
        FightPlayerInfoManager.Instance.killEnemyCount++;
        ReturnGameObject();

        //爆炸特效
        GameObject explosionObject = PoolManager.Instance.GetObject(explosionDir);
        explosionObject.transform.SetParent(MapManager.Instance.explosionEffectContainer);
        explosionObject.transform.position = this.transform.position;
        explosionObject.transform.rotation = Quaternion.identity;


        GameObject redEnvelopeObject;
        // Stage index 1 drops from redEnvelope3Dir; any other value of currentUnLockStageIndex
        // drops from redEnvelope4Dir.
        if (DataManager.Instance.currentUnLockStageIndex == 1)
        {
            redEnvelopeObject = PoolManager.Instance.GetObject(redEnvelope3Dir);
        }
        else
        {
            redEnvelopeObject = PoolManager.Instance.GetObject(redEnvelope4Dir);
        }
        redEnvelopeObject.transform.rotation = Quaternion.identity;

        redEnvelopeObject.transform.SetParent(MapManager.Instance.itemContainer);
        redEnvelopeObject.transform.position = this.transform.position;
        redEnvelopeObject.transform.rotation = Quaternion.identity;

    }

    private void OnDisable()
    {
        // Mirrors the registration in OnEnable.
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.GamePause, OnPause);
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.GameResume, OnResume);
    }

    private void OnDestroy()
    {
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.GamePause, OnPause);
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.GameResume, OnResume);
    }
}
