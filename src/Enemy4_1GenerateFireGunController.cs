/*
 * Spawner that, after StartFire, releases five pooled Enemy4_1 enemies at this object's position
 * and rotation, one every 20 frames (0, 20, 40, 60, 80), and then stops itself. Each enemy gets a
 * random target point from GetGeneratePosition through SetRandomTargetPosition. Update advances
 * frameCount only while firing and not paused, so a pause delays the sequence instead of skipping
 * spawns. OnEnable and StopFire reset the counter, and StartFire starts it again from zero.
 */
using UnityEngine;

public class Enemy4_1GenerateFireGunController : EnemyFireGunController
{
    /// <summary>
    /// Pool key of the spawned enemy prefab; this class spawns from it instead of the inherited
    /// bulletDir.
    /// </summary>
    private string enemyDir = "Prefabs/Enemy/Enemy4/Enemy4_1_0";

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

    /// <summary>
    /// Picks a point 1 to 4 units ahead along forward, then replaces its x with a random value in
    /// [-2.5, 2.5], so the forward offset only affects y and z. Example: a spawner at (0, 0, 5)
    /// facing -z, with distance 2 and offset 1.3, gives (1.3, 0, 3).
    /// </summary>
    private Vector3 GetGeneratePosition()
    {
        //获取一个随机的位置
        Vector3 generatePosition = transform.position + transform.forward.normalized * Random.Range(1f, 4f);
        //随机计算x的偏移量

        float offsetX = Random.Range(-2.5f, 2.5f);

        // This sets x outright instead of adding to it, so the target's x stays within ±2.5
        // wherever the spawner is.
        generatePosition.x = offsetX;

        return generatePosition;
    }

    void FireHandler(int frameCount)
    {
        // Each branch spawns exactly one enemy; frames between the listed values spawn nothing.
        if (frameCount == 0)
        {
            GameObject enemy1 = PoolManager.Instance.GetObject(enemyDir);
            enemy1.transform.SetParent(MapManager.Instance.enemyContainer);
            enemy1.transform.position = transform.position;
            enemy1.transform.rotation = transform.rotation;
            Enemy4_1Controller enemy4_1Controller = enemy1.GetComponent<Enemy4_1Controller>();

            Vector3 targetPosition = GetGeneratePosition();
            enemy4_1Controller.SetRandomTargetPosition(targetPosition);
        }
        else if (frameCount == 20)
        {
            GameObject enemy1 = PoolManager.Instance.GetObject(enemyDir);
            enemy1.transform.SetParent(MapManager.Instance.enemyContainer);
            enemy1.transform.position = transform.position;
            enemy1.transform.rotation = transform.rotation;
            Enemy4_1Controller enemy4_1Controller = enemy1.GetComponent<Enemy4_1Controller>();

            Vector3 targetPosition = GetGeneratePosition();
            enemy4_1Controller.SetRandomTargetPosition(targetPosition);
        }
        else if (frameCount == 40)
        {
            GameObject enemy1 = PoolManager.Instance.GetObject(enemyDir);
            enemy1.transform.SetParent(MapManager.Instance.enemyContainer);
            enemy1.transform.position = transform.position;
            enemy1.transform.rotation = transform.rotation;
            Enemy4_1Controller enemy4_1Controller = enemy1.GetComponent<Enemy4_1Controller>();

            Vector3 targetPosition = GetGeneratePosition();
            enemy4_1Controller.SetRandomTargetPosition(targetPosition);
        }
        else if (frameCount == 60)
        {
            GameObject enemy1 = PoolManager.Instance.GetObject(enemyDir);
            enemy1.transform.SetParent(MapManager.Instance.enemyContainer);
            enemy1.transform.position = transform.position;
            enemy1.transform.rotation = transform.rotation;
            Enemy4_1Controller enemy4_1Controller = enemy1.GetComponent<Enemy4_1Controller>();

            Vector3 targetPosition = GetGeneratePosition();
            enemy4_1Controller.SetRandomTargetPosition(targetPosition);
        }
        else if (frameCount == 80)
        {
            GameObject enemy1 = PoolManager.Instance.GetObject(enemyDir);
            enemy1.transform.SetParent(MapManager.Instance.enemyContainer);
            enemy1.transform.position = transform.position;
            enemy1.transform.rotation = transform.rotation;
            Enemy4_1Controller enemy4_1Controller = enemy1.GetComponent<Enemy4_1Controller>();

            Vector3 targetPosition = GetGeneratePosition();
            enemy4_1Controller.SetRandomTargetPosition(targetPosition);
        }

        // Reaching 80 means the fifth and last spawn has just run.
        if (frameCount >= 80)
        {
            StopFire();
        }
    }
}
