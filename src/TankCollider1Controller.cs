/*
 * Collider-side half of a tank that picks which gun to fire from the stage difficulty and forwards
 * all damage to its owning tank. StartFire uses fireGunList index 0, 1 or 2 for Easy, Normal or
 * Hard, so the list needs three entries; any other difficulty fires nothing. The type argument is
 * not read.
 */
using UnityEngine;
using QFramework;

public class TankCollider1Controller : TankColliderController
{
    private float fireInterval = 1.5f;

    private void Awake()
    {

    }

    private void Start()
    {
        // Replaces any inspector value with the GunPoint child; Tank1_4Controller moves and aims
        // this transform every step.
        gunPoint = transform.GetChildByName("GunPoint");
    }

    public override void StartFire(int type = 0)
    {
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


    private void OnEnable()
    {
        isDead = false;
        autoAimedMissileCount = 0;
        autoFollowedBulletCount = 0;
        // Life is reset but never reduced here, because the owning tank's life decides death.
        life = lifeMax;
    }

    public override void OnDemage(int demage)
    {
        // Relies on tankController being set; ReturnTankCollider sets it to null when the collider
        // is pooled.
        tankController.OnDemage(demage);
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
