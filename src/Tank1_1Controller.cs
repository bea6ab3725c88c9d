/*
 * Controls a ground tank that moves in ground coordinates while a collider object from
 * TankController, created on each enable, stands in for it in the fight scene. Every physics step
 * maps the tank's position and gun point through MapManager.GroundPositionToFightPosition onto
 * that collider. It also turns the tank toward the player plane, aims the collider's gun point at
 * the player, and fires through the collider every fireInterval while in range. On death it
 * returns both objects, counts the kill, and spawns an explosion, 3 or 4 scattered diamonds and
 * one random drop whose power item gets bullet type 0.
 */
using QFramework;
using System;
using UnityEngine;

public class Tank1_1Controller : TankController
{
    private string explosionDir = "Prefabs/Effect/SmallEnemyExplosion";
    private string diamondDir = "Prefabs/DropItem/Diamond";

    private string bulletDir = "Prefabs/EnemyBullet/EnemyBullet";
    private string randomPowerDir = "Prefabs/DropItem/RandomPowerItem";
    private string redEnvelopeDir = "Prefabs/DropItem/RedEnvelopeItem";
    private string redEnvelope4Dir = "Prefabs/DropItem/RedEnvelopeItem4";

    /// <summary>
    /// Minimum seconds between shots; startFireTime holds the Time.time of the last shot.
    /// </summary>
    private float fireInterval = 5f;
    private float startFireTime;

    private Transform modelContainer;
    public Transform gunPoint;
    private void Awake()
    {
        modelContainer = transform.GetChildByName("ModelContainer");
    }

    void Start()
    {
        // Resolved in Start, which runs after the first OnEnable; FixedUpdate reads the gun point
        // every step.
        gunPoint = transform.GetChildByName("GunPoint");
    }

    private void OnEnable()
    {
        isDead = false;
        autoAimedMissileCount = 0;
        autoFollowedBulletCount = 0;
        // Pooled tanks are reused, so per-life state is reset on each enable.
        life = lifeMax;

        QMsgDispatcher.RegisterLogicMsg(this, QMsgType.GamePause, OnPause);
        QMsgDispatcher.RegisterLogicMsg(this, QMsgType.GameResume, OnResume);

        // Each enable creates a fresh collider, and generatePosition records where this life
        // started.
        CreateTankCollider();
        generatePosition = transform.position;
    }

    public override void OnPause(params object[] paramList)
    {
    }

    public override void OnResume(params object[] paramList)
    {
    }

    private float GetHorizonDistance(Vector3 pos0, Vector3 pos1)
    {
        // Ignores height: (0,5,0) and (3,0,4) are 5 apart.
        Vector2 tempPos0 = new Vector2(pos0.x, pos0.z);
        Vector2 tempPos1 = new Vector2(pos1.x, pos1.z);

        return Vector2.Distance(tempPos0, tempPos1);
    }

    private void FixedUpdate()
    {
        if (StageManager.Instance.isPause)
        {
            return;
        }
        // Everything below drives the collider, so without one the tank returns itself to the pool
        // and stops.
        if (tankColliderController == null)
        {
            ReturnGameObject();
            return;
        }
        Vector3 targetPosition = MapManager.Instance.GroundPositionToFightPosition(transform.position);
        tankColliderController.transform.position = targetPosition;

        // Past z=-5 in fight space, both the tank and its collider go back to the pool.
        if (targetPosition.z < -5)
        {
            ReturnGameObject();
            ReturnTankCollider();
        }

        // The direction is measured from the fight-space position to the player but applied to the
        // ground transform's rotation.
        Vector3 dir = MapManager.Instance.playerPlane.transform.position - targetPosition;
        this.transform.rotation = Quaternion.LookRotation(dir);

        Vector3 gunPosition = MapManager.Instance.GroundPositionToFightPosition(this.gunPoint.position);
        tankColliderController.gunPoint.position = gunPosition;
        // Re-aimed at the player's current position every step.
        tankColliderController.gunPoint.rotation = Quaternion.LookRotation(MapManager.Instance.playerPlane.transform.position - tankColliderController.gunPoint.position);

        //超过距离不再开火
        if (GetHorizonDistance(targetPosition, MapManager.Instance.playerPlane.transform.position) > 6)
        {
            return;
        }

        // No shots once the fight-space position is below z=-1, even within range.
        if (targetPosition.z < -1)
        {
            return;
        }

        // startFireTime starts at 0, so the first in-range step fires as soon as Time.time exceeds
        // fireInterval; after that, shots are at least 5 s apart.
        if (Time.time - startFireTime > fireInterval)
        {
            tankColliderController.StartFire(0);
            startFireTime = Time.time;
        }
    }

    public override void OnDemage(int demage)
    {
        // Example: life 10 and damage 12 give -2, which is clamped to 0 before OnDead runs.
        life -= demage;
        if (life <= 0)
        {
            life = 0;
            OnDead();
        }
    }

    public override void OnDead()
    {
        // Prevents a repeat kill count and repeat drops when more damage arrives after death.
        if (isDead)
        {
            return;
        }
        isDead = true;
        FightPlayerInfoManager.Instance.killEnemyCount++;
        // Both objects are returned first; the drop position is then derived from
        // this.transform.position.
        ReturnTankCollider();
        ReturnGameObject();

        //地表坐标转换成战斗场景内的坐标
        Vector3 targetPosition = MapManager.Instance.GroundPositionToFightPosition(this.transform.position);
        //爆炸特效
        GameObject explosionObject = PoolManager.Instance.GetObject(explosionDir);
        explosionObject.transform.SetParent(MapManager.Instance.explosionEffectContainer);
        explosionObject.transform.position = targetPosition;
        explosionObject.transform.rotation = Quaternion.identity;

        // The integer Random.Range excludes its maximum, so each tank drops 3 or 4 diamonds.
        diamondCount = UnityEngine.Random.Range(3, 5);
        for (int i = 0; i < diamondCount; i++)
        {
            // Picks suffix _0, _1 or _2 for the diamond pool key.
            int index = UnityEngine.Random.Range(0, 3);
            string diamondDirTemp = diamondDir + "_" + index;
            GameObject diamondObject = PoolManager.Instance.GetObject(diamondDirTemp);
            diamondObject.transform.SetParent(MapManager.Instance.itemContainer);
            diamondObject.transform.position = targetPosition;

            int x = UnityEngine.Random.Range(0, 360);
            float y = UnityEngine.Random.Range(0.1f, 0.8f);
            // Scatter target on a horizontal circle, with angle x in degrees and radius y; e.g.
            // x=90 and y=0.5 give an offset of (0, 0, 0.5).
            Vector3 randomTargetPosition = targetPosition + new Vector3(UnityEngine.Mathf.Cos(Mathf.Deg2Rad * x), 0, Mathf.Sin(Mathf.Deg2Rad * x)) * y;
            diamondObject.GetComponent<DiamondController>().SetExplosionTargetPosition(randomTargetPosition);
            diamondObject.transform.rotation = Quaternion.identity;
        }

        // randomIndex 0–9 gives the power item, 10–79 the first red envelope, and 80–99 the
        // redEnvelope4Dir item (20%).
        int randomIndex = UnityEngine.Random.Range(0, 100);
        //10%
        if (randomIndex < 10)
        {
            GameObject randomPowerObject = PoolManager.Instance.GetObject(randomPowerDir);
            randomPowerObject.transform.rotation = Quaternion.identity;
            randomPowerObject.transform.SetParent(MapManager.Instance.itemContainer);
            randomPowerObject.transform.position = targetPosition;
            randomPowerObject.transform.rotation = Quaternion.identity;

            // Bullet type 0 for this tank; the other tank controllers pass 1 and 2.
            randomPowerObject.GetComponent<RandomPowerItemController>().SetBulletType(0);
        }
        //70%
        else if (randomIndex < 80)
        {
            GameObject redEnvelopeObject = PoolManager.Instance.GetObject(redEnvelopeDir);
            redEnvelopeObject.transform.rotation = Quaternion.identity;

            redEnvelopeObject.transform.SetParent(MapManager.Instance.itemContainer);
            redEnvelopeObject.transform.position = targetPosition;
            redEnvelopeObject.transform.rotation = Quaternion.identity;
        }
        else
        {
            GameObject redEnvelopeObject = PoolManager.Instance.GetObject(redEnvelope4Dir);
            redEnvelopeObject.transform.rotation = Quaternion.identity;

            redEnvelopeObject.transform.SetParent(MapManager.Instance.itemContainer);
            redEnvelopeObject.transform.position = targetPosition;
            redEnvelopeObject.transform.rotation = Quaternion.identity;
        }
    }

    private void OnDisable()
    {
        // Mirrors the registration in OnEnable so pooled, inactive tanks receive no pause or
        // resume messages.
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.GamePause, OnPause);
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.GameResume, OnResume);
    }

    private void OnDestroy()
    {
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.GamePause, OnPause);
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.GameResume, OnResume);
    }
}
