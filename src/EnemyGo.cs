/*
 * Spawns a fixed number of one enemy prefab at this object's position and rotation, one every
 * InstTime seconds. It counts down a copy of the level's EnemyNum, and once that count reaches
 * zero or the game is over, the spawner destroys itself.
 */
using UnityEngine;

public class EnemyGo : MonoBehaviour
{
    public int EnemyID;
    public float InstTime;
    float NextTime;
    int EnemyNum;
    // Start is called before the first frame update
    void Start()
    {
        // Zero lets the first spawn happen on the first Update.
        NextTime = 0;
        EnemyNum = SU_Level.Setting.EnemyNum;
    }

    // Update is called once per frame
    void Update()
    {
        if (EnemyNum != 0 && GameMainData.Instance.GameOver_Key==false)
        {
            if (NextTime < Time.time)
            {
                GameObject ClonePrefab = (GameObject)Resources.Load("Enemy/Enemy"+EnemyID);
                    if (ClonePrefab != null)
                {
                    GameObject NoewObject = (GameObject)Instantiate(ClonePrefab, transform.position, transform.rotation);
                }
                    else
                    {
                    Debug.Log("读取" + EnemyID + "失败");
                }
                NextTime = Time.time + InstTime;
                // A failed prefab load still uses up one of the count.
                EnemyNum--;
            }
        }
        else
        {
            Destroy(this.gameObject);
        }
    }
}
