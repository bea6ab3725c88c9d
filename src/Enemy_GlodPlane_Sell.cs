using UnityEngine;

/// <summary>
/// Spawns a gold plane each time the player's money gains another digit group, as measured by
/// weishu.
/// </summary>
public class Enemy_GlodPlane_Sell : MonoBehaviour
{
    public GameObject GoldPlaneOBJ;
    int weishu;
    // Start is called before the first frame update
    void Start()
    {
        // Starts at 2 so the first plane appears only once the count passes 2.
        weishu = 2;
    }

    // Update is called once per frame
    void Update()
    {
        int U = CyreVik_Tools.weishu(GameMainData.Instance.Now_Money);
        if ( U> weishu)
        {
            // Raising the stored count first ensures one plane per step rather than one per frame.
            weishu = U;
            Create();
        }
    }

    void Create()
    {
        Instantiate<GameObject>(GoldPlaneOBJ, Vector3.zero + Vector3.left * Random.Range(-1.5f, 1.5f), Quaternion.identity);
    }

}
