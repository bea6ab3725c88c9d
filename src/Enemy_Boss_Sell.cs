/*
 * Every 60 seconds loads the Boss_ prefab for BossID and spawns it in front of the origin.
 */
using UnityEngine;

public class Enemy_Boss_Sell : MonoBehaviour {
    public float BossTime=100;
    public Vector3 CratePos;
    public int BossID;
    public GameObject BossOBJ;

    void Start() {
        InvokeRepeating("CreateBoss", 0.1f, 60);
    }

    void CreateBoss() {
        Object temp = Resources.Load("Enemy/Boss_" + BossID);
        if (temp != null) {
            // Random.Range(-5, 5) gives -5 to 4, and Vector3.left flips its sign, so x is from -4
            // to 5 at z 6. BossOBJ keeps only the latest boss.
            BossOBJ = (GameObject)Instantiate(temp, Vector3.forward * 6 + Vector3.left * Random.Range(-5, 5), transform.rotation);
        }
    }
}
