/*
 * Drives a spinning power-up pickup that falls toward negative z and weaves sideways, reversing
 * once it passes x -2 or 2. Within 0.2 units of the player plane it turns to pursue it. On contact
 * it calls GetPowerUpItem and is returned to the pool. OnEnable randomizes the opening direction
 * and clears the chase flag; FixedUpdate holds all motion and returns early while the stage is
 * paused.
 */
using UnityEngine;
using DG.Tweening;
using QFramework;
public class PowerUpItemController : DropItemController
{
    public int score = 10;

    public float speed = 0.02f;

    private Transform cubeContainer;

    private bool isFollow;

    private MoveDirection direction;

    public int bulletType;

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
        // Only 0 or 1 can come back here, since the upper bound is excluded.
        int otherDirection=Random.Range(0, 2);
        if (otherDirection == 1)
        {
            direction = MoveDirection.Left;
        }
        else
        {
            direction = MoveDirection.Right;
        }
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

    void FixedUpdate()
    {
        if (StageManager.Instance.isPause)
        {
            return;
        }
        // Past z -5 the item is pooled and the rest of the step is skipped.
        if (this.transform.position.z<-5)
        {
            PoolManager.Instance.ReturnObject(gameObject);
            return;
        }

        cubeContainer.Rotate(new Vector3(-5, 0, 0));

        // Once set, isFollow is never cleared in this method, so pursuit continues until the
        // object is disabled.
        if (!isFollow)
        {
            var offset = Vector3.Distance(transform.position, MapManager.Instance.playerPlane.transform.position);

            if (offset < 0.2f)
            {
                isFollow = true;
            }
        }

        if (isFollow)
        {
            // Every step rewrites speed: 0.07 in pursuit and 0.01 while weaving.
            speed = 0.07f;
            transform.LookAt(MapManager.Instance.playerPlane.transform);
            transform.Translate(Vector3.forward * speed);
        }
        else
        {
            speed = 0.01f;
            var movePos = new Vector3(0, 0, -speed);
            if (direction == MoveDirection.Left)
            {
                movePos = new Vector3(-0.01f, 0, -speed);
                // The reversal is only checked after this step's offset is chosen, so the item
                // overshoots by one step. From x -2.003 heading Left it lands at -2.013.
                if (transform.position.x < -2)
                {
                    direction = MoveDirection.Right;
                }
            }
            else if (direction == MoveDirection.Right)
            {
                movePos = new Vector3(0.01f, 0, -speed);
                if (transform.position.x > 2)
                {
                    direction = MoveDirection.Left;
                }
            }
            transform.Translate(movePos, Space.World);
        }
    }

    private void OnTriggerEnter(Collider other)
    {

        if (other.tag == "Player")
        {
            // The effect is granted before the object goes back to the pool.
            PlayerPlaneController.Instance.GetPowerUpItem();
            PoolManager.Instance.ReturnObject(gameObject);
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
