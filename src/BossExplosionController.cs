/*
 * Plays a burst of boss explosions from a pooled object. Each unpaused fixed step counts up from 0
 * after enable and spawns one BigEnemyExplosion effect when the count ends in 2. The object
 * returns itself to the pool once the count passes 150, giving 15 blasts at steps 2, 12, …, 142.
 */
using UnityEngine;
using QFramework;

public class BossExplosionController : MonoBehaviour, IMsgReceiver
{
    private string explosionDir = "Prefabs/Effect/BigEnemyExplosion";

    int frameCount;

    private void OnEnable()
    {
        frameCount = 0;

        this.RegisterLogicMsg(QMsgType.GamePause, OnPause);
        this.RegisterLogicMsg(QMsgType.GameResume, OnResume);
    }

    public void OnPause(params object[] paramList)
    {
        
    }

    public void OnResume(params object[] paramList)
    {
       
    }

    private void FixedUpdate()
    {
        if (StageManager.Instance.isPause)
        {
            return;
        }

        if (frameCount % 10 == 2)
        {
            OneTimeExplosion();
        }

        if (frameCount > 150)
        {
            PoolManager.Instance.ReturnObject(this.gameObject);
        }

        frameCount++;
    }

    void OneTimeExplosion()
    {
        //爆炸次数
        for (int i = 0; i < 1; i++)
        {
            GameObject item = PoolManager.Instance.GetObject(explosionDir);
            item.transform.SetParent(MapManager.Instance.explosionEffectContainer);
            item.transform.position = this.transform.position;


            int rndAngle = Random.Range(0, 360);
            float rndRadius = Random.Range(0.5f, 1.5f);
            // The int overload excludes the max, so y is -1 or 0. The whole offset, y included, is
            // scaled by a radius of 0.5 to 1.5 around a random angle.
            float y = Random.Range(-1, 1);

            Vector3 targetPosition = this.transform.position + new Vector3(Mathf.Cos(Mathf.Deg2Rad * rndAngle), y, Mathf.Sin(Mathf.Deg2Rad * rndAngle)) * rndRadius;
            item.transform.position = targetPosition;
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
