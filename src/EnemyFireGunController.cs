using UnityEngine;

/// <summary>
/// Base gun that holds a pooled bullet prefab path, with empty fire hooks for subclasses.
/// </summary>
public class EnemyFireGunController : MonoBehaviour
{
    public string bulletDir = "Prefabs/EnemyBullet/EnemyBulletBlue";

    public virtual void StartFire()
    {

    }

    public virtual void StopFire()
    {

    }
}
