/*
 * Runs a pooled diamond pickup in two phases. When enabled it starts in the Explosion state at its
 * own position. SetExplosionTargetPosition tweens it to a target over 0.5 s, and the tween's
 * completion switches it to FallDown. Only in FallDown does FixedUpdate move it: it falls along
 * world -z and homes in on the player plane once within 3 units. Collecting it adds one to the
 * diamond count and refreshes the fight panel. All objects are returned to the pool rather than
 * destroyed.
 */
using DG.Tweening;
using QFramework;
using UnityEngine;

public class Diamond1Controller : DiamondController
{
    private Transform cubeContainer;

    private void Awake()
    {
        cubeContainer = CustomExtendMethod.GetChildByName(transform, "Container");
    }

    void Start()
    {
    }

    private void OnEnable()
    {
        // Pooled objects keep old values, so each enable resets the phase, the target and the
        // follow flag.
        state = DiamondState.Explosion;

        explosionTargetPosition = transform.position;
        isFollow = false;
        QMsgDispatcher.RegisterLogicMsg(this, QMsgType.GamePause, OnPause);
        QMsgDispatcher.RegisterLogicMsg(this, QMsgType.GameResume, OnResume);
    }

    public override void OnPause(params object[] paramList)
    {
    }

    public override void OnResume(params object[] paramList)
    {
    }

    public override void SetExplosionTargetPosition(Vector3 targetPosition)
    {
        explosionTargetPosition = targetPosition;
        // DOMove drives the position itself; FixedUpdate leaves the position alone until
        // ExplosionEnd changes the state.
        transform.DOMove(explosionTargetPosition, 0.5f).OnComplete(ExplosionEnd);
    }

    protected override void ExplosionEnd()
    {
        state = DiamondState.FallDown;
    }

    private void FixedUpdate()
    {
        if (StageManager.Instance.isPause) return;
        if (transform.position.z < -5)
        {
            PoolManager.Instance.ReturnObject(gameObject);
            return;
        }

        cubeContainer.Rotate(new Vector3(3, 5, 4));
        // During Explosion only the spin runs, so the tween alone controls movement.
        if (state == DiamondState.FallDown)
        {
            // The follow radius here is 3 units, far wider than the 0.2 used by the power pickup,
            // so diamonds are pulled in from a distance.
            if (!isFollow)
                if (Vector3.Distance(transform.position, MapManager.Instance.playerPlane.transform.position) < 3)
                    isFollow = true;
            if (isFollow)
            {
                transform.LookAt(MapManager.Instance.playerPlane.transform);
                transform.Translate(Vector3.forward * followSpeed);
            }
            else
            {
                // Space.World keeps the fall along world -z no matter how the object was rotated
                // before.
                transform.Translate(Vector3.back * moveSpeed, Space.World);
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            // The object is pooled first; the audio, the counter and the panel refresh still run
            // after it in the same call.
            PoolManager.Instance.ReturnObject(gameObject);
            PlayerPlaneController.Instance.PlayGetDiamondAudio();
            FightPlayerInfoManager.Instance.diamondCount += 1;
            FightInfoPanelController.Instance.RefreshAll();
        }
    }

    private void OnDisable()
    {
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.GamePause, OnPause);
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.GameResume, OnResume);
    }

    private void OnDestroy()
    {
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.GamePause, OnPause);
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.GameResume, OnResume);
    }
}
