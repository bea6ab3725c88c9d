/*
 * Gun that fires one pooled bullet along its own forward on the first unpaused Update after
 * StartFire, then stops itself. The bullet is parented under the enemy bullet container and given
 * this gun's bulletSpeed with the default damage.
 */
using UnityEngine;

public class Boss7TribbleRotateBulletFireGunController : EnemyFireGunController
{
    /// <summary>
    /// Passed to each bullet through SetBulletSpeedAndDemage.
    /// </summary>
    public float bulletSpeed = 0.02f;

    private bool isFiring = false;
    int frameCount;

    void OnEnable()
    {
        // Re-enabling the gun always clears any firing left over from earlier use.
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
        GameObject bullet1 = PoolManager.Instance.GetObject(bulletDir);
        Quaternion rot1 = Quaternion.LookRotation(transform.forward);
        bullet1.transform.SetParent(MapManager.Instance.enemyBulletContainer);
        bullet1.transform.position = transform.position;
        bullet1.transform.rotation = rot1;
        bullet1.GetComponent<EnemyBulletController>().SetBulletSpeedAndDemage(bulletSpeed);
        StopFire();
    }
}
