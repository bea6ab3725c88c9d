/*
 * Runs a diamond pickup that is first tweened out to a target point and then homes in on the
 * player plane until touched. OnEnable puts it in the Explosion state. SetExplosionTargetPosition
 * starts a one-second move, and when that move completes the state becomes FallDown. Only in
 * FallDown does FixedUpdate chase the player. Touching the player pools the object, plays a sound
 * and adds one diamond.
 */
using DG.Tweening;
using QFramework;
using UnityEngine;

public class Diamond2Controller : DiamondController
{
    private Transform cubeContainer;

    void Awake()
    {
        cubeContainer = this.transform.GetChildByName("Container");
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    private void OnEnable()
    {
        state = DiamondState.Explosion;
        // Until a target is set, the target is the current position. Without a
        // SetExplosionTargetPosition call the state stays Explosion and the diamond never chases.
        explosionTargetPosition = this.transform.position;
        isFollow = false;
        this.RegisterLogicMsg(QMsgType.GamePause, OnPause);
        this.RegisterLogicMsg(QMsgType.GameResume, OnResume);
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
        base.transform.DOMove(explosionTargetPosition, 1f).OnComplete(ExplosionEnd);
    }

    protected override void ExplosionEnd()
    {
        state = DiamondState.FallDown;
    }

    private void FixedUpdate()
    {
        // While paused nothing below runs, so there is no spin, chase or despawn.
        if (StageManager.Instance.isPause)
        {
            return;
        }

        if (this.transform.position.z < -5f)
        {
            PoolManager.Instance.ReturnObject(gameObject);
            return;
        }

        cubeContainer.Rotate(new Vector3(3f, 5f, 4f));
        if (state == DiamondState.FallDown)
        {
            isFollow = true;
            transform.LookAt(MapManager.Instance.playerPlane.transform);
            // LookAt aims the local forward axis at the player, so this local-space step moves
            // followSpeed units (0.1 by default) straight toward it.
            transform.Translate(Vector3.forward * followSpeed);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            PoolManager.Instance.ReturnObject(gameObject);
            PlayerPlaneController.Instance.PlayGetDiamondAudio();
            FightPlayerInfoManager.Instance.diamondCount++;
            FightInfoPanelController.Instance.RefreshAll();
        }
    }

    private void OnDisable()
    {
        this.UnRegisterLogicMsg(QMsgType.GamePause, OnPause);
        this.UnRegisterLogicMsg(QMsgType.GameResume, OnResume);
    }

    private void OnDestroy()
    {
        this.UnRegisterLogicMsg(QMsgType.GamePause, OnPause);
        this.UnRegisterLogicMsg(QMsgType.GameResume, OnResume);
    }
}
