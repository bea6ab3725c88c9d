/*
 * Ground tank enemy paired with a pooled collider object in the fight space. On enable it resets
 * life and flags, subscribes to pause messages, creates its collider and records where it spawned.
 * Each unpaused physics step it maps its ground position into the fight space and moves the
 * collider there. It also aims itself and the collider's gun point at the player plane. The
 * collider is asked to fire at most every 5 seconds, and only while the plane is within 6
 * horizontal units and the mapped z is not negative. Lethal damage runs OnDead once, which pools
 * both objects and spawns an explosion, diamonds and one random drop.
 */
using UnityEngine;
using QFramework;

public class Tank1_4Controller : TankController
{
    /// <summary>
    /// Compared with Time.time against fireInterval in FixedUpdate.
    /// </summary>
    private float startFireTime;   //开始发射的时间


    private Transform modelContainer;   //模型容器

    /// <summary>
    /// Start replaces this with the GunPoint child, overriding any inspector assignment.
    /// </summary>
    public Transform gunPoint;    //枪口

    private string explosionDir = "Prefabs/Effect/SmallEnemyExplosion";

    private string diamondDir = "Prefabs/DropItem/Diamond";

    private string bulletDir = "Prefabs/EnemyBullet/EnemyBullet";


    private string randomPowerDir = "Prefabs/DropItem/RandomPowerItem";

    private string redEnvelopeDir = "Prefabs/DropItem/RedEnvelopeItem";
    private string redEnvelope4Dir = "Prefabs/DropItem/RedEnvelopeItem4";

    /// <summary>
    /// Seconds that must pass between StartFire requests to the collider.
    /// </summary>
    private float fireInterval = 5f;



    private void Awake()
    {
        modelContainer = transform.GetChildByName("ModelContainer");
    }

    // Start is called before the first frame update
    private void Start()
    {
        gunPoint = transform.GetChildByName("GunPoint");
    }


    private void OnEnable()
    {
        isDead = false;
        autoAimedMissileCount = 0;
        autoFollowedBulletCount = 0;
        life = lifeMax;
        //注册游戏暂停事件
        QMsgDispatcher.RegisterLogicMsg(this, QMsgType.GamePause, OnPause);
        //注册游戏继续事件
        QMsgDispatcher.RegisterLogicMsg(this, QMsgType.GameResume, OnResume);
        // The collider must exist before FixedUpdate runs, because FixedUpdate returns the tank to
        // the pool when the link is null.
        CreateTankCollider();
        generatePosition = transform.position;
    }

    /// <summary>
    /// These handlers do nothing, because FixedUpdate already checks isPause on its own.
    /// </summary>
    public override void OnPause(params object[] paramList)
    {

    }

    public override void OnResume(params object[] paramList)
    {

    }

    /// <summary>
    /// Distance on the x-z plane only, ignoring height, e.g. (0, 5, 0) and (3, 0, 4) are 5 apart.
    /// </summary>
    private float GetHorizonDistance(Vector3 pos0, Vector3 pos1)
    {
        Vector2 pos00 = new Vector2(pos0.x, pos0.z);
        Vector2 pos01 = new Vector2(pos1.x, pos1.z);
        return Vector2.Distance(pos00, pos01);
    }

    private void FixedUpdate()
    {
        if (StageManager.Instance.isPause)
        {
            return;
        }


        if (tankColliderController == null)
        {
            // Without a collider the tank cannot be placed or fire in the fight space, so it goes
            // back to the pool.
            ReturnGameObject();
            return;
        }
        //跳出子弹的限制区域就放到对象池
        Vector3 ballTankPosition = MapManager.Instance.GroundPositionToFightPosition(transform.position);
        tankColliderController.transform.position = ballTankPosition;

        if ((ballTankPosition.z < -5))
        {
            ReturnGameObject();
            ReturnTankCollider();
        }

        //朝向飞机
        Vector3 positionDiff = MapManager.Instance.playerPlane.transform.position - ballTankPosition;
        // The aim is taken from the mapped fight position, not the ground position, so it matches
        // where the collider sits.
        transform.rotation = Quaternion.LookRotation(positionDiff);

        //枪口
        Vector3 gunPosition = MapManager.Instance.GroundPositionToFightPosition(gunPoint.position);
        tankColliderController.gunPoint.position = gunPosition;
        // The collider's gun point is aimed straight at the plane every step, so its guns fire
        // along that line.
        tankColliderController.gunPoint.rotation = Quaternion.LookRotation(MapManager.Instance.playerPlane.transform.position - tankColliderController.gunPoint.position);

        // The range and z checks come before the timer, so steps skipped here never restart the
        // interval.
        if (GetHorizonDistance(ballTankPosition, MapManager.Instance.playerPlane.transform.position) > 6f)
        {
            return;
        }
        if (ballTankPosition.z < 0)
        {
            return;
        }
        // With startFireTime at 0, the first request comes once Time.time passes 5 seconds.
        if ((Time.time - startFireTime > fireInterval))
        {
            tankColliderController.StartFire();
            startFireTime = Time.time;
        }

    }

    /// <summary>
    /// Life is clamped at 0, and OnDead runs on the hit that takes life to 0 or below.
    /// </summary>
    public override void OnDemage(int demage)
    {
        life -= demage;
        if (life <= 0)
        {
            life = 0;
            OnDead();
        }
    }

    public override void OnDead()
    {
        // This guard makes repeated lethal hits produce only one kill count and one set of drops;
        // OnEnable clears it when the tank is reused.
        if (isDead)
        {
            return;
        }
        isDead = true;
        FightPlayerInfoManager.Instance.killEnemyCount++;

        // The collider is returned first; ReturnTankCollider also clears its back link to this
        // tank.
        ReturnTankCollider();

        //返回对象池
        ReturnGameObject();

        //生成爆炸特效
        Vector3 ballTankPosition = MapManager.Instance.GroundPositionToFightPosition(transform.position);
        GameObject explosionGameObject = PoolManager.Instance.GetObject(explosionDir);
        explosionGameObject.transform.SetParent(MapManager.Instance.explosionEffectContainer);
        explosionGameObject.transform.position = ballTankPosition;
        explosionGameObject.transform.rotation = Quaternion.identity;

        //生成钻石 
        diamondCount = Random.Range(3, 5);
        for (int i = 0; i < diamondCount; i++)
        {
            int value = Random.Range(0, 3);
            string diamondDir1 = diamondDir + "_" + value;
            GameObject itemDiamond = PoolManager.Instance.GetObject(diamondDir1);
            itemDiamond.transform.SetParent(MapManager.Instance.itemContainer);
            itemDiamond.transform.position = ballTankPosition;


            int random2 = Random.Range(0, 360);
            float distance2 = Random.Range(0.1f, 0.8f);
            // Scatters each diamond toward a random point 0.1 to 0.8 units away in the x-z plane,
            // e.g. an angle of 90 and a distance of 0.5 give an offset of (0, 0, 0.5).
            Vector3 endPosition = ballTankPosition + new Vector3(Mathf.Cos(Mathf.Deg2Rad * random2), 0, Mathf.Sin(Mathf.Deg2Rad * random2)) * distance2;

            itemDiamond.GetComponent<DiamondController>().SetExplosionTargetPosition(endPosition);
            itemDiamond.transform.rotation = Quaternion.identity;

        }


        // With a roll of 0 to 99: below 10 (10%) gives a power item, 10 to 79 (70%) a red
        // envelope, and 80 to 99 (20%) the RedEnvelopeItem4 prefab.
        int randomValue1 = Random.Range(0, 100);
        if (randomValue1 < 10)
        {
            //子弹升级道具
            GameObject itemRandom = PoolManager.Instance.GetObject(randomPowerDir);
            itemRandom.transform.rotation = Quaternion.identity;
            itemRandom.transform.SetParent(MapManager.Instance.itemContainer);
            itemRandom.transform.position = ballTankPosition;
            itemRandom.transform.rotation = Quaternion.identity;
            itemRandom.GetComponent<RandomPowerItemController>().SetBulletType(3);
        }
        else if (randomValue1 < 80)
        {
            //红包
            GameObject itemRandom = PoolManager.Instance.GetObject(redEnvelopeDir);
            itemRandom.transform.rotation = Quaternion.identity;
            itemRandom.transform.SetParent(MapManager.Instance.itemContainer);
            itemRandom.transform.position = ballTankPosition;
            itemRandom.transform.rotation = Quaternion.identity;
        }
        else
        {
            GameObject itemRandom = PoolManager.Instance.GetObject(redEnvelope4Dir);
            itemRandom.transform.rotation = Quaternion.identity;
            itemRandom.transform.SetParent(MapManager.Instance.itemContainer);
            itemRandom.transform.position = ballTankPosition;
            itemRandom.transform.rotation = Quaternion.identity;
        }
    }

    private void OnDisable()
    {

        //取消注册游戏暂停事件
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.GamePause, OnPause);
        //取消注册游戏继续事件
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.GameResume, OnResume);

    }

    private void OnDestroy()
    {

        //取消注册游戏暂停事件
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.GamePause, OnPause);
        //取消注册游戏继续事件
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.GameResume, OnResume);

    }
}
