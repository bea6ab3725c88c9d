/*
 * Moves a pooled homing bullet in two phases. SetEnterPosition starts a 0.2-second curved tween
 * out to a point beside the gun. When the tween completes, EnterEnd switches state to Fight and
 * picks the nearest enemy, and FixedUpdate then steers toward that enemy and moves the bullet
 * forward each step. GamePause and GameResume messages, registered only while enabled, halt and
 * restart both the tween and the 5-second lifetime timer. On hitting a SmallEnemy the bullet
 * returns itself to the pool, spawns a hit effect, damages the enemy and lowers its target's
 * autoFollowedBulletCount.
 */
using DG;
using DG.Tweening;
using QFramework;
using UnityEngine;

// 路径曲线，追踪子弹
public class PlayerFollowBulletController : PlayerBulletController
{
    private TrailRenderer trailRenderer;

    /// <summary>
    /// End point of the curved entry path, set by SetEnterPosition.
    /// </summary>
    public Vector3 enterEndPosition;
    public Transform targetTransform;

    /// <summary>
    /// Enter while the entry tween runs, and FixedUpdate does not move the bullet then. Fight means
    /// homing, and Exit means straight flight.
    /// </summary>
    public FollowBulletState state;

    /// <summary>
    /// Kept so that pause, resume and return can reach the running entry tween.
    /// </summary>
    private DG.Tweening.Tweener pathTweener;

    private void Awake()
    {
        trailRenderer = this.GetComponentInChildren<TrailRenderer>();
    }
    void Start()
    {
        
    }

    private void OnEnable()
    {
        //5秒后，子弹归还
        Invoke("ReturnGameObject", 5);
        // The trail is re-enabled here because ReturnGameObject switches it off before pooling.
        if (trailRenderer)
        {
            trailRenderer.enabled = true;
        }
        // A pooled bullet keeps its last rotation and target, so both are reset each time it is
        // re-enabled.
        transform.rotation = Quaternion.identity;
        targetTransform = null;

        // Registered on every enable and removed in OnDisable, so a pooled bullet is subscribed
        // only while it is active.
        QMsgDispatcher.RegisterLogicMsg(this,QMsgType.GamePause,OnPause);
        QMsgDispatcher.RegisterLogicMsg(this, QMsgType.GameResume, OnResume);
    }

    public override void OnPause(params object[] paramList)
    {
        if(state == FollowBulletState.Enter && pathTweener != null){
            pathTweener.Pause();
        }
        // Cancels the pending return. OnResume then schedules a fresh full 5 seconds rather than
        // the time that was left.
        CancelInvoke();
    }

    public override void OnResume(params object[] paramList)
    {
        if(state == FollowBulletState.Enter && pathTweener != null){
            pathTweener.Play();
        }
        Invoke("ReturnGameObject", 5);
    }

    public void SetEnterPosition(Vector3 enterPosition){
        this.enterEndPosition = enterPosition;
        // 设置曲线路径
        Vector3[] paths = new Vector3[] {this.transform.position,
            new Vector3(this.transform.position.x + (enterEndPosition.x - this.transform.position.x) * 1.5f / 2, this.transform.position.y, (enterEndPosition.z + this.transform.position.z) / 2),
            enterEndPosition
         };
        // The middle point lies three quarters of the way along x, with the start's y and the
        // average z, so the curve bulges sideways. For example, start (0,0,0) and end (0.4,0,0.3)
        // give a middle point of (0.3,0,0.15). The tween uses CatmullRom over 0.2 s with a linear
        // ease.
        pathTweener = this.transform.DOPath(paths,0.2f,PathType.CatmullRom,PathMode.Full3D)
            .SetEase(Ease.Linear);
        // EnterEnd runs only when the tween finishes. A tween killed by ReturnGameObject never
        // reaches it.
        pathTweener.OnComplete(this.EnterEnd);
    }

    void EnterEnd(){
        state = FollowBulletState.Fight;
        // The target is chosen once. If that enemy later goes inactive, it is dropped and the
        // bullet keeps flying on its current heading.
        targetTransform =  MapManager.Instance.GetNearestEnemyTransform(transform);
    }

    private void FixedUpdate() {
        // The whole step is skipped while the stage is paused, which matches the paused tween.
        if(StageManager.Instance.isPause){
            return;
        }
        // An inactive target is treated as gone, so homing stops.
        if(targetTransform != null && !targetTransform.gameObject.activeSelf){
            targetTransform = null;
        }

        if(state != FollowBulletState.Enter){
            
            if(state == FollowBulletState.Fight){
                if(targetTransform != null){
                    // 子弹追踪敌机
                    Quaternion lookAtRotation = Quaternion.LookRotation(targetTransform.position - transform.position);
                    // Within 0.5 units the bullet snaps to face the target. Farther away it turns
                    // 20% of the remaining angle per fixed step.
                    if(Vector3.Distance(targetTransform.position, transform.position) < 0.5f){
                        transform.rotation = lookAtRotation;
                    }else{
                        transform.rotation = Quaternion.Lerp(transform.rotation, lookAtRotation, 0.2f);
                    }
                }
                
                // Translate moves along the bullet's own forward axis by speed units each fixed
                // step, whether or not it has a target.
                this.transform.Translate(Vector3.forward * speed);
            } else if(state == FollowBulletState.Exit){
                this.transform.Translate(Vector3.forward * speed);
            }
        }
        
    }

    //子弹击中敌人，敌人受击中，并归还子弹
    void OnTriggerEnter(Collider other)
    {
        // The bullet returns to the pool on any SmallEnemy contact. An enemy beyond z 6 takes no
        // damage and spawns no effect.
        if(other.gameObject.tag == "SmallEnemy"){
            ReturnGameObject();

            if(other.transform.position.z > 6){
                return;
            }

            GameObject obj = PoolManager.Instance.GetObject(explosionDir);
            obj.transform.SetParent(MapManager.Instance.explosionEffectContainer);
            // The hit effect is placed at the bullet's position, read after the return call.
            obj.transform.position = this.transform.position;
            obj.transform.rotation = Quaternion.identity;

            other.gameObject.GetComponent<EnemyController>().OnDemage(demage);

            // Decrements the count on the bullet's own target, which may not be the enemy it
            // actually hit, and clamps the count at zero.
            if(targetTransform != null){
                var controller = targetTransform.gameObject.GetComponent<EnemyController>();
                controller.autoFollowedBulletCount--;
                if(controller.autoFollowedBulletCount < 0){
                    controller.autoFollowedBulletCount = 0;
                }
            }
            
        }
    }

    public override void ReturnGameObject(){
        //轨迹消除
        if(trailRenderer){
            trailRenderer.Clear();
            trailRenderer.enabled = false;
        }
        
        // Killing the tween stops a recycled bullet from being dragged along its old path. Nulling
        // it keeps pause and resume from touching the dead tween.
        if(pathTweener != null){
            pathTweener.Kill();
            pathTweener = null;
        }

        //归还
        PoolManager.Instance.ReturnObject(gameObject);
        // Cancels the pending 5-second Invoke, so a bullet returned by a hit is not returned a
        // second time.
        CancelInvoke();
    }
    
    private void OnDisable() {
        QMsgDispatcher.UnRegisterLogicMsg(this,QMsgType.GamePause,OnPause);
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.GameResume, OnResume);
    }

    private void OnDestroy() {
        QMsgDispatcher.UnRegisterLogicMsg(this,QMsgType.GamePause,OnPause);
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.GameResume, OnResume);
    }
}
