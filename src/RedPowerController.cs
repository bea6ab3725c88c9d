/*
 * A red power pickup with the same drift, weave and homing pattern as the red envelope, but slower
 * and with a tighter pull. It drifts 0.015 units per step toward -z and starts homing at 0.07 per
 * step only within 0.2 units of the player's plane. On touching a Player-tagged object it grants
 * one fire power item and returns to the pool; it is also returned once past z = -5.
 */
using QFramework;
using UnityEngine;

public class RedPowerController : DropItemController
{
    public int score = 10;
    public float speed = 0.02f;

    Transform cubeContainer;

    bool isFollow;

    //向左侧或右侧移动
    private MoveDirection direction;

    private void Awake()
    {
        cubeContainer = transform.GetChildByName("Container");
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    private void OnEnable()
    {
        // Even odds of starting left or right, since Random.Range(0, 2) returns 0 or 1.
        if (Random.Range(0, 2) == 1)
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

        //超出z=-5这个点就后退了
        if (transform.position.z < -5)
        {
            PoolManager.Instance.ReturnObject(this.gameObject);
            return;
        }
        
        cubeContainer.Rotate(new Vector3(-5, 0, 0));

        // The 0.2 radius is far tighter than the envelope's 1.5, so this pickup mostly drifts
        // until the player nearly reaches it. isFollow stays set until the next enable.
        if (!isFollow && Vector3.Distance(transform.position,MapManager.Instance.playerPlane.transform.position) < 0.2f)
        {
            isFollow = true;
        }

        if (isFollow)
        {
            speed = 0.07f;
            transform.LookAt(MapManager.Instance.playerPlane.transform);
            transform.Translate(Vector3.forward * speed);
        }
        else
        {
            speed = 0.015f;
            Vector3 moveVec = new Vector3(0, 0, -speed);
            if (direction == MoveDirection.Left)
            {
                moveVec = new Vector3(-0.01f, 0, -speed);
                if (transform.position.x < -2)
                {
                    direction = MoveDirection.Right;
                }
            }
            else if (direction == MoveDirection.Right)
            {
                moveVec = new Vector3(0.01f, 0, -speed);
                if (transform.position.x > 2)
                {
                    direction = MoveDirection.Left;
                }
            }

            transform.Translate(moveVec);
        }
        
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            PlayerPlaneController.Instance.GetFirePowerItem(1);
            PoolManager.Instance.ReturnObject(this.gameObject);
        }
    }
    
    void OnDisable()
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
