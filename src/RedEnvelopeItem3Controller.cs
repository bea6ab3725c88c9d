/*
 * Drives a spinning red envelope that drifts toward negative z at 0.05 per step and weaves
 * sideways between about x -2 and 2. It chases the player plane at 0.1 per step once within 5
 * units. On contact it sets getRedEnvelope, pools itself, plays the power sound, pauses the stage
 * and opens the red envelope popup. OnEnable resets the direction and chase flag for each enable,
 * and FixedUpdate makes no move while the stage is paused.
 */
using UnityEngine;
using DG.Tweening;
using QFramework;
public class RedEnvelopeItem3Controller : DropItemController
{
    public int score = 10;

    public float speed = 0.02f;

    private Transform cubeContainer;

    private bool isFollow;

    private MoveDirection direction;

    public int bulletType;

    private AudioSource mAudio;
    void Awake()
    {
        cubeContainer = this.transform.GetChildByName("Container");
        // The AudioSource is fetched from this same object and is null if none is attached.
        mAudio = this.transform.GetComponent<AudioSource>();
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    private void OnEnable()
    {
        // Only 0 or 1 is possible, as the integer overload excludes its maximum.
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
        if (this.transform.position.z <-5)
        {
            PoolManager.Instance.ReturnObject(gameObject);
            return;
        }

        cubeContainer.Rotate(new Vector3(-5, 0, 0));

        // The 5-unit test runs until it first passes; isFollow then stays set for the rest of this
        // enable.
        if (!isFollow)
        {
            var offset = Vector3.Distance(transform.position, MapManager.Instance.playerPlane.transform.position);

            if (offset < 5)
            {
                isFollow = true;
            }
        }

        if (isFollow)
        {
            // Each step overwrites speed: 0.1 toward the player in chase mode, 0.05 along negative
            // z in drift mode.
            speed = 0.1f;
            transform.LookAt(MapManager.Instance.playerPlane.transform);
            transform.Translate(Vector3.forward * speed);
        }
        else
        {
            speed =  0.05f;
            var movePos = new Vector3(0, 0, -speed);
            if (direction == MoveDirection.Left)
            {
                // At 0.01 sideways against 0.05 in z, the weave is shallow: five parts along z for
                // each part in x.
                movePos = new Vector3(-0.01f, 0, -speed);
                if (transform.position.x < -2)
                {
                    direction = MoveDirection.Right;
                }
            }
            else if (direction == MoveDirection.Right)
            {
                movePos = new Vector3(0.01f, 0, -speed);
                // The reversal comes after this step's offset, so heading Right from x 2.006 the
                // envelope lands at 2.016 first.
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
            // No counter or panel refresh happens here; only the flag is set before the object is
            // pooled.
            StageManager.Instance.getRedEnvelope = true;

            PoolManager.Instance.ReturnObject(gameObject);
            PlayerPlaneController.Instance.PlayGetPowerAudio();
            
            // The stage is paused before the red envelope popup is shown, after the object has
            // already been pooled.
            StageManager.Instance.Pause();

            MapUIManager.Instance.ShowPopupPanel(MapPopUpType.RedEnvelope);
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
