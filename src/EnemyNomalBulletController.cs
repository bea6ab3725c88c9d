/*
 * Pooled enemy bullet that moves straight along its forward each unpaused physics step. It returns
 * itself to the pool 5 seconds after being enabled, or at once when it hits the player. Pause
 * messages cancel the timeout, and resume messages restart it at a full 5 seconds. OnEnable
 * subscribes to those messages, and OnDisable and OnDestroy unsubscribe them.
 */
using UnityEngine;
using QFramework;
using DG.Tweening;

public class EnemyNomalBulletController : EnemyBulletController, IMsgReceiver
{
    private void Start()
    {

    }

    private void OnEnable()
    {
        Invoke("ReturnGameObject", 5f);

        //注册游戏暂停事件
        QMsgDispatcher.RegisterLogicMsg(this, QMsgType.GamePause, OnPause);
        //注册游戏继续事件
        QMsgDispatcher.RegisterLogicMsg(this, QMsgType.GameResume, OnResume);
    }

    public override void OnPause(params object[] paramList)
    {
        CancelInvoke();
    }

    public override void OnResume(params object[] paramList)
    {
        Invoke("ReturnGameObject", 5f);
    }

    private void FixedUpdate()
    {
        if (StageManager.Instance.isPause)
        {
            return;
        }

        // Translate is in local space, so speed is the distance along the bullet's own forward per
        // fixed step.
        transform.Translate(Vector3.forward * speed);
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            // The bullet is pooled first, and the damage is then applied from its current demage
            // value.
            ReturnGameObject();
            // Damage is demage scaled by demageRate as a percent, e.g. 10 at a rate of 150 gives
            // 15.
            other.gameObject.GetComponent<PlayerPlaneController>().OnDemage(demage * StageManager.Instance.demageRate / 100);
        }
    }

    private void ReturnGameObject()
    {
        PoolManager.Instance.ReturnObject(gameObject);
        // Clears the timeout when the return comes from a player hit instead of from the timer.
        CancelInvoke();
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
