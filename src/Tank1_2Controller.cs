/*
 * Controls a ground tank whose fight-scene collider from TankController, created on each enable,
 * follows its mapped position. Every physics step copies the tank's facing onto the collider and
 * moves the collider's gun point to the mapped gun position. It calls Clear once the tank is past
 * z=-5, and fires through the collider every fireInterval while within 6 units horizontally and
 * not below z=-3. On death it returns both objects, counts the kill, and spawns an explosion, 3 or
 * 4 scattered diamonds and one random drop whose power item gets bullet type 1.
 */
using QFramework;
using System;
using UnityEngine;

public class Tank1_2Controller : TankController
{
    private string explosionDir = "Prefabs/Effect/SmallEnemyExplosion";
    private string diamondDir = "Prefabs/DropItem/Diamond";

    private string bulletDir = "Prefabs/EnemyBullet/EnemyBullet";
    private string randomPowerDir = "Prefabs/DropItem/RandomPowerItem";
    private string redEnvelopeDir = "Prefabs/DropItem/RedEnvelopeItem";
    private string redEnvelope4Dir = "Prefabs/DropItem/RedEnvelopeItem4";

    /// <summary>
    /// Minimum seconds between shots, measured from startFireTime.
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
        // Resolved in Start, after the first OnEnable; FixedUpdate maps this point every step.
        gunPoint = transform.GetChildByName("GunPoint");
    }

    private void OnEnable()
    {
        isDead = false;
        autoAimedMissileCount = 0;
        autoFollowedBulletCount = 0;
        // Per-life state is reset on each enable because tanks are reused from the pool.
        life = lifeMax;

        QMsgDispatcher.RegisterLogicMsg(this, QMsgType.GamePause, OnPause);
        QMsgDispatcher.RegisterLogicMsg(this, QMsgType.GameResume, OnResume);

        // A new collider is created for every life, and generatePosition records the starting
        // ground position.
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
        // Height is dropped before measuring: (1,9,1) and (4,0,5) are 5 apart.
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
        // All later steps drive the collider, so with none the tank returns itself to the pool and
        // stops.
        if (tankColliderController == null)
        {
            ReturnGameObject();
            return;
        }
        Vector3 targetPosition = MapManager.Instance.GroundPositionToFightPosition(transform.position);
        tankColliderController.transform.position = targetPosition;

        // Beyond z=-5 in fight space, the tank hands off to Clear from TankController.
        if (targetPosition.z < -5)
        {
            Clear();
        }

        // The collider takes the tank's world forward as its facing instead of aiming at the
        // player.
        tankColliderController.transform.rotation = Quaternion.LookRotation(transform.forward);

        Vector3 gunPosition = MapManager.Instance.GroundPositionToFightPosition(this.gunPoint.position);
        // Only the gun point's position is updated here; its rotation is left as it is.
        tankColliderController.gunPoint.position = gunPosition;


        //超过距离不再开火
        if (GetHorizonDistance(targetPosition, MapManager.Instance.playerPlane.transform.position) > 6)
        {
            return;
        }

        // Shooting stops once the fight-space position is below z=-3.
        if (targetPosition.z < -3)
        {
            return;
        }

        // startFireTime begins at 0, so the first in-range step fires once Time.time passes 5;
        // later shots are at least 5 s apart.
        if (Time.time- startFireTime > fireInterval)
        {
            tankColliderController.StartFire(0);
            startFireTime = Time.time;
        }
    }

    public override void OnDemage(int demage)
    {
        // Example: life 8 and damage 10 give -2, clamped to 0, then OnDead runs.
        life -= demage;
        if (life <= 0)
        {
            life = 0;
            OnDead();
        }
    }

    public override void OnDead()
    {
        // Blocks a second kill count and second set of drops for hits after death.
        if (isDead)
        {
            return;
        }
        isDead = true;
        FightPlayerInfoManager.Instance.killEnemyCount++;
        ReturnTankCollider();
        // Collider and tank are returned before the drops; their position is derived from
        // this.transform.position afterwards.
        ReturnGameObject();

        //地表坐标转换成战斗场景内的坐标
        Vector3 targetPosition = MapManager.Instance.GroundPositionToFightPosition(this.transform.position);
        //爆炸特效
        GameObject explosionObject = PoolManager.Instance.GetObject(explosionDir);
        explosionObject.transform.SetParent(MapManager.Instance.explosionEffectContainer);
        explosionObject.transform.position = targetPosition;
        explosionObject.transform.rotation = Quaternion.identity;

        // The integer overload excludes 5, so 3 or 4 diamonds drop.
        diamondCount = UnityEngine.Random.Range(3, 5);
        for (int i = 0; i < diamondCount; i++)
        {
            int index = UnityEngine.Random.Range(0, 3);
            // Appends _0, _1 or _2 to choose the diamond variant's pool key.
            string diamondDirTemp = diamondDir + "_" + index;
            GameObject diamondObject = PoolManager.Instance.GetObject(diamondDirTemp);
            diamondObject.transform.SetParent(MapManager.Instance.itemContainer);
            diamondObject.transform.position = targetPosition;

            int x = UnityEngine.Random.Range(0, 360);
            float y = UnityEngine.Random.Range(0.1f, 0.8f);
            // Offset on a flat circle: angle x=180 and radius y=0.4 give (-0.4, 0, 0).
            Vector3 randomTargetPosition = targetPosition + new Vector3(UnityEngine.Mathf.Cos(Mathf.Deg2Rad * x), 0, Mathf.Sin(Mathf.Deg2Rad * x)) * y;
            diamondObject.GetComponent<DiamondController>().SetExplosionTargetPosition(randomTargetPosition);
            diamondObject.transform.rotation = Quaternion.identity;
        }

        // Below 10 gives a power item, 10–79 a red envelope, and 80–99 the redEnvelope4Dir item.
        int randomIndex = UnityEngine.Random.Range(0, 100);
        //10%
        if (randomIndex < 10)
        {
            GameObject randomPowerObject = PoolManager.Instance.GetObject(randomPowerDir);
            randomPowerObject.transform.rotation = Quaternion.identity;
            randomPowerObject.transform.SetParent(MapManager.Instance.itemContainer);
            randomPowerObject.transform.position = targetPosition;
            randomPowerObject.transform.rotation = Quaternion.identity;

            // This tank's power drop uses bullet type 1.
            randomPowerObject.GetComponent<RandomPowerItemController>().SetBulletType(1);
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
        // Undoes the registration in OnEnable so pooled, inactive tanks ignore pause and resume.
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.GamePause, OnPause);
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.GameResume, OnResume);
    }

    private void OnDestroy()
    {
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.GamePause, OnPause);
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.GameResume, OnResume);
    }
}
