/*
 * Controls the player's plane. It spawns the plane model, fires fans of bullets and volleys of
 * missiles on timers, takes damage from enemy bullets, shows health through the Flash component
 * and handles death. Start loads the model, registers this component as
 * GameMainData.Instance.AllPlan and schedules SetDamage. Update fires and tracks healing only
 * while GameMainData.Instance.MyPlanFire_Key is set. OnTriggerEnter applies hits and, once
 * PlanBlood drops below zero, destroys the whole root object, after which OnDestroy may end the
 * game. Bullet_Key and PlanBloodInt are shared by the hit path and the update path: one gates
 * damage and the other detects whole-point gains.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerPlanMain : MonoBehaviour
{
    public Vector3 PlaneOffset = new Vector3(0, 0, 1);      //飞机模型偏移坐标
    [Tooltip("飞机速度")]
    public float PlanSpeed = 1;
    [Tooltip("飞机血量")]
    public float PlanBlood = 5;
    [Tooltip("飞机血量上限")]
    public float PlanBloodMax = 10;
    [Tooltip("加血开关")]
    public bool Blood_Key;
    [Tooltip("血槽整数")]
    public float PlanBloodInt;
    public Flash ShowFlash;

    public Animator Plane_Amin;

    /// <summary>
    /// Only a value of 0 lets OnDestroy call GameOver.
    /// </summary>
    public int AttackSeat;
    [Tooltip("子弹发射位置偏移")]
    public Vector3 BulletPosOffset;
    [Tooltip("子弹发射宽度")]
    public float BulletWhit = 2;
    [Tooltip("机枪数目")]
    public int BulletNum = 5;
    [Tooltip("子弹发射频率")]
    public float BulletRate = 3;//子弹发射频率
    [Tooltip("子弹速度")]
    public float BulletSpeed = 5;
    [Tooltip("机枪夹角")]
    public float BulletAngle = 2;
    [Tooltip("子弹攻击力")]
    public float BulletPower = 1;

    [Tooltip("导弹发射速率")]
    public float MissileRate = 5;
    [Tooltip("导弹攻击力")]
    public float MissilePower = 10;
    [Tooltip("一次发射导弹数量")]
    public int MissileNum = 5;



    public GameObject PlaneOBJ;
    List<Material> OBJRender = new List<Material>();
    public Vector3 Amina_D;
    public bool BooShowKey;
    private float BulletNewTime;
    private float MissileNewTime;
    /// <summary>
    /// These three values are copied onto every fired Bullet as Life_1Shrapnel, Life_2Penetrate and
    /// Life_3Rebound.
    /// </summary>
    public float Bullet_1Shrapnel = 0;
    public float Bullet_2Penetrate = 0;
    public float Bullet_3Rebound = 0;
    /// <summary>
    /// Set on the first death so the loot, the pilot prefab and the destroy run once, even if more
    /// triggers arrive in the same frame.
    /// </summary>
    private bool Ovoer_Key;
    /// <summary>
    /// False during the three seconds after a hit, when enemy bullets do no damage; SetMyColl sets
    /// it back to true.
    /// </summary>
    private bool Bullet_Key = true;
    public int DressID;
    public Color R_Color;
    public Color G_Color;
    public Color B_Color;
    void Start()
    {
        // Seeds the whole-point tracker from the starting health, so the first heal check compares
        // against it.
        PlanBloodInt = Mathf.FloorToInt(PlanBlood);
        if (PlanBlood >= PlanBloodMax)
        {
            Blood_Key = false;
        }
        else
        {
            Blood_Key = true;
        }
        ShowFlash = GetComponent<Flash>();
        // The skin prefab path is built from a fixed SkinID, giving Plane/Plane_6.
        int SkinID = 6;
        Object SkinGo = Resources.Load("Plane/Plane_" + SkinID);        //装备飞机模型
        if (SkinGo != null)
        {
            // The model is spawned at this transform and parented to it, so it follows the plane's
            // movement.
            PlaneOBJ = Instantiate(SkinGo, transform.position, transform.rotation) as GameObject;
            PlaneOBJ.transform.parent = gameObject.transform;
            if (PlaneOBJ != null)
            {
                Plane_Amin = PlaneOBJ.GetComponent<Animator>();
            }
            if (PlaneOBJ != null)
            {
                OBJRender.Clear();
                // Keeps the first material of each skinned mesh found under the model.
                foreach (SkinnedMeshRenderer mesher in PlaneOBJ.GetComponentsInChildren<SkinnedMeshRenderer>())
                {
                    Material OBjMater = mesher.materials[0];
                    OBJRender.Add(OBjMater);
                }
            }
        }
        // Other scripts reach the player through AllPlan; coins, for example, home in on its
        // position.
        GameMainData.Instance.AllPlan = this;
        Invoke("SetDamage", 0.1f);
    }

    /// <summary>
    /// Runs 0.1 seconds after Start and writes the starting health into every material held by
    /// Flash. _BloodID gets the ratio times 10 (5 of 10 gives 5), and at 1 health or less the flash
    /// becomes full-intensity red. It does nothing when no Flash component was found.
    /// </summary>
    private void SetDamage()
    {
        if (ShowFlash != null)
        {
            foreach (Material ShowFlashMater in ShowFlash.OBJMater)
            {
                ShowFlashMater.SetFloat("_BloodID", (PlanBlood / PlanBloodMax) * 10f);
                if (PlanBlood <= 1)
                {
                    ShowFlashMater.SetColor("_FlashColor", Color.red);
                    ShowFlashMater.SetFloat("_FlashIntensity", 1);
                }
            }
        }
    }

    void OnDestroy()
    {
        if (GameMainData.Instance != null)
        {
            // Touch_Key is cleared every time this plane is destroyed, whatever its health.
            GameMainData.Instance.Touch_Key = false;
            // GameOver runs only for AttackSeat 0 with health at or below zero. A plane removed in
            // another way while it still has health ends no game.
            if (AttackSeat == 0)
            {
                if (PlanBlood <= 0)
                {
                    GameMainData.Instance.GameOver();
                }
            }
        }
    }

    private void OnTriggerEnter(Collider Tag)
    {
        // Only colliders that carry a Bullet count as hits. Of those, only enemy bullets do
        // damage, and only while Bullet_Key is true.
        Bullet OBJ = Tag.gameObject.GetComponent<Bullet>();
        if (OBJ != null)
        {
            if (OBJ.Enemy_Key)
            {
                if (Bullet_Key)
                {
                    // Damage has no floor, so health can go negative: 1.5 health hit with power 2
                    // gives -0.5, which triggers death below.
                    PlanBlood -= OBJ.Power;
                    GameMainData.Instance.Create3DText(gameObject.transform.position, "-" + Mathf.RoundToInt(OBJ.Power), Color.red, 0.15f, Show_3DText.Show3DTextMoveType.UpMove, 0.5f, 0.5f);
                    Blood_Key = true;
                    OBJ.Move();
                    // Below 2 health, the danger sound plays on every hit.
                    if (PlanBlood < 2)
                    {
                        Muise_Sound.FX_Sound.Play_Must("Danger");
                    }
                    // Moves the whole-point tracker down and drives a red flash with the new
                    // ratio; 3 of 10 gives a BloodRatio of 3.
                    PlanBloodInt = Mathf.FloorToInt(PlanBlood);
                    ShowFlash.FlashColor = Color.red;
                    ShowFlash.FlashSpeed = 0.5f;
                    ShowFlash.BloodRatio = (PlanBlood / PlanBloodMax) * 10f;
                    ShowFlash.NowBlood = PlanBlood;
                    ShowFlash.FlashGo();
                    // Vibrates only when the saved shake setting is on.
                    if (SystemSaveMain.mySave.Shake_Key)
                    {
                        Handheld.Vibrate();
                    }

                    // Key is a fixed 3 seconds of immunity. Damage stays blocked until SetMyColl
                    // runs, and the flash is told to stop after the same time.
                    float Key = 3;
                    if (Key > 0)
                    {
                        Bullet_Key = false;
                        Invoke("SetMyColl", Key);
                        ShowFlash.KillFlashGO(Key);
                    }
                }
            }

        }
        // This check runs on every trigger, not only on bullet hits, but health changes only
        // above. Health of exactly 0 does not kill.
        if (PlanBlood < 0)
        {
            if (!Ovoer_Key)
            {
                // Spawns a burst of gold stars, based on the current money, at the plane before it
                // is removed.
                CyreVik_Tools.Create_GoldStars(GameMainData.Instance.Now_Money, gameObject.transform.position, 100000);
                Ovoer_Key = true;
                Object OverOBJ = Resources.Load("Plane/RenJump");
                if (OverOBJ != null)
                {
                    Instantiate(OverOBJ, transform.position, transform.rotation);
                }
                // The death component goes on the model, then the plane's top-level root object is
                // destroyed, which leads to OnDestroy.
                PlaneOBJ.AddComponent<Plane_Amin_Die_Create>();
                Destroy(gameObject.transform.root.gameObject);
            }
        }
    }

    void SetMyColl()
    {
        Bullet_Key = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (GameMainData.Instance.MyPlanFire_Key)
        {
            if (BulletNewTime < Time.time)
            {
                // The next shot is 1 / BulletRate seconds ahead, so a rate of 3 fires every third
                // of a second. A rate of 0 makes the wait infinite and firing stops.
                BulletNewTime = Time.time + (1f / BulletRate);
                Object BulletOBJ = Resources.Load("Bullet/Bullet");
                if (BulletOBJ != null)
                {
                    Muise_Sound.FX_Sound.Play("Attack");
                    // Sideways step between side bullets, for example 2 / 5 = 0.4.
                    float Whit = BulletWhit / BulletNum;
                    int ab = 0;
                    float Angle = 0;
                    float Whit2 = 0;
                    for (int i = 0; i < BulletNum; i++)
                    {
                        GameObject a;
                        // With an odd count, bullet 0 flies straight ahead with the plane's
                        // rotation, then the pairs alternate right and left, each pair one Whit
                        // and one BulletAngle further out. With 5 bullets, width 2 and angle 2,
                        // the x offsets are 0, +0.4, -0.4, +0.8, -0.8 and the yaws are 0, 0.4,
                        // -0.4, 0.8, -0.8 degrees.
                        if ((BulletNum % 2) == 1)
                        {
                            if (i == 0)
                            {
                                a = Instantiate(BulletOBJ, transform.position + BulletPosOffset, transform.rotation) as GameObject;
                            }
                            else
                            {
                                if (i % 2 == 1)
                                {
                                    ab = 1;
                                    Angle = Angle + BulletAngle;
                                    Whit2 = Whit2 + Whit;
                                }
                                else
                                {
                                    ab = -1;
                                }
                                // Side bullets get an absolute world yaw of Angle * ab /
                                // BulletNum, not a yaw relative to the plane.
                                a = Instantiate(BulletOBJ, transform.position + BulletPosOffset + new Vector3(Whit2 * ab, 0, 0), Quaternion.Euler(new Vector3(0, (Angle * ab) / BulletNum, 0))) as GameObject;
                            }
                        }
                        else
                        {
                            // An even count has no centre bullet, and the first pair starts at
                            // half an angle step. With 4 bullets, width 2 and angle 2, the x
                            // offsets are ±0.5 and then ±1.0, and the yaws are ±0.25 and then
                            // ±0.75 degrees.
                            if (i % 2 == 0)
                            {
                                ab = 1;
                                if (i == 0)
                                {
                                    Angle = Angle + (BulletAngle * 0.5f);
                                }
                                else
                                {
                                    Angle = Angle + BulletAngle;
                                }
                                Whit2 = Whit2 + Whit;
                            }
                            else
                            {
                                ab = -1;
                            }
                            a = Instantiate(BulletOBJ, transform.position + BulletPosOffset + new Vector3(Whit2 * ab, 0, 0), Quaternion.Euler(new Vector3(0, (Angle * ab) / BulletNum, 0))) as GameObject;
                        }
                        // Each bullet takes the plane's current power, speed and life values and
                        // is marked as not an enemy bullet, so OnTriggerEnter here ignores it.
                        Bullet Go = a.GetComponent<Bullet>();
                        Go.Power = BulletPower;
                        Go.Life_1Shrapnel = Bullet_1Shrapnel;
                        Go.Life_2Penetrate = Bullet_2Penetrate;
                        Go.Life_3Rebound = Bullet_3Rebound;
                        Go.Speed = BulletSpeed;
                        Go.Power = BulletPower;
                        Go.Enemy_Key = false;
                    }

                }
            }
            // While MissileNum is positive, a volley of five missiles with random yaw and roll
            // spawns every 5 seconds, each carrying MissilePower.
            if (MissileNum > 0)
            {
                if (MissileNewTime < Time.time)
                {
                    MissileNewTime = Time.time + 5;
                    Object MissileOBJ = Resources.Load("Missile/Missile");
                    if (MissileOBJ != null)
                    {
                        for (int i = 0; i < 5; i++)
                        {
                            GameObject a = Instantiate(MissileOBJ, transform.position, Quaternion.Euler(new Vector3(0, Random.Range(0, 360), Random.Range(0, 360)))) as GameObject;
                            a.GetComponent<Missile>().Power = MissilePower;
                        }
                    }
                }
            }
            // The healing display runs only inside the firing branch, and only with Blood_Key on
            // and a Flash present.
            if (Blood_Key && ShowFlash != null)
            {
                if (PlanBlood < PlanBloodMax)
                {
                    // When PlanBlood's floor exceeds PlanBloodInt (3.9 rising to 4.1 gives 4 > 3),
                    // a +1 text, a white flash and a sound mark the gain. Several points gained in
                    // one frame still show a single +1.
                    if (PlanBloodInt < Mathf.FloorToInt(PlanBlood))
                    {
                        PlanBloodInt = Mathf.FloorToInt(PlanBlood);
                        GameMainData.Instance.Create3DText_myAddBlood(gameObject.transform.position, "+1");
                        ShowFlash.FlashColor = Color.white;
                        ShowFlash.FlashSpeed = 0.95f;
                        Muise_Sound.FX_Sound.Play_Must("Full");
                        ShowFlash.BloodRatio = (PlanBlood / PlanBloodMax) * 10f;
                        ShowFlash.NowBlood = PlanBlood;
                        ShowFlash.FlashGo();
                    }
                }
                else
                {
                    // Reaching or passing the cap clamps health to PlanBloodMax and turns healing
                    // checks off until the next hit. It also shows a full-health text taken from
                    // language entry 22.
                    PlanBlood = PlanBloodMax;
                    Blood_Key = false;
                    ShowFlash.FlashColor = Color.white;
                    ShowFlash.FlashSpeed = 0.95f;
                    ShowFlash.BloodRatio = 10;
                    ShowFlash.NowBlood = PlanBloodMax;
                    ShowFlash.FlashGo();
                    GameMainData.Instance.Create3DText_myAddBlood(gameObject.transform.position, CyreVik_Tools.GetLanguageText(22));
                    Muise_Sound.FX_Sound.Play_Must("Full");
                }
            }
        }
    }
}
