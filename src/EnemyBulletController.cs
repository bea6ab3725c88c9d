/*
 * Base for enemy bullets that holds speed and damage, with empty pause and resume hooks that
 * subclasses override as message handlers.
 */
using UnityEngine;
using QFramework;

public class EnemyBulletController : MonoBehaviour, IMsgReceiver
{
    public float speed = 0.05f;

    public int demage = 10;

    public virtual void OnPause(params object[] paramList)
    {

    }

    public virtual void OnResume(params object[] paramList)
    {

    }

    /// <summary>
    /// When only speed is passed, damage falls back to 10 and replaces any value set in the
    /// inspector.
    /// </summary>
    public virtual void SetBulletSpeedAndDemage(float speed, int demage = 10)
    {
        this.speed = speed;
        this.demage = demage;
    }
}
