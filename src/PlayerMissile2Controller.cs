/*
 * Flies a pooled player missile through a faster curved entry and then straight ahead, steering
 * toward targetTransform. The entry tween's completion switches Enter to Fight, and a five-second
 * Invoke returns the missile to the pool; pause and resume messages stop and restart that timer
 * and the tween. It reacts only to touching its own assigned target, where it spawns an explosion
 * by instantiation and deals damage.
 */
using UnityEngine;
using DG.Tweening;
using DG;
using QFramework;

public class PlayerMissile2Controller : PlayerMissileController
{
    /// <summary>
    /// Static, so every instance shares one loaded prefab.
    /// </summary>
    static GameObject explosionMod;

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
        // Start runs once per component, not on each pool reuse, and the static check means only
        // the first missile loads the resource.
        if (explosionMod == null)
        {
            explosionMod = Resources.Load<GameObject>("Prefabs/Effect/PlayerBulletExplosion");
        }
    }

    private void OnEnable()
    {
        // Lifetime limit of five seconds per enable; unlike the first missile type,
        // targetTransform is not cleared here, so a reused missile keeps its previous target.
        Invoke("ReturnGameObject", 5.0f);
        this.state = MissleState.Enter;
        this.trailRenderer.enabled = true;
        this.transform.rotation = Quaternion.identity;

        QMsgDispatcher.RegisterLogicMsg(this, QMsgType.GamePause, OnPause);
        QMsgDispatcher.RegisterLogicMsg(this, QMsgType.GameResume, OnResume);
    }

    public override void OnPause(params object[] paramList)
    {
        if (this.state == MissleState.Enter)
        {
            if(pathTweener != null)
            {
                pathTweener.Pause();
            }
        }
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
        // The timer restarts at a full five seconds because OnPause cancelled it.
        Invoke("ReturnGameObject", 5.0f);
    }

    public void SetEnterPosition(Vector3 enterPosition)
    {
        this.enterEndPosition = enterPosition;
        Vector3[] positionArray = new Vector3[3];
        positionArray[0] = this.transform.position;
        // Middle point goes only 25% of the x distance: from (0,0,0) to (4,0,10) it is (1,0,5).
        positionArray[1] = new Vector3(this.transform.position.x + (this.enterEndPosition.x - this.transform.position.x) * 0.5f / 2, this.transform.position.y, (this.enterEndPosition.z + this.transform.position.z) / 2);
        positionArray[2] = this.enterEndPosition;
        // Half the entry time of the first missile type, with DOTween's default ease since none is
        // set.
        pathTweener = this.transform.DOPath(positionArray, 0.3f, PathType.CatmullRom, PathMode.Full3D);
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
        if (this.state == MissleState.Enter)
        {
           
        }
        else if (this.state == MissleState.Fight)
        {
            if (this.targetTransform != null)
            {
                this.transform.LookAt(this.targetTransform);
            }

            // Forward motion per fixed step; with no target the missile keeps its current heading.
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
        // Only the assigned target counts as a hit; with targetTransform null no collider matches,
        // so the missile flies on until its timer returns it.
        if(other.transform == targetTransform)
        {
            ReturnGameObject();

            // Instantiated rather than pooled, parented under the shared explosion container.
            GameObject explosionGameObject = Instantiate(explosionMod, MapManager.Instance.explosionEffectContainer);
            explosionGameObject.transform.position = this.transform.position;
            explosionGameObject.transform.rotation = Quaternion.identity;

            EnemyController controller = targetTransform.GetComponent<EnemyController>();
            // Lowers this target's aim counter, kept at zero or above, before applying damage.
            controller.autoAimedMissileCount--;
            if(controller.autoAimedMissileCount < 0)
            {
                controller.autoAimedMissileCount = 0;
            }
            controller.OnDemage(demage);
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
