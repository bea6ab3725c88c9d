/*
 * Fires rows of bullets spread along world X, each aimed individually at the player plane, at a
 * fixed frame interval for fireTimes volleys.
 */
using UnityEngine;

public class EnemyTargetTribbleFireGunController : EnemyFireGunController
{
    private bool isFiring;

    public int fireTimes = 3;
    public int fireBulletCount;
    public float offsetX = 0.2f;
    public int fireIntervalFrameCount = 10;

    private int frameCount = 0;

    private void OnEnable()
    {
        StopFire();
    }

    public override void StartFire()
    {
        UnityEngine.Debug.Log("tribble fire");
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

        // With the defaults (interval 10, fireTimes 3), volleys fire at frames 0, 10 and 20.
        if (frameCount < fireIntervalFrameCount * fireTimes && frameCount % fireIntervalFrameCount == 0)
        {
            // i runs from -fireBulletCount to fireBulletCount, so a fireBulletCount of 1 gives
            // three bullets; left at 0, it fires one bullet.
            for (int i = -fireBulletCount; i < fireBulletCount + 1; i++)
            {
                GameObject go = PoolManager.Instance.GetObject(bulletDir);
                go.transform.SetParent(MapManager.Instance.enemyBulletContainer);
                // Bullet i is shifted by offsetX·i along X, for example -0.2, 0 and 0.2 for three
                // bullets.
                go.transform.position = this.transform.position+new Vector3(offsetX* i,0,0);
                // Each bullet aims from its own position, so the row converges toward the player.
                Quaternion eulerAngles = Quaternion.LookRotation(MapManager.Instance.playerPlane.transform.position - go.transform.position);
                go.transform.rotation = eulerAngles;
            }
        }
        // With the defaults, the gun stops at frame 31.
        if (frameCount >= fireIntervalFrameCount * fireTimes + 1)
        {
            StopFire();
        }
    }
}
