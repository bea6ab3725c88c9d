/*
 * Fires full rings of pooled bullets around the gun, with random angle jitter, at a fixed frame
 * interval for a set number of volleys, then stops.
 */
using System;
using UnityEngine;

public class EnemyRandomCircle360FireGunController : EnemyFireGunController
{
    private bool isFiring;

    public int deltaAngle = 10;
    public int fireTimes = 5;
    public int randomAngle = 10;
    public int fireIntervalFrameCount = 5;
    public int bulletCount;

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

        Quaternion eulerAngles = Quaternion.Euler(0, 30, 0);
        // With the defaults (interval 5, fireTimes 5), volleys fire at frames 0, 5, 10, 15 and 20.
        if (frameCount < fireIntervalFrameCount* fireTimes && frameCount % fireIntervalFrameCount == 0)
        {
            // Integer division sets the ring size: a deltaAngle of 10 gives 36 bullets spaced 10°
            // apart. deltaAngle must be non-zero.
            for (int i = 0; i < 360 / deltaAngle; i++)
            {
                GameObject go = PoolManager.Instance.GetObject(bulletDir);
                go.transform.SetParent(MapManager.Instance.enemyBulletContainer);
                go.transform.position = this.transform.position;
                // The int overload of Random.Range excludes its maximum, so with the default
                // randomAngle each bullet is offset by -10 to 9 degrees.
                eulerAngles = Quaternion.Euler(0, deltaAngle * i +UnityEngine.Random.Range(-randomAngle, randomAngle), 0);
                go.transform.rotation = Quaternion.LookRotation(eulerAngles * this.transform.forward);
            }
        }
        // With the defaults, the gun stops at frame 26.
        if (frameCount >= fireIntervalFrameCount*fireTimes+1)
        {
            StopFire();
        }
    }
}
