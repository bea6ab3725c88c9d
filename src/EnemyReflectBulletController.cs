/*
 * Pooled enemy bullet that moves along its forward each unpaused physics step and bounces off side
 * walls at x = ±3. It returns itself to the pool after 5 seconds, or when it hits the player and
 * deals damage scaled by the stage damage rate. Pause messages cancel the timeout and resume
 * messages restart it at a full 5 seconds. OnEnable subscribes to those messages, and OnDisable
 * and OnDestroy unsubscribe them.
 */
using UnityEngine;
using QFramework;
using DG.Tweening;

public class EnemyReflectBulletController : EnemyBulletController, IMsgReceiver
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

        transform.Translate(Vector3.forward * speed);
        // If no wall is crossed, the heading stays the same and the LookRotation below just
        // re-applies it.
        Vector3 direction = transform.forward;
        // The check needs both a position past the wall and an outward heading, so a bullet
        // already turned back is not reflected again while still beyond x = 3.
        if (transform.position.x > 3 && transform.forward.x > 0)
        {
            // Reflecting across an x normal negates only x, e.g. forward (0.6, 0, 0.8) becomes
            // (-0.6, 0, 0.8).
            direction = Vector3.Reflect(transform.forward, Vector3.left);
        }
        else if (transform.position.x < -3 && transform.forward.x < 0)
        {
            direction = Vector3.Reflect(transform.forward, Vector3.right);
        }
        transform.rotation = Quaternion.LookRotation(direction);
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            ReturnGameObject();
            // Damage is demage times demageRate divided by 100, e.g. 10 at a rate of 150 gives 15.
            other.gameObject.GetComponent<PlayerPlaneController>().OnDemage(demage * StageManager.Instance.demageRate / 100);
        }
    }

    private void ReturnGameObject()
    {
        PoolManager.Instance.ReturnObject(gameObject);
        // Clears the pending timeout when the return comes from a player hit.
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
