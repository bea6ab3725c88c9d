/*
 * Drives a pickup whose shown model, and with it bulletType, cycles through up to five entries of
 * powerItemModelList. Meanwhile it drifts and zig-zags toward negative z and chases the player
 * plane once within 0.2 units. OnEnable picks a random direction and a random type. FixedUpdate
 * advances the type every changeInterval seconds, then spins and moves the item, and pools it past
 * z -5. On contact the current bulletType goes to GetFirePowerItem.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using QFramework;

public class RandomPowerItemController : DropItemController
{
    public int score = 10;

    public float speed = 0.02f;

    private Transform cubeContainer;

    private bool isFollow;

    private MoveDirection direction;

    public int bulletType;

    public List<Transform> powerItemModelList;

    float lastChangeTime;
    /// <summary>
    /// Seconds between type changes, compared against lastChangeTime.
    /// </summary>
    private float changeInterval = 3f;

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
        var randomDirection=Random.Range(0, 2);
        if (randomDirection == 1)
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
        // Gives 0 to 4, the same range FixedUpdate cycles through.
        int randomBulletType = Random.Range(0, 5);
        SetBulletType(randomBulletType);
    }

    public void SetBulletType(int bulletType)
    {
        // An index outside the list is rejected before anything changes, so the shown model, the
        // bulletType field and lastChangeTime all stay as they were.
        if (bulletType < 0 || bulletType >= powerItemModelList.Count)
        {
            return;
        }

        // Every model is hidden first so that only the chosen one is left active.
        for (int i = 0; i < powerItemModelList.Count; i++)
        {
            powerItemModelList[i].gameObject.SetActive(false);
        }

        powerItemModelList[bulletType].gameObject.SetActive(true);

        this.bulletType = bulletType;

        // Resetting the timer restarts the wait after each accepted change, including the one made
        // in OnEnable.
        lastChangeTime = Time.time;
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
        if (this.transform.position.z<-5)
        {
            PoolManager.Instance.ReturnObject(gameObject);
            return;
        }

        // The comparison is strict: with lastChangeTime at 10.0, the change comes on the first
        // fixed step after 13.0.
        if (Time.time - lastChangeTime > changeInterval)
        {
            // The field itself is incremented, so if SetBulletType rejects the index the field
            // still moves on while the timer does not. With three models, after 2 the field passes
            // through 3 and 4 on consecutive steps before 0 is accepted.
            bulletType++;
            bulletType %= 5;
            SetBulletType(bulletType);
        }

        cubeContainer.Rotate(new Vector3(-5, 0, 0));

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
            // Chasing overrides speed to 0.07 per step toward the player; drifting below resets it
            // to 0.01.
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
                // Flipping after movePos is set lets the item take one more step past -2 before
                // turning.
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
            // Sends whatever bulletType holds at the moment of contact.
            PlayerPlaneController.Instance.GetFirePowerItem(bulletType);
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
