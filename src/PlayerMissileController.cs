/*
 * Base for player missiles: holds state, per-fixed-step speed and damage, empty pause hooks, and a
 * default return to the pool.
 */
using UnityEngine;
using QFramework;

public class PlayerMissileController : MonoBehaviour, IMsgReceiver
{
    public MissleState state;

    public float speed = 0.2f;

    public int demage = 10;

    public virtual void OnPause(params object[] paramList)
    {

    }

    public virtual void OnResume(params object[] paramList)
    {

    }

    public virtual void ReturnGameObject()
    {
        PoolManager.Instance.ReturnObject(this.gameObject);
    }
}
