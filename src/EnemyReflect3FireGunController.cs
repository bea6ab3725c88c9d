/*
 * Fires three bullets from the gun's position on every even frame: one straight ahead and two
 * turned 60° to each side. Volleys run on frames 0–88, giving 45 volleys or 135 bullets, and
 * StopFire is called at frame 100.
 */
using UnityEngine;

public class EnemyReflect3FireGunController : EnemyFireGunController
{
    private bool isFiring;
    private int frameCount = 0;

    /// <summary>
    /// Stopping on enable keeps a reused gun idle until StartFire is called.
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
        // Paused frames are skipped without advancing frameCount.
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
        // The initial value is replaced before each use below.
        Quaternion eulerAngles = Quaternion.Euler(0, 30, 0);
        if (frameCount < 90 && frameCount % 2 == 0)
        {
            {
                GameObject go = PoolManager.Instance.GetObject(bulletDir);
                go.transform.SetParent(MapManager.Instance.enemyBulletContainer);
                go.transform.position = this.transform.position;
                Quaternion angle = Quaternion.LookRotation(this.transform.forward);
                go.transform.rotation = angle;
            }
            {
                GameObject go = PoolManager.Instance.GetObject(bulletDir);
                go.transform.SetParent(MapManager.Instance.enemyBulletContainer);
                go.transform.position = this.transform.position;
                // Rotating forward by -60° about world Y gives the left branch; the next bullet
                // uses +60°.
                eulerAngles = Quaternion.Euler(0, -60f, 0);
                go.transform.rotation = Quaternion.LookRotation(eulerAngles * this.transform.forward);
            }
            {
                GameObject go = PoolManager.Instance.GetObject(bulletDir);
                go.transform.SetParent(MapManager.Instance.enemyBulletContainer);
                go.transform.position = this.transform.position;
                eulerAngles = Quaternion.Euler(0, 60, 0);
                go.transform.rotation = Quaternion.LookRotation(eulerAngles * this.transform.forward);
            }
        }
        // Frames 89–99 fire nothing, leaving a gap before StopFire resets the counter.
        if (frameCount >= 100)
        {
            StopFire();
        }
    }
}
