/*
 * Runs a boss made of damageable parts. Start splits the total health and coin reward evenly
 * across the parts. Each frame the health is summed again from the parts, and when it drops below
 * one the boss pays out coins once and is destroyed three seconds later. A 30-slot position
 * history drives the animator's movement parameters.
 */
using UnityEngine;

public class Enemy_BossSysetm : MonoBehaviour
{
    public float AllBlood;
    public int AllCoin;
    public Enemy_BossSysetm_Element[] myElement;
    bool OVER = false;
    public int temp_Coin;
    public Animator _animator;
    // Start is called before the first frame update
    void Start()
    {
        foreach(Enemy_BossSysetm_Element Elements in myElement)
        {
            // The coin share uses integer division, so 100 coins over 3 parts gives each part 33.
            // An empty array skips the loop, so no division runs.
            Elements.NowBlood = AllBlood / (float)myElement.Length;
            Elements.temp_Coin = Mathf.FloorToInt(AllCoin / myElement.Length);
        }
        // The boss's own payout is 60 percent of AllCoin, rounded down, for example 100 gives 60.
        temp_Coin = Mathf.FloorToInt(AllCoin * 0.6f);

        _animator = gameObject.GetComponent<Animator>();

        for (int i = 0; i < OldPos.Length; i++)
        {
            OldPos[i] = this.gameObject.transform.position;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Measures displacement since the oldest history sample, about 30 frames back. Its x feeds
        // XMove and its z feeds YMove.
        Vector3 TempUseV3 = this.gameObject.transform.position - OldPos[0];
        _animator.SetFloat("XMove",TempUseV3.x);
        _animator.SetFloat("YMove", TempUseV3.z);

        GetBlood();
        if (AllBlood < 1f && OVER == false)
        {
            OVER = true;
            if(GameMainData.Instance != null)
            {
                CyreVik_Tools.Create_GoldStars(temp_Coin, this.gameObject.transform.position,100);
            }
            Invoke("DieShow", 3f);
        }
    }

    void GetBlood()
    {
        // Parts below 1 health add nothing, so the total only falls under 1 once every part has.
        AllBlood = 0;
        foreach (Enemy_BossSysetm_Element Elements in myElement)
        {
            if (Elements.NowBlood >= 1f) AllBlood += Elements.NowBlood;
        }
    }

    void DieShow()
    {
        this.gameObject.AddComponent<Plane_Amin_Die_Create>();
        Destroy(this.gameObject.transform.root.gameObject);
    }

    Vector3[] OldPos = new Vector3[30];
    private void LateUpdate()
    {

        // Shifts the history so that index 0 holds the oldest sample and the last slot holds the
        // newest position.
        for (int i = 0; i<OldPos.Length-1;i++)
        {
            OldPos[i] = OldPos[i + 1];
        }
        OldPos[OldPos.Length - 1] = this.gameObject.transform.position;


    }
}
