/*
 * Fires a three-bullet fan every other frame for 60 frames while the origin steps through a series
 * of offsets. StartFire zeroes frameCount and sets isFiring; each unpaused Update then passes the
 * count to FireHandler and increments it, so timing follows rendered frames. Even frames 0–58 form
 * six groups of five volleys. Every volley takes three pooled bullets, parents them to the enemy
 * bullet container, and aims them at -30°, +30° and straight ahead. At frame 60 FireHandler calls
 * StopFire, giving 30 volleys or 90 bullets per StartFire, and OnEnable calls StopFire so a reused
 * gun starts idle.
 */
using UnityEngine;

public class EnemyForwardScattingFireGunController : EnemyFireGunController
{
    private bool isFiring;
    /// <summary>
    /// Counts frames since StartFire; both StartFire and StopFire reset it to 0.
    /// </summary>
    private int frameCount = 0;

    /// <summary>
    /// Resetting on enable clears any firing state left from before the object was disabled or
    /// returned to a pool.
    /// </summary>
    private void OnEnable()
    {
        StopFire();
    }

    /// <summary>
    /// Calling this while already firing restarts the pattern at frame 0.
    /// </summary>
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
        // While the stage is paused the counter does not advance, so the pattern resumes where it
        // left off.
        if (StageManager.Instance.isPause)
        {
            return;
        }
        if (!isFiring)
        {
            return;
        }
        // The count is passed before it is incremented, so the first call sees frame 0 and fires
        // at once.
        FireHandler(frameCount);
        frameCount++;
    }

    private void FireHandler(int frameCount)
    {
        // The initial 30° value is overwritten before use in every branch.
        Quaternion eulerAngles = Quaternion.Euler(0, 30, 0);
        switch (frameCount)
        {
            // Frames 0–8 use the origin offset (0.4, 0, -0.5). The offset is added in world space,
            // so it does not turn with the enemy.
            case 0:
            case 2:
            case 4:
            case 6:
            case 8:
                {
                    // Each bullet comes from the pool at bulletDir and is placed under the enemy
                    // bullet container before it is positioned.
                    GameObject go = PoolManager.Instance.GetObject(bulletDir);
                    go.transform.SetParent(MapManager.Instance.enemyBulletContainer);
                    go.transform.position = this.transform.position + new Vector3(0.4f, 0, -0.5f);
                    // Multiplying this rotation by forward turns the firing direction -30° about
                    // the world Y axis. LookRotation then converts that direction into the
                    // bullet's orientation.
                    eulerAngles = Quaternion.Euler(0, -30, 0);
                    go.transform.rotation = Quaternion.LookRotation(eulerAngles * this.transform.forward);

                    // The same go variable is reused for the second bullet; the first bullet keeps
                    // the transform already set.
                    go = PoolManager.Instance.GetObject(bulletDir);
                    go.transform.SetParent(MapManager.Instance.enemyBulletContainer);
                    go.transform.position = this.transform.position + new Vector3( 0.4f, 0, -0.5f);
                    // The +30° angle mirrors the first bullet, so the three bullets spread 60° in
                    // total.
                    eulerAngles = Quaternion.Euler(0, 30, 0);
                    go.transform.rotation = Quaternion.LookRotation(eulerAngles * this.transform.forward);

                    go = PoolManager.Instance.GetObject(bulletDir);
                    go.transform.SetParent(MapManager.Instance.enemyBulletContainer);
                    go.transform.position = this.transform.position + new Vector3(0.4f, 0, -0.5f);
                    // The centre bullet copies the gun's rotation directly rather than going
                    // through LookRotation.
                    go.transform.rotation = this.transform.rotation;
                    break;
                }
            // Frames 10–18 shift the origin to (-0.4, 0, 0), and no later group uses a Z offset.
            case 10:
            case 12:
            case 14:
            case 16:
            case 18:
                {
                    GameObject go = PoolManager.Instance.GetObject(bulletDir);
                    go.transform.SetParent(MapManager.Instance.enemyBulletContainer);
                    // The -0.4 X offset moves the origin to the opposite side of the gun from the
                    // first group.
                    go.transform.position = this.transform.position + new Vector3(-0.4f, 0, 0);
                    eulerAngles = Quaternion.Euler(0, -30, 0);
                    go.transform.rotation = Quaternion.LookRotation(eulerAngles * this.transform.forward);

                    go = PoolManager.Instance.GetObject(bulletDir);
                    go.transform.SetParent(MapManager.Instance.enemyBulletContainer);
                    go.transform.position = this.transform.position + new Vector3(-0.4f, 0, 0);
                    eulerAngles = Quaternion.Euler(0, 30, 0);
                    go.transform.rotation = Quaternion.LookRotation(eulerAngles * this.transform.forward);

                    go = PoolManager.Instance.GetObject(bulletDir);
                    go.transform.SetParent(MapManager.Instance.enemyBulletContainer);
                    go.transform.position = this.transform.position + new Vector3(-0.4f, 0, 0);
                    go.transform.rotation = this.transform.rotation;
                    break;
                }
            // Frames 20–28 fire from the gun's own position.
            case 20:
            case 22:
            case 24:
            case 26:
            case 28:
                {
                    GameObject go = PoolManager.Instance.GetObject(bulletDir);
                    go.transform.SetParent(MapManager.Instance.enemyBulletContainer);
                    // Adding a zero vector leaves the origin exactly at the gun.
                    go.transform.position = this.transform.position + new Vector3(0, 0, 0);
                    eulerAngles = Quaternion.Euler(0, -30, 0);
                    go.transform.rotation = Quaternion.LookRotation(eulerAngles * this.transform.forward);

                    go = PoolManager.Instance.GetObject(bulletDir);
                    go.transform.SetParent(MapManager.Instance.enemyBulletContainer);
                    go.transform.position = this.transform.position + new Vector3(0, 0, 0);
                    eulerAngles = Quaternion.Euler(0, 30, 0);
                    go.transform.rotation = Quaternion.LookRotation(eulerAngles * this.transform.forward);

                    go = PoolManager.Instance.GetObject(bulletDir);
                    go.transform.SetParent(MapManager.Instance.enemyBulletContainer);
                    go.transform.position = this.transform.position + new Vector3(0, 0, 0);
                    go.transform.rotation = this.transform.rotation;
                    break;
                }
            // Frames 30–38 shift the origin to (0.4, 0, 0).
            case 30:
            case 32:
            case 34:
            case 36:
            case 38:
                {
                    GameObject go = PoolManager.Instance.GetObject(bulletDir);
                    go.transform.SetParent(MapManager.Instance.enemyBulletContainer);
                    go.transform.position = this.transform.position + new Vector3(0.4f, 0, 0);
                    eulerAngles = Quaternion.Euler(0, -30, 0);
                    go.transform.rotation = Quaternion.LookRotation(eulerAngles * this.transform.forward);

                    go = PoolManager.Instance.GetObject(bulletDir);
                    go.transform.SetParent(MapManager.Instance.enemyBulletContainer);
                    go.transform.position = this.transform.position + new Vector3(0.4f, 0, 0);
                    eulerAngles = Quaternion.Euler(0, 30, 0);
                    go.transform.rotation = Quaternion.LookRotation(eulerAngles * this.transform.forward);

                    go = PoolManager.Instance.GetObject(bulletDir);
                    go.transform.SetParent(MapManager.Instance.enemyBulletContainer);
                    go.transform.position = this.transform.position + new Vector3(0.4f, 0, 0);
                    go.transform.rotation = this.transform.rotation;
                    break;
                }
            // Frames 40–48 repeat the (-0.4, 0, 0) offset of frames 10–18.
            case 40:
            case 42:
            case 44:
            case 46:
            case 48:
                {
                    GameObject go = PoolManager.Instance.GetObject(bulletDir);
                    go.transform.SetParent(MapManager.Instance.enemyBulletContainer);
                    go.transform.position = this.transform.position + new Vector3(-0.4f, 0, 0);
                    eulerAngles = Quaternion.Euler(0, -30, 0);
                    go.transform.rotation = Quaternion.LookRotation(eulerAngles * this.transform.forward);

                    go = PoolManager.Instance.GetObject(bulletDir);
                    go.transform.SetParent(MapManager.Instance.enemyBulletContainer);
                    go.transform.position = this.transform.position + new Vector3(-0.4f, 0, 0);
                    eulerAngles = Quaternion.Euler(0, 30, 0);
                    go.transform.rotation = Quaternion.LookRotation(eulerAngles * this.transform.forward);

                    go = PoolManager.Instance.GetObject(bulletDir);
                    go.transform.SetParent(MapManager.Instance.enemyBulletContainer);
                    go.transform.position = this.transform.position + new Vector3(-0.4f, 0, 0);
                    go.transform.rotation = this.transform.rotation;
                    break;
                }
            // Frames 50–58 repeat the centred volley of frames 20–28. Odd frames and frame 59
            // match no case and fire nothing.
            case 50:
            case 52:
            case 54:
            case 56:
            case 58:
                {
                    GameObject go = PoolManager.Instance.GetObject(bulletDir);
                    go.transform.SetParent(MapManager.Instance.enemyBulletContainer);
                    go.transform.position = this.transform.position + new Vector3(0, 0, 0);
                    eulerAngles = Quaternion.Euler(0, -30, 0);
                    go.transform.rotation = Quaternion.LookRotation(eulerAngles * this.transform.forward);

                    go = PoolManager.Instance.GetObject(bulletDir);
                    go.transform.SetParent(MapManager.Instance.enemyBulletContainer);
                    go.transform.position = this.transform.position + new Vector3(0, 0, 0);
                    eulerAngles = Quaternion.Euler(0, 30, 0);
                    go.transform.rotation = Quaternion.LookRotation(eulerAngles * this.transform.forward);

                    go = PoolManager.Instance.GetObject(bulletDir);
                    go.transform.SetParent(MapManager.Instance.enemyBulletContainer);
                    go.transform.position = this.transform.position + new Vector3(0, 0, 0);
                    go.transform.rotation = this.transform.rotation;
                    break;
                }
        }
        // Frame 60 is the first to pass this check, two frames after the last volley at frame 58;
        // StopFire also resets the count.
        if (frameCount >= 60)
        {
            StopFire();
        }
    }
}
