/*
 * A red envelope pickup that starts moving to a random side on enable and drifts toward -z while
 * weaving in x. Once within 1.5 units of the player's plane it switches to chasing it. It returns
 * to the pool when it passes z = -5 or touches a Player-tagged object. Collecting it sets the
 * stage's red envelope flag, counts it, refreshes the fight panel and plays the power audio.
 */
using QFramework;
using UnityEngine;

public class RedEnvelopeItemController : DropItemController
{
    public int score = 10;
    public float speed = 0.02f;

    Transform cubeContainer;

    bool isFollow;

    //向左侧或右侧移动
    private MoveDirection direction;

    public int bulletType = 0;

    private AudioSource mAudio;

    private void Awake()
    {
        cubeContainer = transform.GetChildByName("Container");

        mAudio = transform.GetComponent<AudioSource>();
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    private void OnEnable()
    {
        // Random.Range(0, 2) yields 0 or 1, so each side has even odds.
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

        // Once set, isFollow stays true until the next enable, so the envelope keeps homing even
        // if the player moves away.
        if (!isFollow && Vector3.Distance(transform.position,MapManager.Instance.playerPlane.transform.position) < 1.5f)
        {
            isFollow = true;
        }

        // speed is overwritten each step by whichever branch runs. When following, LookAt and then
        // a local forward Translate move it 0.15 units per step straight at the player.
        if (isFollow)
        {
            speed = 0.15f;
            transform.LookAt(MapManager.Instance.playerPlane.transform);
            transform.Translate(Vector3.forward * speed);
        }
        else
        {
            // Otherwise it moves 0.03 per step toward -z plus 0.01 sideways, flipping direction
            // once x passes -2 or 2. This Translate is in local space, so it follows the object's
            // current rotation.
            speed = 0.03f;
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
            StageManager.Instance.getRedEnvelope = true;
        
            FightPlayerInfoManager.Instance.getRedEnvelopeCount++;
            FightInfoPanelController.Instance.RefreshAll();
        
            PoolManager.Instance.ReturnObject(this.gameObject);
            
            PlayerPlaneController.Instance.PlayGetPowerAudio();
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
