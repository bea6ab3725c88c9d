/*
 * Drives a coin-collecting enemy through three states held in PlaneFlang. In state 0 it steers
 * toward a chosen gold coin, picks a new one by its ID_Move rule whenever the target disappears,
 * and absorbs the coins it touches into myMemony. When no coins remain, it registers as a target
 * and moves to its attack position in state 1; 15 seconds later it switches to state 2 and flies
 * back to its spawn point to be destroyed. Hits can kill it earlier, paying out its hoard scaled
 * by a bonus. Either way, OnDestroy reports its slot to the spawning Enemy_Marauder_Shell.
 */
using UnityEngine;
using System;

public class Enemy_Marauder : MonoBehaviour
{
    public GameObject PlayerOBJ;
    public GameObject myPlaneOBJ;
    public SU_GoldCoin GoldCoinMemony;
    public float myBlood;
    public float myBloodMax;
    /// <summary>
    /// Holds the whole-number health at the last sync. Comparing it with floor(myBlood) gives the
    /// number of points of gain to display.
    /// </summary>
    public int myBloodInt;
    public float GetGoldCoin_AddBlood;
    public float MoveSpeed = 1f;
    public float RotSpeed = 5f;
    /// <summary>
    /// Holds the value of the coins absorbed so far, which is multiplied at death and paid out as
    /// gold stars.
    /// </summary>
    public float myMemony;
    public Vector3 Attack_Pos;
    /// <summary>
    /// Set once in Start from ID_Move and the camera's x, then added to Attack_Pos to form the
    /// state 1 destination.
    /// </summary>
    Vector3 Pos_Offset;
    public Vector3 StratPos;
    public Enemy_Marauder_Shell myMain;
    public Flash FalshShow;
    float NowAngle;
    float TagAngle;
    float _Angle;
    float Use_Angle;
    /// <summary>
    /// Selects both the attack offset and the coin-picking rule, and is the slot number reported to
    /// the spawner.
    /// </summary>
    public int ID_Move;
    /// <summary>
    /// 0 gathers coins, 1 flies to the attack position, and 2 returns to StratPos and is destroyed
    /// there.
    /// </summary>
    public int PlaneFlang;
    public Vector3 OldPos;
    public Vector3 NowPos;
    public float Use_Move_Angle;
    public GameObject SelfPlane;
    public bool Over_Key;
    // Start is called before the first frame update
    void Start()
    {
        StratPos = this.transform.position;
        // Without a player object, state 1 does nothing, and the marauder just waits for the timed
        // switch to state 2.
        if (GameMainData.Instance.AllPlan != null)
        {
            PlayerOBJ = GameMainData.Instance.AllPlan.gameObject;
        }
        // Starting health as a whole number, the baseline for the + text in OnTriggerEnter.
        myBloodInt = Mathf.FloorToInt(myBlood);

        FalshShow = this.GetComponent<Flash>();

        // For example, a camera at x = 2 with ID_Move 1 gives an offset of (2.5, 0, 0). IDs
        // outside 0 to 3 leave the offset at Vector3.zero.
        switch (ID_Move)
        {
            case 0:
                Pos_Offset = new Vector3(

                    Camera.main.transform.position.x - 0.5f,
                    0,
                    0
                    );
                break;
            case 1:
                Pos_Offset = new Vector3(
                    Camera.main.transform.position.x + 0.5f,
                    0,
                    0
                    );
                break;
            case 2:
                Pos_Offset = new Vector3(
                    Camera.main.transform.position.x,
                    0,
                    -0.5f
                    );
                break;
            case 3:
                Pos_Offset = new Vector3(
                    Camera.main.transform.position.x,
                    0,  
                    0.5f
                    );
                break;
        }

        PlaneFlang = 0;

        // The initial target is the highest-value coin; because the test is strict, the first one
        // found wins ties.
        if (GameMainData.Instance.GoldCoinGroup.Count > 0)
        {
            GoldCoinMemony = GameMainData.Instance.GoldCoinGroup[0];
            for (int i = 1; i < GameMainData.Instance.GoldCoinGroup.Count; i++)
            {
                if (GameMainData.Instance.GoldCoinGroup[i].Coin > GoldCoinMemony.Coin)
                {
                    GoldCoinMemony = GameMainData.Instance.GoldCoinGroup[i];
                }
            }
            // When the best coin is worth 1, the loop walks entries from index 1 and switches to
            // any coin lying at a smaller z.
            if (GoldCoinMemony.Coin == 1)
            {
                for (int i = 1; i < GameMainData.Instance.GoldCoinGroup.Count; i++)
                {
                    if (GameMainData.Instance.GoldCoinGroup[i].gameObject.transform.position.z < GoldCoinMemony.gameObject.transform.position.z)
                    {
                        GoldCoinMemony = GameMainData.Instance.GoldCoinGroup[i];
                    }
                }
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        switch (PlaneFlang)
        {
            case 0:
                // A destroyed coin compares equal to null under Unity's overload, so a new target
                // is picked as soon as the current one is taken.
                if (GoldCoinMemony == null)
                {
                    if (GameMainData.Instance.GoldCoinGroup.Count > 0)
                    {
                        // ID 0 chases the coin with the smallest z, ID 1 the nearest coin, ID 2
                        // the farthest, and ID 3 the richest, or a random one when the richest is
                        // worth 1.
                        switch (ID_Move)
                        {
                            case 0:
                                GoldCoinMemony = GameMainData.Instance.GoldCoinGroup[0];
                                for (int i = 1; i < GameMainData.Instance.GoldCoinGroup.Count; i++)
                                {
                                    if (GameMainData.Instance.GoldCoinGroup[i].gameObject.transform.position.z < GoldCoinMemony.gameObject.transform.position.z)
                                    {
                                        GoldCoinMemony = GameMainData.Instance.GoldCoinGroup[i];
                                    }
                                }
                                break;
                            case 1:
                                GoldCoinMemony = GameMainData.Instance.GoldCoinGroup[0];
                                for (int i = 1; i < GameMainData.Instance.GoldCoinGroup.Count; i++)
                                {
                                    if (Vector3.Distance(transform.position, GameMainData.Instance.GoldCoinGroup[i].gameObject.transform.position) < Vector3.Distance(transform.position, GoldCoinMemony.gameObject.transform.position))
                                    {
                                        GoldCoinMemony = GameMainData.Instance.GoldCoinGroup[i];
                                    }
                                }
                                break;
                            case 2:
                                GoldCoinMemony = GameMainData.Instance.GoldCoinGroup[0];
                                for (int i = 1; i < GameMainData.Instance.GoldCoinGroup.Count; i++)
                                {
                                    if (Vector3.Distance(transform.position, GameMainData.Instance.GoldCoinGroup[i].gameObject.transform.position) > Vector3.Distance(transform.position, GoldCoinMemony.gameObject.transform.position))
                                    {
                                        GoldCoinMemony = GameMainData.Instance.GoldCoinGroup[i];
                                    }
                                }
                                break;
                            case 3:
                                GoldCoinMemony = GameMainData.Instance.GoldCoinGroup[0];
                                for (int i = 1; i < GameMainData.Instance.GoldCoinGroup.Count; i++)
                                {
                                    if (GameMainData.Instance.GoldCoinGroup[i].Coin > GoldCoinMemony.Coin)
                                    {
                                        GoldCoinMemony = GameMainData.Instance.GoldCoinGroup[i];
                                    }
                                }

                                if (GoldCoinMemony.Coin == 1)
                                {
                                    int N = Mathf.FloorToInt(UnityEngine.Random.value * GameMainData.Instance.GoldCoinGroup.Count);
                                    GoldCoinMemony = GameMainData.Instance.GoldCoinGroup[N];
                                }
                                break;
                        }
                    }
                    else//吃光金币
                    {
                        // With no coins left, the marauder registers as an enemy target, enters
                        // state 1 now, and enters state 2 after 15 seconds through FlangPlaneAdd.
                        GoldCoinMemony = null;
                        this.gameObject.AddComponent<Enemy_Register>();
                        PlaneFlang += 1;
                        Invoke("FlangPlaneAdd", 15f);
                    }

                }

                if (GoldCoinMemony != null)
                {
                    // Both headings are mapped into -180..180 by SetAngle before they are
                    // compared.
                    NowAngle = SetAngle(this.transform.rotation.eulerAngles.y);
                    TagAngle = SetAngle(Quaternion.LookRotation(GoldCoinMemony.gameObject.transform.position - this.gameObject.transform.position).eulerAngles.y);
                    // The yaw set here lies between the two headings, moved from the smaller
                    // toward the larger by RotSpeed * deltaTime.
                    this.gameObject.transform.rotation = Quaternion.Euler(new Vector3(0, Mathf.Lerp(Mathf.Min(TagAngle, NowAngle), Mathf.Max(TagAngle, NowAngle), RotSpeed * Time.deltaTime), 0));
                    if (Mathf.Abs(TagAngle - NowAngle) < 45f)
                    {
                        // Speed falls off with heading error. For example, 15 degrees off gives
                        // (45 - 15) / 45 = 0.67 of MoveSpeed * deltaTime as the lerp factor, and
                        // 45 degrees or more stops movement.
                        this.gameObject.transform.position = Vector3.Lerp(this.gameObject.transform.position, GoldCoinMemony.gameObject.transform.position, (45f - Mathf.Abs(TagAngle - NowAngle)) / 45f * Time.deltaTime * MoveSpeed);
                    }
                }
                break;
            case 1:
                if (PlayerOBJ != null)
                {

                    NowAngle = SetAngle(this.transform.rotation.eulerAngles.y);
                    TagAngle = SetAngle(Quaternion.LookRotation(PlayerOBJ.gameObject.transform.position - this.gameObject.transform.position).eulerAngles.y);
                    this.gameObject.transform.rotation = Quaternion.Euler(new Vector3(0, Mathf.Lerp(Mathf.Min(TagAngle, NowAngle), Mathf.Max(TagAngle, NowAngle), RotSpeed * Time.deltaTime), 0));
                    // Unlike the other states, this approach is not gated by heading.
                    this.gameObject.transform.position = Vector3.Lerp(this.gameObject.transform.position, Attack_Pos + Pos_Offset, Time.deltaTime * MoveSpeed);

                }
                break;
            case 2:

                NowAngle = SetAngle(this.transform.rotation.eulerAngles.y);
                TagAngle = SetAngle(Quaternion.LookRotation(StratPos - this.gameObject.transform.position).eulerAngles.y);
                this.gameObject.transform.rotation = Quaternion.Euler(new Vector3(0, Mathf.Lerp(Mathf.Min(TagAngle, NowAngle), Mathf.Max(TagAngle, NowAngle), RotSpeed * Time.deltaTime), 0));
                if (Mathf.Abs(TagAngle - NowAngle) < 45f)
                {
                    // The extra 0.1 factor makes the return ten times slower than coin chasing at
                    // the same heading error.
                    this.gameObject.transform.position = Vector3.Lerp(this.gameObject.transform.position, StratPos, (45f - Mathf.Abs(TagAngle - NowAngle)) / 45f * Time.deltaTime * MoveSpeed * 0.1f);
                }
                if (Vector3.Distance(this.gameObject.transform.position, StratPos) < 0.1f)
                {
                    // Destroying here runs OnDestroy, which frees this marauder's slot in the
                    // spawner.
                    Destroy(this.gameObject);
                }
                break;
        }

        NowPos = this.gameObject.transform.position;
        // OldPos is written in LateUpdate, so this is the distance moved during this frame.
        float MoveDistance = Vector3.Distance(NowPos, OldPos);
        Use_Move_Angle = Mathf.Lerp(Use_Move_Angle, MoveDistance, 0.5f);

        // Pitch follows that distance; for example, 0.01 units in a frame gives 3 degrees.
        SelfPlane.transform.localRotation = Quaternion.Euler(new Vector3(MoveDistance * 300f, 0, 0));
    }

    void LateUpdate()
    {
        OldPos = this.gameObject.transform.position;
    }

    /// <summary>
    /// Angles above 180 become negative, for example 270 becomes -90, which keeps results in
    /// -180..180.
    /// </summary>
    private float SetAngle(float A)
    {
        if (A > 180f)
        {
            A -= 360f;
        }
        return A;
    }

    /// <summary>
    /// Called once by Invoke 15 seconds after state 1 begins, moving the marauder on to state 2.
    /// </summary>
    void FlangPlaneAdd()
    {
        PlaneFlang++;
    }

    private void OnDestroy()
    {
        // The spawner assigns myMain right after instantiation, and ID_Move identifies which slot
        // to cool down.
        myMain.Set_Did(ID_Move);
    }

    private void OnTriggerEnter(Collider Tag)
    {
        // Coins are absorbed only while gathering, and missiles hurt only in the later states.
        if (PlaneFlang == 0)
        {
            SU_GoldCoin GoldCoin = Tag.gameObject.GetComponent<SU_GoldCoin>();
            if (GoldCoin != null)
            {
                myMemony += GoldCoin.Coin;
                myBloodMax = Mathf.Max(myBloodMax, myBlood);
                // Shows a + number for any whole-number rise in myBlood since myBloodInt was last
                // synced, then syncs it.
                if (myBloodInt < Mathf.FloorToInt(myBlood))
                {
                    GameMainData.Instance.Create3DText_AddBlood(this.gameObject.transform.position, "+" + (Mathf.FloorToInt(myBlood) - myBloodInt));
                    myBloodInt = Mathf.FloorToInt(myBlood);
                }
                Destroy(Tag.gameObject);
                Muise_Sound.FX_Sound.Play_Alone("GoldCoin_Enemy");
            }
        }
        else
        {
            Missile TempMissile = Tag.gameObject.GetComponent<Missile>();
            if (TempMissile != null)
            {
                if (TempMissile.Power > 0)
                {
                    myBlood -= TempMissile.Power;
                    // The text baseline follows damage at once, so later gains are measured from
                    // the damaged value.
                    myBloodInt = Mathf.FloorToInt(myBlood);
                    if (Mathf.RoundToInt(TempMissile.Power) > 0)
                    {
                        GameMainData.Instance.Create3DText_MissBoo(this.gameObject.transform.position, "-" + Mathf.RoundToInt(TempMissile.Power));
                    }
                }
                // Unity defers Destroy to the end of the frame, so Boo still runs on the live
                // missile.
                Destroy(Tag.gameObject);
                TempMissile.Boo();
                if (FalshShow != null && TempMissile.Power > 0)
                {
                    FalshShow.BloodRatio = myBlood / myBloodMax * 10f;
                    FalshShow.FlashGo();
                }
            }

        }
        // Bullets hit in every state, including while the marauder is gathering coins.
        Bullet _Bullet = Tag.gameObject.GetComponent<Bullet>();
        if (_Bullet != null && _Bullet.Enemy_Key == false)
        {
            myBlood -= _Bullet.Power;
            myBloodInt = Mathf.FloorToInt(myBlood);
            if (_Bullet.Power >= 1f)
            {
                GameMainData.Instance.Create3DText_DownBlood(this.gameObject.transform.position, "-" + Mathf.RoundToInt(_Bullet.Power));
            }
            _Bullet.Move();
            if (FalshShow != null)
            {
                FalshShow.BloodRatio = myBlood / myBloodMax;
                FalshShow.FlashGo();
            }
            GameMainData.Instance.CreateFX_Boo(this.gameObject, Tag.gameObject, _Bullet.myID);

        }

        Boo_Kill TempBoo_Kill = Tag.gameObject.GetComponent<Boo_Kill>();
        if (TempBoo_Kill != null)
        {
            myBlood -= TempBoo_Kill.Power;
            myBloodInt = Mathf.FloorToInt(myBlood);
            if (Mathf.RoundToInt(TempBoo_Kill.Power) > 0)
            {
                GameMainData.Instance.Create3DText_MissBoo(this.gameObject.transform.position, "-" + Mathf.RoundToInt(TempBoo_Kill.Power));
            }
            if (FalshShow != null)
            {
                FalshShow.BloodRatio = myBlood / myBloodMax * 10f;
                FalshShow.FlashGo();
            }
        }

        // Over_Key and the disabled collider make this death branch run once.
        if (myBlood <= 0f&&Over_Key==false)
        {
            Over_Key = true;
            this.gameObject.GetComponent<BoxCollider>().enabled = false;
            myPlaneOBJ.AddComponent<Plane_Amin_Die_Create>();
            GameObject TempBoo = (GameObject)Resources.Load("FX/Boo_Die");
            if (TempBoo != null)
            {
                Instantiate(TempBoo, transform.position, transform.rotation);
            }
            else
            {
                Debug.Log("无Boo_Die死亡爆炸特效");
            }

            GameMainData.Instance.Now_Kill++;
            GameMainData.Instance.RenLevelUp();
            // For example, a GetGoldCoin_AddBlood of 2 gives a ratio of 1.6, so 50 collected coins
            // pay out 80. The ratio is also shown as floating text.
            float AddRatio = 1f + GetGoldCoin_AddBlood * 0.3f;
            myMemony = myMemony * AddRatio;
            GameMainData.Instance.Create3DText(this.gameObject.transform.position, "×" + AddRatio, new Color(0.7f,0,1,1), 0.1f, Show_3DText.Show3DTextMoveType.UpMove, 0.1f, 4f);
            CyreVik_Tools.Create_GoldStars(Mathf.FloorToInt(myMemony), this.gameObject.transform.position,1000000);
            // Destroy leads to OnDestroy, so the spawner slot is freed on a kill as well as on a
            // return.
            Destroy(this.gameObject);
        }
    }
}
