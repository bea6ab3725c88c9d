/*
 * A homing projectile that registers with GameMainData, steers toward enemies picked in turn from
 * the shared enemy list, and flies forward at a fixed speed. It removes and destroys itself when
 * it leaves the world bounds or when its random lifetime ends, detaching its trail first.
 */
using UnityEngine;

public class Missile : MonoBehaviour
{
    [Tooltip("导弹攻击力")]
    public float Power = 10.0f;
    [Tooltip("导弹速度")]
    float Speed_Max = 5.0f;
    [Tooltip("导弹跟踪转角")]
    float Angle = 10.0f;
    [Tooltip("导弹飞行时间")]
    float LongTime = 3.0f;
    [Tooltip("攻击时间")]
    float Speed_Add = 1.0f;
   
    public GameObject TrailObj;
    [Tooltip("敌人目标")]
    GameObject Target;
    TrailRenderer Trail;
    FX_Sound myFX_Sound;

    public GameObject BooNoOBJ;

    // Use this for initialization
    void Start()
    {
        // Lifetime is LongTime plus 0 to 2 s at random, so 3 to 5 s with the defaults.
        Invoke("Over", LongTime + Random.Range(0.0f, 2.0f));
        myFX_Sound = gameObject.GetComponent<FX_Sound>();
        if (myFX_Sound != null)
        {
            myFX_Sound.StartPlayTime = 0;
        }


        if (GameMainData.Instance != null)
        {
            GameMainData.Instance.MissileListAdd(this);
        }
        Trail = GetComponentInChildren<TrailRenderer>();
        if (Trail != null) { Trail.time = 1.0f; }
        if (Speed_Max < 1.0f) { Speed_Max = 1.0f; }
    }

    // Update is called once per frame
    void Update()
    {
        if (GameMainData.Instance != null && GameMainData.Instance.EnemyGroup.Count > 0)//跟踪方式
        {
            // Unity's null check also catches a destroyed target, so a missile whose enemy died
            // picks a new one.
            if (Target == null)
            {
                GameMainData.Instance.MissileAttackEnemyIDAdd++;
                // The shared counter is advanced and wrapped by the enemy count, so successive
                // missiles spread across enemies; with 3 enemies and the counter at 2, the next
                // missile takes index 0.
                GameMainData.Instance.MissileAttackEnemyIDAdd = GameMainData.Instance.MissileAttackEnemyIDAdd % GameMainData.Instance.EnemyGroup.Count;
                Target = GameMainData.Instance.EnemyGroup[GameMainData.Instance.MissileAttackEnemyIDAdd].gameObject;
            }
            // Turns by Angle × deltaTime of the remaining rotation each frame, which is about one
            // sixth per frame at 60 fps with the default of 10.
            transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(Target.transform.position - gameObject.transform.position), Angle * Time.deltaTime);//跟踪
        }


        if (Speed_Max != 0)
        {
            gameObject.transform.Translate(Vector3.forward * Speed_Max * Time.deltaTime);//飞行速度
        }

        Vector3 myPos = gameObject.transform.position;
        // Compares absolute coordinates, so WorldSize acts as half-extents around the world
        // origin.
        if (Mathf.Abs(myPos.x) > GameMainData.Instance.WorldSize.x ||
            Mathf.Abs(myPos.y) > GameMainData.Instance.WorldSize.y ||
            Mathf.Abs(myPos.z) > GameMainData.Instance.WorldSize.z)//飞过某个区域就自动删除
        {
            GameMainData.Instance.MissileListRemove(this);
            Destroy(gameObject);
        }
    }


    void Over()
    {
        Boo();
    }

    public void Boo()
    {
        if (TrailObj != null)
        {
            // Unparenting keeps the trail in the scene after the missile is destroyed; the
            // DeleteOBJ added to it receives the trail's fade time as DelTime.
            TrailObj.transform.parent = null;
            TrailObj.AddComponent<DeleteOBJ>().DelTime = TrailObj.GetComponent<TrailRenderer>().time;
        }
        if (GameMainData.Instance != null)
        {
            GameMainData.Instance.MissileListRemove(this);
        }
        Destroy(gameObject);
    }
}
