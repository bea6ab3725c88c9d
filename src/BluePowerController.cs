/*
 * Drives a pooled falling pickup that grants fire power to the player. Each physics step it stops
 * while the game is paused, returns itself to the pool once it passes z = -5, and spins its
 * "Container" child. It then either weaves sideways while drifting toward -z, or homes in on the
 * player plane after coming within 0.2 units of it. Touching the player grants the item and pools
 * the object. Message registration is tied to enable and disable, so each reuse from the pool
 * registers once.
 */
using QFramework;
using UnityEngine;

public class BluePowerController : DropItemController
{
    public int score = 10;
    public float speed = 0.02f;

    /// <summary>
    /// Cached in Awake; FixedUpdate rotates it every step, so a prefab without a child named
    /// "Container" fails there.
    /// </summary>
    private Transform cubeContainer;
    private bool isFollow;
    private MoveDirection direction;

    private void Awake()
    {
        cubeContainer = CustomExtendMethod.GetChildByName(transform, "Container");
    }

    void Start()
    {
    }

    private void OnEnable()
    {
        // Random.Range with int bounds excludes the upper bound, so this yields 0 or 1 and gives
        // an even chance of starting left or right.
        if (Random.Range(0, 2) == 1)
            direction = MoveDirection.Left;
        else
            direction = MoveDirection.Right;
        // Reset on each enable because pooled objects keep field values from their previous use.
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

    private void FixedUpdate()
    {
        if (StageManager.Instance.isPause) return;
        // Objects that get past the player are recycled rather than destroyed; the return skips
        // all movement for this step.
        if (transform.position.z < -5)
        {
            PoolManager.Instance.ReturnObject(gameObject);
            return;
        }

        cubeContainer.Rotate(new Vector3(-5, 0, 0));

        // Following is one-way: once set it stays true until the next OnEnable.
        if (!isFollow)
            if (Vector3.Distance(transform.position, MapManager.Instance.playerPlane.transform.position) < 0.2f)
                isFollow = true;
        if (isFollow)
        {
            // The public speed value is overwritten every step: 0.07 while following, 0.015 while
            // drifting.
            speed = 0.07f;
            // LookAt turns forward toward the player, so the local-space Translate below moves
            // straight at it.
            transform.LookAt(MapManager.Instance.playerPlane.transform);
            transform.Translate(Vector3.forward * speed);
        }
        else
        {
            speed = 0.015f;
            var dV3 = new Vector3(0, 0, -speed);
            // Weaves between x = -2 and x = 2 at 0.01 per step; for example, moving Right from x =
            // 1.5 flips to Left after about 51 steps.
            if (direction == MoveDirection.Left)
            {
                dV3 = new Vector3(-0.01f, 0, -speed);
                if (transform.position.x < -2f) direction = MoveDirection.Right;
            }
            else if (direction == MoveDirection.Right)
            {
                dV3 = new Vector3(0.01f, 0, -speed);
                if (transform.position.x > 2f) direction = MoveDirection.Left;
            }

            // Translate defaults to local space, so dV3 is applied along the object's own axes.
            transform.Translate(dV3);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            // The item is granted before pooling; the call receives 2.
            PlayerPlaneController.Instance.GetFirePowerItem(2);
            PoolManager.Instance.ReturnObject(gameObject);
        }
    }

    /// <summary>
    /// Matches the registrations in OnEnable, so a pooled, inactive object receives no pause or
    /// resume messages.
    /// </summary>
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
