/*
 * Moves a pooled bullet forward each fixed step. Once it drifts farther than reflectRange from
 * generatePosition on x, it turns gradually back toward world forward. A 5-second Invoke returns
 * it to the pool, and GamePause and GameResume messages, registered while enabled, cancel and
 * restart that timer. On hitting a SmallEnemy it returns and, unless the enemy is beyond z 6,
 * spawns the hit effect and deals demage.
 */
using UnityEngine;
using QFramework;

// 散射子弹控制器
public class PlayerScattingBulletController : PlayerBulletController
{
    private TrailRenderer trailRenderer;

    private Quaternion targetRotation = Quaternion.identity;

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

        QMsgDispatcher.RegisterLogicMsg(this, QMsgType.GamePause, OnPause);
        QMsgDispatcher.RegisterLogicMsg(this, QMsgType.GameResume, OnResume);

        targetRotation = Quaternion.LookRotation(this.transform.forward);
    }

    public override void OnPause(params object[] paramList)
    {
        CancelInvoke();
    }

    public override void OnResume(params object[] paramList)
    {
        // Restarts the full 5 seconds, not the time that was left before the pause.
        Invoke("ReturnGameObject", 5);
    }

    private void FixedUpdate() {
        if(StageManager.Instance.isPause){
            return;
        }
        this.transform.Translate(Vector3.forward * speed);

        // By default the target is the current facing, so inside the band the Lerp leaves the
        // heading unchanged.
        targetRotation = Quaternion.LookRotation(transform.forward);
        // Past either side, the target becomes world forward (+z). The bullet then turns 10% of
        // the remaining angle per step for as long as it stays outside, and once it faces +z its x
        // stops changing.
        if(this.transform.position.x > this.generatePosition.x + reflectRange){
            targetRotation = Quaternion.LookRotation(Vector3.forward);
        }else if(this.transform.position.x < generatePosition.x - reflectRange){
            targetRotation = Quaternion.LookRotation(Vector3.forward);
        }
        // Lerp with 0.1 makes the turn gradual, so the bullet curves instead of snapping straight.
        this.transform.rotation = Quaternion.Lerp(this.transform.rotation, targetRotation, 0.1f);
    }

    //子弹击中敌人，敌人受击中，并归还子弹
    void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.tag == "SmallEnemy"){
            ReturnGameObject();
            
            // The bullet returns first. An enemy beyond z 6 takes no damage and spawns no effect.
            if(other.transform.position.z > 6){
                return;
            }

            GameObject obj = PoolManager.Instance.GetObject(explosionDir);
            obj.transform.SetParent(MapManager.Instance.explosionEffectContainer);
            obj.transform.position = this.transform.position;
            obj.transform.rotation = Quaternion.identity;
            
            other.gameObject.GetComponent<EnemyController>().OnDemage(demage);
        }
    }

    public override void ReturnGameObject(){
        //轨迹消除
        if(trailRenderer){
            trailRenderer.Clear();
            trailRenderer.enabled = false;
        }
        
        //归还
        PoolManager.Instance.ReturnObject(gameObject);
        // Drops the pending 5-second return, so a bullet returned on a hit is not returned again
        // later.
        CancelInvoke();
    }
    
    private void OnDisable() {
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.GamePause, OnPause);
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.GameResume, OnResume);
    }

    private void OnDestroy() {
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.GamePause, OnPause);
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.GameResume, OnResume);
    }
}
