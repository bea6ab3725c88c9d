/*
 * Every 10 seconds picks a new spot near PosOffset and passes it to MiniItween.MoveTo with 9,
 * below the 10-second repeat.
 */
using UnityEngine;

public class Enemy_Boss_AutoMove : MonoBehaviour {
    public Vector3 PosOffset = new Vector3(0, 2, -1);
    void Start() {
        InvokeRepeating("Move", 0.1f, 10);
    }

    void Move() {
        // The int Random.Range excludes its maximum, so x is from -2 to 1 and z from -1 to 0
        // before PosOffset is added.
        MiniItween.MoveTo(gameObject, new Vector3(Random.Range(-2, 2), 0, Random.Range(-1, 1)) + PosOffset, 9, MiniItween.EasingType.easeInOutSin);      //缓慢移动Boss机
    }
}
