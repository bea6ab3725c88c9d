/*
 * Controls an enemy whose flight is a DOTweenPath on the same object. The path restarts on each
 * enable, pauses and resumes with the game messages, and returns the object when it completes.
 * Meanwhile, FixedUpdate rocks the child model back and forth about z. When damage brings life to
 * zero, OnDead returns the object and leaves an explosion and three or four diamonds.
 */
using UnityEngine;
using DG.Tweening;
using QFramework;

//大怪物1

public class Enemy1_1Controller : EnemyController
{
    private string explosionDir = "Prefabs/Effect/SmallEnemyExplosion";
    private string diamondDir = "Prefabs/DropItem/Diamond";
    private string bulletDir = "Prefabs/EnemyBullet/EnemyBullet";


    private Transform modelContainer;
    /// <summary>
    /// Path component that moves this enemy; fetched in Awake and listened to in Start.
    /// </summary>
    private DOTweenPath tweenPath;

    void Awake()
    {
        modelContainer = transform.GetChildByName("ModelContainer");
        tweenPath = GetComponent<DOTweenPath>();
    }

    // Use this for initialization
    void Start()
    {
        // Start runs once per object, so the completion listener is added once even though
        // OnEnable restarts the path each time. The initial -50 degree roll is likewise set only
        // here, not on re-enable.
        tweenPath.onComplete.AddListener(OnPathComplete);
        modelContainer.localRotation = Quaternion.Euler(0, 0, -50);
    }

    void OnEnable()
    {
        isDead = false;
        autoAimedMissileCount = 0;
        autoFollowedBulletCount = 0;
        life = lifeMax;
        // Restarts the path from its beginning, so an instance enabled again flies the full route.
        tweenPath.DORestart();
        QMsgDispatcher.RegisterLogicMsg(this, QMsgType.GamePause, OnPause);
        QMsgDispatcher.RegisterLogicMsg(this, QMsgType.GameResume, OnResume);
    }

    public override void OnPause(params object[] paramList)
    {
        // Pausing the path stops the movement; the rocking in FixedUpdate is stopped separately by
        // the stage pause flag.
        tweenPath.DOPause();
    }

    public override void OnResume(params object[] paramList)
    {
        tweenPath.DOPlay();
    }

    public void OnPathComplete()
    {
        ReturnGameObject();
    }

    /// <summary>
    /// Maps z above 180 to signed form, e.g. 350 becomes -10, so the rocking can compare against
    /// ±70.
    /// </summary>
    Vector3 GetEulerAngle(Vector3 angle)
    {
        if (angle.z > 180.0f)
        {
            angle.z = angle.z - 360;
        }

        return angle;
    }

    void FixedUpdate()
    {
        if (StageManager.Instance.isPause) return;

        if (rotateDirection == RotateDirection.Left)
        {
            // Rolls 1 degree per fixed step and flips direction only once z exceeds 70, e.g. at
            // 71, so the swing spans about -71..71.
            modelContainer.localRotation = modelContainer.localRotation * Quaternion.Euler(0, 0, 1);

            if (GetEulerAngle(modelContainer.localRotation.eulerAngles).z > 70)
            {
                rotateDirection = RotateDirection.Right;
            }
        }
        else if (rotateDirection == RotateDirection.Right)
        {
            modelContainer.localRotation = modelContainer.localRotation * Quaternion.Euler(0, 0, -1);

            if (GetEulerAngle(modelContainer.localRotation.eulerAngles).z < -70)
            {
                rotateDirection = RotateDirection.Left;
            }
        }
    }

    public override void OnDemage(int demage)
    {
        // There is no state check, so damage counts anywhere along the path.
        life -= demage;

        if (life <= 0)
        {
            life = 0;
            OnDead();
        }
    }

    public override void OnDead()
    {
        if (isDead) return;

        isDead = true;
        FightPlayerInfoManager.Instance.killEnemyCount++;
        // The object is returned before the effects spawn; the drops still take their positions
        // from this object.
        ReturnGameObject();

        GameObject explosionObj = PoolManager.Instance.GetObject(explosionDir);
        explosionObj.transform.SetParent(MapManager.Instance.explosionEffectContainer);
        explosionObj.transform.position = gameObject.transform.position;
        explosionObj.transform.rotation = Quaternion.identity;

        // The int Range excludes its max, giving 3 or 4 diamonds.
        diamondCount = Random.Range(3, 5);

        for (int i = 0; i < diamondCount; ++i)
        {
            int colorIndex = Random.Range(0, 3);
            string prePath = diamondDir + "_" + colorIndex;
            GameObject obj = PoolManager.Instance.GetObject(prePath);
            obj.transform.SetParent(MapManager.Instance.itemContainer);
            obj.transform.position = gameObject.transform.position;

            // Each diamond targets a random direction of 0..359 degrees at a random radius of
            // 0.1..0.8 around the death point.
            int angle = Random.Range(0, 360);

            float distance = Random.Range(0.1f, 0.8f);

            Vector3 rotateCenterPosition = gameObject.transform.position + new Vector3(Mathf.Cos(Mathf.Deg2Rad * angle), 0, Mathf.Sin(Mathf.Deg2Rad * angle)) * distance;
            obj.GetComponent<DiamondController>().SetExplosionTargetPosition(rotateCenterPosition);
            obj.transform.rotation = Quaternion.identity;
        }
    }

    void OnDisable()
    {
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.GamePause, OnPause);
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.GameResume, OnResume);
    }

    void OnDestroy()
    {
        // Removes the listener added in Start.
        tweenPath.onComplete.RemoveAllListeners();

        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.GamePause, OnPause);
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.GameResume, OnResume);
    }
}
