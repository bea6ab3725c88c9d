/*
 * Fires two parallel bullets straight ahead on every even frame, offset 0.7 units left and right
 * along world X, for frames 0–88, then calls StopFire at frame 100.
 */
using UnityEngine;

public class EnemyStraightLine2FireGunController : EnemyFireGunController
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
        // The limit of 90 combined with the even-frame test gives 45 volleys; frames 89–99 fire
        // nothing.
        if (frameCount < 90 && frameCount % 2 == 0)
        {
            {
                GameObject go = PoolManager.Instance.GetObject(bulletDir);
                // Both bullets use the same forward-facing rotation, so the two lines stay
                // parallel.
                Quaternion eulerAngles = Quaternion.LookRotation(this.transform.forward);
                go.transform.SetParent(MapManager.Instance.enemyBulletContainer);
                // The offset is added in world space, so it stays on the X axis whichever way the
                // enemy faces.
                go.transform.position = this.transform.position + new Vector3(-0.7f, 0, 0);
                go.transform.rotation = eulerAngles;
            }
            {
                GameObject go = PoolManager.Instance.GetObject(bulletDir);
                Quaternion eulerAngles = Quaternion.LookRotation(this.transform.forward);
                go.transform.SetParent(MapManager.Instance.enemyBulletContainer);
                go.transform.position = this.transform.position + new Vector3(0.7f, 0, 0);
                go.transform.rotation = eulerAngles;
            }
        }
        // StopFire also returns the counter to 0.
        if (frameCount >= 100)
        {
            StopFire();
        }
    }
}
