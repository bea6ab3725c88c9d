/*
 * Holds the fight scene's shared references (map camera, object containers, music sources) behind
 * a static Instance, so other scripts reach them without lookups. Start sends a tracking event
 * while the player has unlocked at most stage 1, pulls one of five background prefabs from the
 * pool based on the big stage index, and starts the fight music. The three enemy queries scan the
 * active children of enemyContainer; two of them only accept enemies with z between -4 and 5, and
 * the two auto-targeting ones raise a counter on the enemy they pick.
 * GroundPositionToFightPosition maps a ground point onto the fight height along the line toward
 * the map camera.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapManager : MonoBehaviour {

    /// <summary>
    /// Set in Awake, so it points at the most recently awakened MapManager and is unusable before
    /// any Awake has run.
    /// </summary>
    public static MapManager Instance;

    /// <summary>
    /// MapSceneControlloer moves its map by this amount on every Update, so the scroll speed is per
    /// frame, not per second.
    /// </summary>
    public float mapMoveSpeed = 0.05f;
    /// <summary>
    /// Percent chance per tank generator per pass: GenerateTank compares Random.Range(0, 100)
    /// against it, so 30 spawns at roughly 30% of generators.
    /// </summary>
    public int generateTankRate = 30;

    public Camera mapCamera;
    public GameObject playerPlane;
    public Transform playerBulletContainer;
    public Transform enemyBulletContainer;
    public Transform enemyContainer;
    public Transform deadEnemyContainer;
    public Transform explosionEffectContainer;
    public Transform itemContainer;
    public Transform mapBackGroundContainer;

    public AudioSource audioFight;
    public AudioSource audioBoss;

    private string mapDir = "Prefabs/MapBackGround/MapBackGround";

    void Awake() {
        Instance = this;
    }

    void Start () {
        if (DataManager.Instance.currentUnLockStageIndex <= 1) {
            Dictionary<string,object> dic = new Dictionary<string, object> {
                {"start_stage_1",1}
            };
            BIManager.Instance.Track(BIEventName.start_stage_1.ToString(), dic);
        }
        LoadMapBackGround();
        PlayFightAudio();
        StageManager.Instance.isBossFighting = false;
    }

    private void LoadMapBackGround() {
        // The modulo cycles backgrounds every five big stages: bigStageIndex 7 gives 7 % 5 + 1 =
        // 3, loading "MapBackGround3".
        int stageIndex = FightPlayerInfoManager.Instance.bigStageIndex % 5 + 1;
        string mapPath = mapDir + stageIndex;
        GameObject mapBackGroundObject = PoolManager.Instance.GetObject(mapPath);
        mapBackGroundObject.transform.SetParent(mapBackGroundContainer);
        // Zero local position and unit scale put the pooled background exactly on the container's
        // origin and size.
        mapBackGroundObject.transform.localPosition = Vector3.zero;
        mapBackGroundObject.transform.localScale = Vector3.one;
    }

    void FixedUpdate () {
    }
    // 获取战斗区域内被导弹瞄准数量最少的敌人
    public Transform GetAutoAimedEnemyTransform() {
        // Picks the eligible enemy with the fewest missiles already aimed at it. findCount starts
        // huge so the first eligible enemy always wins, and strict < keeps the earlier child on
        // ties. Returns null when no active enemy lies in the z band.
        Transform findEnemyTransform = null;
        EnemyController enemyController;
        int findCount = 9999999;
        for (int i = 0; i < enemyContainer.childCount; i++) {
            Transform enemyTransform = enemyContainer.GetChild(i).transform;
            if (enemyTransform.gameObject.activeSelf) {
                enemyController = enemyTransform.GetComponent<EnemyController>();
                if (enemyController.autoAimedMissileCount < findCount && enemyTransform.position.z < 5f && enemyTransform.position.z > -4f) {
                    findCount = enemyController.autoAimedMissileCount;
                    findEnemyTransform = enemyTransform;
                }
            }
        }
        // Raising the count on the winner spreads repeated calls: with two enemies both at 0, the
        // first call returns the first child (now 1), the next call returns the second.
        if (findEnemyTransform != null) {
            enemyController = findEnemyTransform.GetComponent<EnemyController>();
            enemyController.autoAimedMissileCount++;
        }
        return findEnemyTransform;
    }

    // 获取瞄准自己的敌机数量最少的敌人
    public Transform GetAutoFollowEnemyTransform() {
        // Same counter-balancing as GetAutoAimedEnemyTransform but with autoFollowedBulletCount
        // and no z band, so enemies anywhere in the container qualify.
        Transform findEnemyTransform = null;
        EnemyController enemyController;
        int findCount = 9999999;
        for (int i = 0; i < enemyContainer.childCount; i++) {
            Transform enemyTransform = enemyContainer.GetChild(i).transform;
            if (enemyTransform.gameObject.activeSelf) {
                enemyController = enemyTransform.GetComponent<EnemyController>();
                if (enemyController.autoFollowedBulletCount < findCount) {
                    findCount = enemyController.autoFollowedBulletCount;
                    findEnemyTransform = enemyTransform;
                }
            }
        }
        if (findEnemyTransform != null) {
            enemyController = findEnemyTransform.GetComponent<EnemyController>();
            enemyController.autoFollowedBulletCount++;
        }
        return findEnemyTransform;
    }

    // 获取离自己位置最近的敌人
    public Transform GetNearestEnemyTransform(Transform myTransform) {
        Transform findEnemyTransform = null;
        // Enemies 1000 units or more away are never chosen; unlike the other two queries this one
        // changes no counter on the result.
        float minDistance = 1000f;
        for (int i = 0; i < enemyContainer.childCount; i++) {
            Transform enemyTransform = enemyContainer.GetChild(i).transform;
            if (enemyTransform.gameObject.activeSelf) {
                float distance = Vector3.Distance(myTransform.position, enemyTransform.position);
                if (enemyTransform.position.z < 5f && enemyTransform.position.z > -4f && distance < minDistance) {
                    minDistance = distance;
                    findEnemyTransform = enemyTransform;
                }
            }
        }
        return findEnemyTransform;
    }

    public void PlayFightAudio() {
        // Returning while the track plays keeps it from restarting from the beginning on repeated
        // calls.
        if (audioFight.isPlaying) {
            return;
        }
        audioBoss.Stop();
        audioFight.Play();
    }

    public void PlayBossAudio() {
        if (audioBoss.isPlaying) {
            return;
        }
        audioBoss.Play();
        audioFight.Stop();
    }

    /// <summary>
    /// 地面位置转换战斗过程的位置
    /// </summary>
    public Vector3 GroundPositionToFightPosition(Vector3 groundPosition) {
        // proportion is the share of the vertical gap between ground and camera needed to reach y
        // = 2; moving that share of the straight-line distance toward the camera lands on y = 2.
        // Example: camera at y 12, ground at y 0 gives 2 / 12, so the point moves one sixth of the
        // way and ends at y 2. The camera must be higher than the ground point.
        float toMapCameraDistance = Vector3.Distance(mapCamera.transform.position, groundPosition);
        float fightHeight = 2f;
        float proportion = (fightHeight - groundPosition.y) / (mapCamera.transform.position.y - groundPosition.y);
        float fightDistance = toMapCameraDistance * proportion;
        return groundPosition + (mapCamera.transform.position - groundPosition).normalized * fightDistance;
    }
}
