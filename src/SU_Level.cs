/*
 * DefficultySetting holds the current enemy parameters, and SU_Level drives them. On Start it
 * resets the shared static Setting and raises it five times, then spawns a random enemy group
 * prefab every NextTime seconds. When money reaches Setting.TargetCoin, the next spawn is pushed
 * back 10 seconds and is preceded by one more difficulty step.
 */
using UnityEngine;

public class DefficultySetting
{
    public float Blood;             //怪兽血量
    public float Coin;              //怪兽掉落金币
    public int EnemyNum;            //怪兽小组数量
    public int BulletID;            //子弹实施难度
    public float BulletRate;        //子弹射速
    public float TargetCoin;        //每关目标

    /// <summary>
    /// Baseline values before any AddDefficult call.
    /// </summary>
    public void InitSetting()
    {
        BulletID = 0;
        Blood = 2;
        Coin = 1;
        EnemyNum = 4;
        BulletRate = 0.4f;
        TargetCoin = 8;
    }
    public void AddDefficult()
    {
        // Also raises the global EnemyLevel. Group size grows by one only on even levels, and
        // never past 10.
        GameMainData.Instance.EnemyLevel += 1;
        Blood *= 1.3f;
        Coin += 1;
        if (GameMainData.Instance.EnemyLevel % 2 == 0 && GameMainData.Instance.EnemyLevel != 0 && EnemyNum < 10)
        {
            EnemyNum += 1;
        }
        BulletRate += 0.2f;
        // The target doubles each step, so 8 becomes 256 after the five steps in Start, while
        // Blood goes from 2 to about 7.43 and BulletRate from 0.4 to 1.4.
        TargetCoin *= 2;
    }
}
public class SU_Level : MonoBehaviour {
    /// <summary>
    /// Static, so every SU_Level shares these settings and they outlive any one instance.
    /// </summary>
    public static DefficultySetting Setting = new DefficultySetting();
	// Use this for initialization
	void Start () {
        OnStage_Key = true;
        Setting.InitSetting();
        Setting.AddDefficult();
        Setting.AddDefficult();
        Setting.AddDefficult();
        Setting.AddDefficult();
        Setting.AddDefficult();
        Group = 0;
        UpLevel_Key = false;
        StartTime = Time.time;
    }
    float StartTime;
    public float NextTime = 1f;
    int Group;
    bool UpLevel_Key;
    public bool OnStage_Key = false;

    /// <summary>
    /// Counts the decimal digits of fl, with a minimum of 1: 12345 gives 5 and 0 gives 1. Twenty
    /// passes cover any int.
    /// </summary>
    private int weishu(int fl)
    {
        int weishu = 0;
        for (int i = 0; i < 20; i++)
        {
            if (fl / 10 != 0)
            {
                weishu++;
                 fl /= 10;
            }
        }
        weishu++;
        return weishu;

    }
    // Update is called once per frame
    void Update()
    {
        if (OnStage_Key && Time.time > StartTime + NextTime)
        {
            
            if (UpLevel_Key)
            {
                Setting.AddDefficult();
                UpLevel_Key = false;
            }
            // Random.Range with int bounds excludes the top value, so the prefab is one of
            // Enemy1Shell to Enemy11Shell.
            int Rand = Random.Range(1, 12);
            Object LineOBJ = Resources.Load("Enemy/Enemy" + Rand + "Shell");
            if (LineOBJ != null)
            {
                Instantiate(LineOBJ, new Vector3(0, 0, 0), Quaternion.identity);
            }
            Group += 1;
            // Advances the schedule by NextTime instead of resetting it to Time.time, so spawn
            // times do not drift.
            StartTime += NextTime;
            if (GameMainData.Instance.Now_Money >= Setting.TargetCoin)
            {
                UpLevel_Key = true;
                StartTime += 10;
            }
        }
    }
}
