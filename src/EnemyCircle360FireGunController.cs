/*
 * Ring gun that, after StartFire, fires six rings of bullets from its own position within the
 * first 17 frames, then stops itself at frame 30. Each ring has 36 slots, 10 degrees apart,
 * measured about the y axis from this object's forward. It skips every sixth slot, which leaves 30
 * bullets and six gaps. The three ring kinds shift the skipped slot by 0, 2 and 4, so rings fired
 * 3 frames apart have gaps 20 degrees apart, and this creates a turning gap pattern.
 */
using UnityEngine;

public class EnemyCircle360FireGunController : EnemyFireGunController
{
    private bool isFiring = false;
    int frameCount;

    void OnEnable()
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

    void FireHandler(int frameCount)
    {
        Quaternion rot1 = Quaternion.Euler(0, 30, 0);
        // Frames 10, 13 and 16 repeat the rings from frames 0, 3 and 6.
        if (frameCount == 0 || frameCount == 10)
        {
            for (int i = 0; i < 36; i++)
            {
                // Skips i = 0, 6, ..., 30, which leaves gaps at 0, 60, ..., 300 degrees from
                // forward.
                if (i % 6 != 0)
                {
                    GameObject bullet1 = PoolManager.Instance.GetObject(bulletDir);
                    bullet1.transform.SetParent(MapManager.Instance.enemyBulletContainer);
                    bullet1.transform.position = transform.position;
                    rot1 = Quaternion.Euler(0, i * 10, 0);
                    // Slot i turns forward by i * 10 degrees, e.g. i = 9 aims the bullet 90
                    // degrees from the gun's forward.
                    bullet1.transform.rotation = Quaternion.LookRotation(rot1 * transform.forward);
                }
            }
        }
        else if (frameCount == 3 || frameCount == 13)
        {
            for (int i = 0; i < 36; i++)
            {
                // Skips i = 2, 8, ..., 32, which leaves gaps at 20, 80, ..., 320 degrees.
                if (i % 6 != 2)
                {
                    GameObject bullet1 = PoolManager.Instance.GetObject(bulletDir);
                    bullet1.transform.SetParent(MapManager.Instance.enemyBulletContainer);
                    bullet1.transform.position = transform.position;
                    rot1 = Quaternion.Euler(0, i * 10, 0);
                    bullet1.transform.rotation = Quaternion.LookRotation(rot1 * transform.forward);
                }
            }
        }
        else if (frameCount == 6 || frameCount == 16)
        {
            for (int i = 0; i < 36; i++)
            {
                // Skips i = 4, 10, ..., 34, which leaves gaps at 40, 100, ..., 340 degrees.
                if (i % 6 != 4)
                {
                    GameObject bullet1 = PoolManager.Instance.GetObject(bulletDir);
                    bullet1.transform.SetParent(MapManager.Instance.enemyBulletContainer);
                    bullet1.transform.position = transform.position;
                    rot1 = Quaternion.Euler(0, i * 10, 0);
                    bullet1.transform.rotation = Quaternion.LookRotation(rot1 * transform.forward);
                }
            }
        }
        // The last ring comes at frame 16; frames 17 to 29 only wait before the gun stops.
        if (frameCount >= 30)
        {
            StopFire();
        }
    }
}
