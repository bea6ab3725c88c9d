/*
 * Base MonoBehaviour for enemies. It holds the tuning and per-life fields that subclasses reset on
 * enable, empty virtual hooks for damage, death, pause and resume, and the shared return to the
 * pool.
 */
using QFramework;
using UnityEngine;

public class EnemyController : MonoBehaviour, IMsgReceiver
{
    public int originLifeMax = 10;
    public int life = 10;
    public int lifeMax = 10;
    public float speed = 0.1f;
    public int hitDemage = 10;
    public int bulletDemage = 10;
    public int diamondCount = 5;
    public bool isDead;
    public MoveDirection horizonDirection = MoveDirection.Left;
    public MoveDirection verticalDirection = MoveDirection.Down;
    public int autoAimedMissileCount;
    public int autoFollowedBulletCount;
    public EnemyState state;
    public RotateDirection rotateDirection;

    public void SetLifeRate(int lifeRate)
    {
        // lifeRate is a percentage in integer math: originLifeMax 10 with lifeRate 150 gives 15,
        // and with 33 gives 3 after truncation. life is then refilled to the new maximum.
        lifeMax = originLifeMax * lifeRate / 100;
        life = lifeMax;
    }

    public virtual void OnDemage(int demage)
    {

    }

    public virtual void OnDead()
    {

    }

    public virtual void OnPause(params object[] paramList)
    {

    }

    public virtual void OnResume(params object[] paramList)
    {

    }

    public virtual void ReturnGameObject()
    {
        // Moved under MapManager's dead-enemy container before PoolManager takes the object back.
        transform.SetParent(MapManager.Instance.deadEnemyContainer);
        PoolManager.Instance.ReturnObject(gameObject);
    }
}
