/*
 * Controls an enemy that moves along its forward axis by speed each fixed step and is returned
 * once its world z drops below -5. Its model rocks about ±30 degrees around z while it flies. When
 * life reaches zero, OnDead returns the object and spawns an explosion and three or four diamonds.
 * With no tween to drive, the pause and resume handlers are empty, and FixedUpdate checks the
 * stage pause flag instead.
 */
using UnityEngine;
using DG.Tweening;
using QFramework;

//大怪物3

public class Enemy1_3Controller : EnemyController
{
    private string explosionDir = "Prefabs/Effect/SmallEnemyExplosion";
    private string diamondDir = "Prefabs/DropItem/Diamond";
    private string bulletDir = "Prefabs/EnemyBullet/EnemyBullet";


    private Transform modelContainer;

    void Awake()
    {
        modelContainer = transform.GetChildByName("ModelContainer");
    }

    // Use this for initialization
    void Start()
    {

    }

    void OnEnable()
    {
        isDead = false;
        autoAimedMissileCount = 0;
        autoFollowedBulletCount = 0;
        // Reset on every enable so that a reused instance starts alive at full life.
        life = lifeMax;
        QMsgDispatcher.RegisterLogicMsg(this, QMsgType.GamePause, OnPause);
        QMsgDispatcher.RegisterLogicMsg(this, QMsgType.GameResume, OnResume);
    }
    public override void OnPause(params object[] paramList)
    {

    }

    public override void OnResume(params object[] paramList)
    {

    }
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
        // speed is applied once per fixed step, so movement follows the physics tick rate rather
        // than the frame rate.
        transform.Translate(Vector3.forward * speed);
        if (transform.position.z < -5)
        {
            // The return happens mid-step; the rocking below still runs for this tick.
            ReturnGameObject();
        }


        if (rotateDirection == RotateDirection.Left)
        {
            // Rocks 1.2 degrees per step and reverses once the signed z passes 30 or -30.
            modelContainer.localRotation = modelContainer.localRotation * Quaternion.Euler(0, 0, 1.2f);

            if (GetEulerAngle(modelContainer.localRotation.eulerAngles).z > 30)
            {
                rotateDirection = RotateDirection.Right;
            }
        }
        else if (rotateDirection == RotateDirection.Right)
        {
            modelContainer.localRotation = modelContainer.localRotation * Quaternion.Euler(0, 0, -1.2f);

            if (GetEulerAngle(modelContainer.localRotation.eulerAngles).z < -30)
            {
                rotateDirection = RotateDirection.Left;
            }
        }
    }

    public override void OnDemage(int demage)
    {
        // Damage counts at any time; there is no state gate.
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
        // The object is returned before the effects spawn; they still use its position.
        ReturnGameObject();

        GameObject explosionObj = PoolManager.Instance.GetObject(explosionDir);
        explosionObj.transform.SetParent(MapManager.Instance.explosionEffectContainer);
        explosionObj.transform.position = gameObject.transform.position;
        explosionObj.transform.rotation = Quaternion.identity;

        // Gives 3 or 4 diamonds, because the int Range excludes its max.
        diamondCount = Random.Range(3, 5);

        for (int i = 0; i < diamondCount; ++i)
        {
            int colorIndex = Random.Range(0, 3);
            string prePath = diamondDir + "_" + colorIndex;
            GameObject obj = PoolManager.Instance.GetObject(prePath);
            obj.transform.SetParent(MapManager.Instance.itemContainer);
            obj.transform.position = gameObject.transform.position;

            int angle = Random.Range(0, 360);

            // Each diamond targets a random angle at 0.1 to 0.8 units from the death point.
            float distance = Random.Range(0.1f, 0.8f);

            Vector3 rotateCenterPosition = gameObject.transform.position + new Vector3(Mathf.Cos(Mathf.Deg2Rad * angle), 0, Mathf.Sin(Mathf.Deg2Rad * angle)) * distance;
            obj.GetComponent<DiamondController>().SetExplosionTargetPosition(rotateCenterPosition);
            obj.transform.rotation = Quaternion.identity;
        }
    }

    void OnDisable()
    {
        // Pairs with the registrations in OnEnable; OnDestroy repeats the same calls.
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.GamePause, OnPause);
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.GameResume, OnResume);
    }

    void OnDestroy()
    {
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.GamePause, OnPause);
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.GameResume, OnResume);
    }
}
