/*
 * Fires three parallel bullets aimed at the player on every even frame for frames 0–88, then stops
 * at frame 100.
 */
using UnityEngine;
/// <summary>
/// 直线3连击
/// </summary>
public class EnemyTargetLine3FireGunController : EnemyFireGunController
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
        if (frameCount < 90 && frameCount % 2 == 0)
        {
            // Declared outside the blocks so the aim computed for the centre bullet can be reused
            // by the other two.
            Quaternion eulerAngles;
            {
                GameObject go = PoolManager.Instance.GetObject(bulletDir);
                go.transform.SetParent(MapManager.Instance.enemyBulletContainer);
                go.transform.position = this.transform.position;
                // The aim is the direction from the centre bullet to the player plane's current
                // position. It is read again on every volley, so later volleys follow the player.
                eulerAngles = Quaternion.LookRotation(MapManager.Instance.playerPlane.transform.position- go.transform.position);
                go.transform.rotation = eulerAngles;
            }
            {
                GameObject go = PoolManager.Instance.GetObject(bulletDir);
                go.transform.SetParent(MapManager.Instance.enemyBulletContainer);
                go.transform.position = this.transform.position + new Vector3(-0.9f, 0, 0);
                // Reusing the centre bullet's rotation keeps the side bullets parallel to it
                // instead of converging on the player.
                go.transform.rotation = eulerAngles;
            }
            {
                GameObject go = PoolManager.Instance.GetObject(bulletDir);
                go.transform.SetParent(MapManager.Instance.enemyBulletContainer);
                go.transform.position = this.transform.position + new Vector3(0.9f, 0, 0);
                go.transform.rotation = eulerAngles;
            }
        }
        // Volleys end at frame 88; frames 89–99 fire nothing before StopFire.
        if (frameCount >= 100)
        {
            StopFire();
        }
    }
}
