/*
 * Spawns up to four marauders, one per slot, and allows more of them alive the more gold coins are
 * on the field. Each slot's flag is 0 for free, 1 for active or 2 for cooling down. Create marks a
 * slot active and links the spawned marauder back here. Set_Did, called when that marauder is
 * destroyed, starts a 15 second cooldown for the slot and a 5 second gap before a lone spawn.
 */
using UnityEngine;

public class Enemy_Marauder_Shell : MonoBehaviour
{
    public Vector3 CratePos;
    /// <summary>
    /// Holds one state per slot; the slot index also picks the prefab, Marauder0 to Marauder3.
    /// </summary>
    int[] Use_Flag = new int[4];
    /// <summary>
    /// Counts the marauders alive; Create raises it and Set_Did lowers it.
    /// </summary>
    int Num;
    float WaitTime = 15f;
    int NowID;
    float IntervalTime = 5f;
    float[] UpTime = new float[4];
    float NextUpTime = 0;
    // Start is called before the first frame update
    void Start()
    {
        Num = 0;
    }

    // Update is called once per frame
    void Update()
    {
        if (GameMainData.Instance.GameOver_Key)
        {
            Destroy(gameObject);
        }
        // Once a slot's cooldown time has passed, it returns to free.
        for (int i = 0; i < Use_Flag.Length; i++)
        {
            if (Use_Flag[i] == 2)
            {
                if (UpTime[i] < Time.time)
                {
                   Use_Flag[i] = 0;
                }
            }
        }
        // More than 100 coins allows 4 alive, more than 60 allows 3, more than 30 allows 2, and
        // more than 10 allows 1; ten or fewer spawns none. For example, with 70 coins and none
        // alive, slots 0, 1 and 2 are filled in one frame.
        if(GameMainData.Instance.GoldCoinGroup.Count > 100)
        {
            if(Num <= 3)
            {
                for (int i = 0; i < Use_Flag.Length; i++)
                {
                    // Rechecking inside the loop stops creation in the same frame once the limit
                    // is reached.
                    if (Num <= 3)
                    {
                        if (Use_Flag[i] == 0)
                        {
                            Create(i);
                        }
                    }
                }
            }
        }
        else if (GameMainData.Instance.GoldCoinGroup.Count > 60)
        {
            if (Num <= 2)
            {
                for (int i = 0; i < Use_Flag.Length; i++)
                {
                    if (Num <= 2)
                    {
                        if (Use_Flag[i] == 0)
                        {
                            Create(i);
                        }
                    }
                }
            }
                
        }
        else if (GameMainData.Instance.GoldCoinGroup.Count > 30)
        {
            if (Num <= 1)
            {
                for (int i = 0; i < Use_Flag.Length; i++)
                {
                    if (Num <= 1)
                    {
                        if (Use_Flag[i] == 0)
                        {
                            Create(i);
                        }
                    }
                }
                    
            }
                
        }
        else if (GameMainData.Instance.GoldCoinGroup.Count > 10)
        {
            if (Num <= 0)
            {
                // Only the single-marauder tier waits out the gap set by Set_Did.
                if(NextUpTime < Time.time)
                {
                    for (int i = 0; i < Use_Flag.Length; i++)
                    {
                        if (Num <= 0)
                        {
                            if (Use_Flag[i] == 0)
                            {
                                Create(i);
                            }
                        }
                    }
                }
                   
            }
                
        }

    }

    void Create(int ID)
    {
        Num++;
        Use_Flag[ID] = 1;
        GameObject ClonePrefab = (GameObject)Resources.Load("Enemy/Marauder" + ID);
        if (ClonePrefab != null)
        {
            // The integer Random.Range gives an offset of -5 to 4 units along x.
            GameObject NoewObject = (GameObject)Instantiate(ClonePrefab, CratePos + Vector3.left * Random.Range(-5, 5), this.gameObject.transform.rotation);
            NoewObject.GetComponent<Enemy_Marauder>().myMain = this;
        }
        else
        {
            Debug.Log("掠夺者" + ID + "对象丢失");
        }
    }

    public void Set_Did(int ID)
    {
        Num--;
        Use_Flag[ID] = 2;
        // The slot stays unusable until WaitTime seconds after this death.
        UpTime[ID] = Time.time + WaitTime;
        NextUpTime = IntervalTime + Time.time;
    }
}
