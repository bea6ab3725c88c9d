/*
 * Pooled enemy bullet that flies forward each unpaused physics step while spinning its Container
 * child, and bounces off side walls at x = ±3. It returns itself to the pool 10 seconds after
 * being enabled. OnEnable schedules that timeout and subscribes to the pause and resume messages,
 * and OnDisable and OnDestroy unsubscribe them. A pause cancels the timer, and a resume restarts
 * it at a full 10 seconds, so time spent paused lengthens the bullet's life.
 */
using UnityEngine;
using QFramework;

public class Boss7TribbleRotateBulletController : EnemyBulletController, IMsgReceiver
{
    private Transform container;

    private void Start()
    {
        // Looked up once here; FixedUpdate spins it 5 degrees per step about its local up axis.
        container = transform.GetChildByName("Container");
    }

    private void OnEnable()
    {
        Invoke("ReturnGameObject", 10f);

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
        Invoke("ReturnGameObject", 10f);
    }

    private void FixedUpdate()
    {
        if (StageManager.Instance.isPause)
        {
            return;
        }

        container.transform.Rotate(Vector3.up, 5f);

        // Translate works in local space, so speed is the distance moved along the bullet's own
        // forward each fixed step.
        transform.Translate(Vector3.forward * speed);
        Vector3 direction = transform.forward;
        // Past |x| > 3 a heading still going outward is mirrored off the side wall.
        if (transform.position.x > 3 && transform.forward.x > 0)
        {
            // Reflecting across an x-axis normal negates only the x component, e.g. forward (0.6,
            // 0, 0.8) becomes (-0.6, 0, 0.8).
            direction = Vector3.Reflect(transform.forward, Vector3.left);
        }
        else if (transform.position.x < -3 && transform.forward.x < 0)
        {
            direction = Vector3.Reflect(transform.forward, Vector3.right);
        }
        transform.rotation = Quaternion.LookRotation(direction);
    }

    private void ReturnGameObject()
    {
        PoolManager.Instance.ReturnObject(gameObject);
        // Clears any ReturnGameObject call that is still pending.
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
