/*
 * Adds this enemy to the game's enemy list once it is inside the attack area, and removes it again
 * when asked or when it is destroyed.
 */
using UnityEngine;

public class Enemy_Register : MonoBehaviour
{
    bool Register_Key;
    public GameObject PlaneOBJ;
    public bool UseReg_Key;
    // Start is called before the first frame update
    void Start()
    {
        Register_Key = false;
        if (UseReg_Key == false)
        {
            // When UseReg_Key is set, no polling runs, and the object is listed only if Add is
            // called directly. Otherwise polling starts at 0.1 seconds and repeats every second.
            InvokeRepeating("UpAdd", 0.1f, 1f);
        }
    }
    public void Remove()
    {
        if (GameMainData.Instance != null)
        {
            GameMainData.Instance.EnemyListRemove(this);
        }
        
    }
    public void Add()
    {
        if(GameMainData.Instance != null)
        {
            GameMainData.Instance.EnemyListAdd(this);
            Register_Key = true;
        }
    }
    private void OnDestroy()
    {
        Remove();
    }

    void UpAdd()
    {
        // Register_Key stops repeated adds once the enemy is listed, although the repeating call
        // keeps running.
        if(Register_Key == false)
        {
            if (GameMainData.Instance != null)
            {
                Vector3 PlanePos = this.gameObject.transform.position;
                // The bounds are strict, so a position exactly on an edge of the x/z rectangle
                // does not register.
                if (PlanePos.x > GameMainData.Instance.myAttackMinPos.x &&
                    PlanePos.x < GameMainData.Instance.myAttackMaxPos.x&&
                    PlanePos.z > GameMainData.Instance.myAttackMinPos.z&&
                    PlanePos.z < GameMainData.Instance.myAttackMaxPos.z)
                {
                    Add();
                }
            }
        }

    }
}
