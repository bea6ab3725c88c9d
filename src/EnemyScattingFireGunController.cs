/*
 * Fires a spread of pooled bullets around the gun's forward direction, with random angle jitter,
 * at a fixed frame interval for a set number of volleys.
 */
using System;
using UnityEngine;

public class EnemyScattingFireGunController : EnemyFireGunController
{
    private bool isFiring;

    public int bulletCount = 3;
    public int deltaAngle = 20;
    public int fireTimes = 5;
    public int randomAngle = 10;
    public int fireIntervalFrameCount = 5;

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
        // With the defaults, volleys fire at frames 0, 5, 10, 15 and 20.
        if (frameCount < fireIntervalFrameCount* fireTimes && frameCount % fireIntervalFrameCount == 0)
        {
            // i runs from -bulletCount to bulletCount, so the default of 3 gives 7 bullets at -60°
            // to +60° in 20° steps before jitter.
            for (int i = -bulletCount; i < bulletCount+1; i++)
            {
                GameObject go = PoolManager.Instance.GetObject(bulletDir);
                go.transform.SetParent(MapManager.Instance.enemyBulletContainer);
                go.transform.position = this.transform.position;
                // Jitter uses the int Random.Range, which never returns its maximum, so the offset
                // is -10 to 9 degrees by default.
                eulerAngles = Quaternion.Euler(0, deltaAngle* i+ UnityEngine.Random.Range(-randomAngle, randomAngle), 0);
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
