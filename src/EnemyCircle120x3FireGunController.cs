/*
 * Three-barrel gun whose container turns 2 degrees every unpaused frame, even while idle, so the
 * barrel directions sweep all the time. After StartFire it fires one pooled bullet from each of
 * the first three gun transforms on the even frames 0 to 18, ten volleys in all, and stops itself
 * at frame 30. The bullets keep whatever speed they already have, because no speed is set here.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemyCircle120x3FireGunController : EnemyFireGunController
{
    public Transform gunContainer;
    /// <summary>
    /// Must hold at least three transforms, because FireHandler reads indices 0 to 2.
    /// </summary>
    public List<Transform> gunTransformList;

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

        // The rotation runs before the firing check, so the barrels keep turning between volleys
        // and while stopped.
        gunContainer.Rotate(Vector3.up, 2f);

        if (!isFiring)
        {
            return;
        }

        FireHandler(frameCount);
        frameCount++;
    }

    void FireHandler(int frameCount)
    {
        if (frameCount < 20 && frameCount % 2 == 0)
        {
            GameObject bullet1 = PoolManager.Instance.GetObject(bulletDir);
            bullet1.transform.SetParent(MapManager.Instance.enemyBulletContainer);
            bullet1.transform.position = gunTransformList[0].position;
            // Each bullet faces along its barrel's forward at this frame, so the spin spreads
            // successive volleys.
            Quaternion rot1 = Quaternion.LookRotation(gunTransformList[0].forward);
            bullet1.transform.rotation = rot1;

            GameObject bullet2 = PoolManager.Instance.GetObject(bulletDir);
            bullet2.transform.SetParent(MapManager.Instance.enemyBulletContainer);
            bullet2.transform.position = gunTransformList[1].position;
            rot1 = Quaternion.LookRotation(gunTransformList[1].forward);
            bullet2.transform.rotation = rot1;

            GameObject bullet3 = PoolManager.Instance.GetObject(bulletDir);
            bullet3.transform.SetParent(MapManager.Instance.enemyBulletContainer);
            bullet3.transform.position = gunTransformList[2].position;
            rot1 = Quaternion.LookRotation(gunTransformList[2].forward);
            bullet3.transform.rotation = rot1;
        }
        // Frames 20 to 29 fire nothing; they are a quiet tail before the gun stops itself.
        if (frameCount >= 30)
        {
            StopFire();
        }
    }
}
