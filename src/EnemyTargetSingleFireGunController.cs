/*
 * Fires a single pooled bullet aimed at the player plane on the first unpaused frame after
 * StartFire, then stops immediately.
 */
using UnityEngine;

public class EnemyTargetSingleFireGunController : EnemyFireGunController
{
    private bool isFiring;

    private int frameCount = 0;

    private void OnEnable()
    {
        StopFire();
    }

    public override void StartFire()
    {
        isFiring = true;
        frameCount = 0;
    }

    public override void StopFire()
    {
        isFiring = false;
        frameCount = 0;
    }

    private void Update()
    {
        if (StageManager.Instance.isPause)
        {
            return;
        }
        if (!isFiring)
        {
            return;
        }
        FireHandler(frameCount);
        frameCount++;
    }

    private void FireHandler(int frameCount)
    {
        // frameCount is unused here; each call fires exactly one bullet.
        GameObject go = PoolManager.Instance.GetObject(bulletDir);
        go.transform.SetParent(MapManager.Instance.enemyBulletContainer);
        go.transform.position = this.transform.position;
        // The aim is the vector from the bullet's spawn point to the player's position at this
        // frame.
        Quaternion eulerAngles = Quaternion.LookRotation(MapManager.Instance.playerPlane.transform.position - go.transform.position);
        go.transform.rotation = eulerAngles;

        // Stopping here makes each StartFire produce exactly one shot.
        StopFire();
    }
}
