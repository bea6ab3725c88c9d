/*
 * Scrolls the map backward every Update and, once it passes local z -20, jumps it 40 units forward
 * so the ground loops. On each jump, while the stage runs, not all enemies have entered and no
 * boss fight is on, every tank is cleared and a new set generated. Generating and clearing can
 * also be triggered by QMsgDispatcher messages registered in Awake and removed in OnDestroy.
 * tankContainer is found in Start, so the clear handlers rely on Start having run.
 */
using QFramework;
using System.Collections.Generic;
using UnityEngine;

// 地图场景控制器
// 主要用来控制生成的坦克
// 同时负责地图行走（到了终点后往前面传送，并重新生成坦克）
public class MapSceneControlloer : MonoBehaviour , IMsgReceiver {

    // tank生成点
    public List<TankGeneratorController> tankGeneratorList;

    private Transform tankContainer;

	void Awake () {
        QMsgDispatcher.RegisterLogicMsg(this, QMsgType.GenerateTank, OnGenerateTank);
        QMsgDispatcher.RegisterLogicMsg(this, QMsgType.ClearTank, OnClearTank);
        QMsgDispatcher.RegisterLogicMsg(this, QMsgType.ClearAllTank, OnClearAllTank);
    }

    void Start() {
        // Tanks are children of this container; the clear methods walk it.
        tankContainer = transform.GetChildByName("TankContainer");
    }

    public void OnGenerateTank(params object[] paramList) {
        GenerateTank();
    }

    public void OnClearTank(params object[] paramList) {
        ClearTank();
    }

    public void OnClearAllTank(params object[] paramList) {
        ClearAllTank();
    }

    private void Update () {
        // While paused the map neither scrolls nor respawns tanks.
        if (StageManager.Instance.isPause) {
            return;
        }
        transform.Translate(Vector3.back * MapManager.Instance.mapMoveSpeed);
        if (transform.localPosition.z < -20) {
            // Example: z -20.05 becomes 19.95, continuing the loop seamlessly if the map repeats
            // every 40 units.
            transform.localPosition = transform.localPosition + new Vector3(0, 0, 40);
            if (!StageManager.Instance.isAllEnemyEnter && StageManager.Instance.isRun && !StageManager.Instance.isBossFighting) {
                ClearAllTank(); //每次循环一次，将地图上的坦克清除，再生成新的坦克
                GenerateTank();
            }
        }
    }
    
    // 清除所有坦克
    private void ClearAllTank() {
        Debug.Log("ClearAllTank");
        // Walking from the last child down keeps indices valid if Clear detaches the tank from the
        // container.
        for (int i = tankContainer.childCount - 1; i >= 0; i--) {
            tankContainer.GetChild(i).GetComponent<TankController>().Clear();
        }
    }

    // 清除坦克
    private void ClearTank() {
        Transform tank;
        Vector3 fightPosition;
        for (int i = tankContainer.childCount - 1; i >= 0; i--) {
            tank = tankContainer.GetChild(i);
            fightPosition = MapManager.Instance.GroundPositionToFightPosition(tank.position);
            // Only tanks whose projected fight position falls outside z -5 to 6 are cleared; the
            // rest stay.
            if (fightPosition.z > 6f || fightPosition.z < -5f) {
                tank.GetComponent<TankController>().Clear();
            }
        }
    }

    // 生成坦克
    private void GenerateTank() {
        for (int i = 0; i < tankGeneratorList.Count; i++) {
            if (Random.Range(0, 100) < MapManager.Instance.generateTankRate) {
                // A generator only spawns when its projected fight z is beyond 10, ahead of the
                // play band, after passing the generateTankRate roll.
                if (MapManager.Instance.GroundPositionToFightPosition(tankGeneratorList[i].transform.position).z > 10) {
                    tankGeneratorList[i].GenerateEnemy(0);
                }
            }
        }
    }

    void OnDestroy() {
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.ClearAllTank, OnClearAllTank);
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.GenerateTank, OnGenerateTank);
        QMsgDispatcher.UnRegisterLogicMsg(this, QMsgType.ClearTank, OnClearTank);
    }
}
