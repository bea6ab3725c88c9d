/*
 * Flies a pooled player missile along a short curved entry path and then straight forward, turning
 * toward a target while one is assigned. SetEnterPosition builds the DOTween path, and finishing
 * it switches the state from Enter to Fight; only Fight and Exit move the missile in FixedUpdate.
 * A five-second Invoke returns the missile to the pool, and pause and resume messages stop and
 * restart both that timer and the entry tween.
 */
using UnityEngine;
using DG.Tweening;
using DG;
using QFramework;

public class PlayerMissile1Controller : PlayerMissileController
{
    /// <summary>
    /// Path passed to PoolManager.GetObject to fetch the hit effect.
    /// </summary>
    private string explosionDir = "Prefabs/Effect/FireBallBlueHit";

    private TrailRenderer trailRenderer;

    public Vector3 enterEndPosition;

    public Transform targetTransform;

    Tweener pathTweener;

    private void Awake()
    {
        trailRenderer = GetComponentInChildren<TrailRenderer>();
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    private void OnEnable()
    {
        // Lifetime limit: five seconds after each enable the missile goes back to the pool unless
        // a hit returns it first.
        Invoke("ReturnGameObject", 5.0f);
        this.state = MissleState.Enter;
        this.trailRenderer.enabled = true;
        this.transform.rotation = Quaternion.identity;
        // targetTransform is public and is not set elsewhere in this class, so a reused missile
        // flies straight until something assigns it.
        this.targetTransform = null;

        QMsgDispatcher.RegisterLogicMsg(this, QMsgType.GamePause, OnPause);
        QMsgDispatcher.RegisterLogicMsg(this, QMsgType.GameResume, OnResume);
    }

    public override void OnPause(params object[] paramList)
    {
        if(this.state == MissleState.Enter)
        {
            if (pathTweener != null)
            {
                pathTweener.Pause();
            }
        }
        // This clears the lifetime timer, and OnResume starts a fresh full five seconds, so time
        // already flown is not counted.
        CancelInvoke();
    }

    public override void OnResume(params object[] paramList)
    {
        if (this.state == MissleState.Enter)
        {
            if (pathTweener != null)
            {
                pathTweener.Play();
            }
        }
        Invoke("ReturnGameObject", 5.0f);
    }

    public void SetEnterPosition(Vector3 enterPosition)
    {
        this.enterEndPosition = enterPosition;
        Vector3[] positionArray = new Vector3[3];
        positionArray[0] = this.transform.position;
        // Middle control point: x goes 75% of the way to the end, y keeps the start height, and z
        // is the midpoint. From (0,0,0) to (4,0,10) it is (3,0,5).
        positionArray[1] = new Vector3(this.transform.position.x + (this.enterEndPosition.x - this.transform.position.x) * 1.5f / 2, this.transform.position.y, (this.enterEndPosition.z + this.transform.position.z) / 2);
        positionArray[2] = this.enterEndPosition;
        pathTweener = this.transform.DOPath(positionArray, 0.6f, PathType.CatmullRom, PathMode.Full3D).SetEase(Ease.Linear);
        // Kill in ReturnGameObject stops the tween without completing it, so a missile returned
        // mid-entry never switches to Fight.
        pathTweener.OnComplete(EnterEnd);
    }

    void EnterEnd()
    {
        this.state = MissleState.Fight;
    }

    private void FixedUpdate()
    {
        if (StageManager.Instance.isPause)
            return;
        // A target whose GameObject is inactive is dropped, so the missile keeps its last heading.
        if (targetTransform != null && !targetTransform.gameObject.activeSelf)
        {
            this.targetTransform = null;
        }
        if (this.state == MissleState.Enter)
        {

        }
        else if (this.state == MissleState.Fight)
        {
            if (this.targetTransform != null)
            {
                this.transform.LookAt(this.targetTransform);
            }

            // speed is a distance per fixed step along the missile's own forward axis, which
            // LookAt has just aimed.
            this.transform.Translate(Vector3.forward * speed);
        }
        else
        {
            if (this.state == MissleState.Exit)
            {
                this.transform.Translate(Vector3.forward * speed);
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if(other.tag == "SmallEnemy")
        {
            // The missile is returned before the z check, so every SmallEnemy hit uses it up; its
            // position is still read below for the explosion.
            ReturnGameObject();
            if(other.transform.position.z > 6.0f)
            {
                return;
            }

            GameObject explosionGameObject = PoolManager.Instance.GetObject(explosionDir);
            explosionGameObject.transform.SetParent(MapManager.Instance.explosionEffectContainer);
            explosionGameObject.transform.position = this.transform.position;
            explosionGameObject.transform.rotation = Quaternion.identity;

            other.gameObject.GetComponent<EnemyController>().OnDemage(demage);
            // The aim counter is lowered on the assigned target, which can differ from the enemy
            // hit, and is kept from going below zero.
            if (targetTransform != null)
            {
                EnemyController enemyController = this.targetTransform.gameObject.GetComponent<EnemyController>();
                enemyController.autoAimedMissileCount--;
                if(enemyController.autoAimedMissileCount < 0)
                {
                    enemyController.autoAimedMissileCount = 0;
                }
            }
        }
    }

    public override void ReturnGameObject()
    {
        if (pathTweener != null)
        {
            pathTweener.Kill();
            pathTweener = null;
        }
        PoolManager.Instance.ReturnObject(this.gameObject);
        CancelInvoke();
        this.trailRenderer.enabled = false;
        this.trailRenderer.Clear();
    }

    /// <summary>
    /// Pairs with the registration in OnEnable, so an inactive pooled missile stops getting pause
    /// and resume messages.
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
