/*
 * Moves a pooled bullet forward each fixed step and bounces it between two x limits. The limits
 * sit reflectRange to each side of generatePosition.x, and the bullet bounces by mirroring the x
 * component of its heading whenever it is past a limit. A 5-second Invoke returns the bullet to
 * the pool, and GamePause and GameResume messages, registered while enabled, cancel and restart
 * that timer. Touching a SmallEnemy returns the bullet and, unless the enemy is beyond z 6, spawns
 * a hit effect and deals demage.
 */
using QFramework;
using UnityEngine;

// 绿色子弹
public class PlayerGreenBulletController : PlayerBulletController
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
        // Pausing cancels the lifetime timer, and resuming restarts it at a full 5 seconds.
        CancelInvoke();
    }

    public override void OnResume(params object[] paramList)
    {
        Invoke("ReturnGameObject", 5);
    }

    private void FixedUpdate() {
        // The whole step is skipped while paused, so both position and heading freeze.
        if(StageManager.Instance.isPause){
            return;
        }
        this.transform.Translate(Vector3.forward * speed);
        Vector3 oriDir3 = this.transform.forward;

        // Reflecting about a ±x normal negates x and keeps z. For example, heading (0.5,0,0.87)
        // past the right limit becomes (-0.5,0,0.87). The flip happens on every step spent outside
        // the limit, not only on the step that crosses it.
        if(this.transform.position.x > this.generatePosition.x + reflectRange){
            oriDir3 = Vector3.Reflect(this.transform.forward, Vector3.left);
        }else if(this.transform.position.x < generatePosition.x - reflectRange){
            oriDir3 = Vector3.Reflect(this.transform.forward, Vector3.right);
        }
        // When neither limit is passed, LookRotation of the unchanged forward leaves the heading
        // as it was.
        this.transform.rotation = Quaternion.LookRotation(oriDir3);
    }

    //子弹击中敌人，敌人受击中，并归还子弹
    void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.tag == "SmallEnemy"){
            // The bullet returns first. An enemy beyond z 6 takes no damage and spawns no effect.
            ReturnGameObject();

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
            // Clearing the trail stops it streaking from the old spot when the pooled bullet
            // reappears.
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
