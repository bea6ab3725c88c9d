/*
 * Fires three parallel bullets straight ahead on every even frame: one from the gun and one 0.9
 * units to each side along world X. Frames 0–88 give 45 volleys and 135 bullets, and frame 100
 * calls StopFire.
 */
using UnityEngine;

public class EnemyStraightLine3FireGunController : EnemyFireGunController
{
    private bool isFiring;
    private int frameCount = 0;

    /// <summary>
    /// Resetting on enable stops a pooled gun from resuming a pattern it left part-way through.
    /// </summary>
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
        // A paused stage freezes the counter, so the volley schedule resumes unchanged.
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
        if (frameCount < 90 && frameCount % 2 == 0)
        {
            {
                GameObject go = PoolManager.Instance.GetObject(bulletDir);
                // Each block rebuilds the same forward-facing rotation, so all three bullets share
                // one heading.
                Quaternion eulerAngles = Quaternion.LookRotation(this.transform.forward);
                go.transform.SetParent(MapManager.Instance.enemyBulletContainer);
                go.transform.position = this.transform.position;
                go.transform.rotation = eulerAngles;
            }
            {
                GameObject go = PoolManager.Instance.GetObject(bulletDir);
                Quaternion eulerAngles = Quaternion.LookRotation(this.transform.forward);
                go.transform.SetParent(MapManager.Instance.enemyBulletContainer);
                // The ±0.9 offsets are in world space, not relative to the enemy's facing.
                go.transform.position = this.transform.position + new Vector3(-0.9f, 0, 0);
                go.transform.rotation = eulerAngles;
            }
            {
                GameObject go = PoolManager.Instance.GetObject(bulletDir);
                Quaternion eulerAngles = Quaternion.LookRotation(this.transform.forward);
                go.transform.SetParent(MapManager.Instance.enemyBulletContainer);
                go.transform.position = this.transform.position + new Vector3(0.9f, 0, 0);
                go.transform.rotation = eulerAngles;
            }
        }
        // Frames 89–99 are a silent tail before StopFire.
        if (frameCount >= 100)
        {
            StopFire();
        }
    }
}
