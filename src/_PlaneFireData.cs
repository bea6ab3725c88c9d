/*
 * Plain data class, not a component, that groups one plane's stats: health, speed, bullet and
 * missile values, weapon IDs and levels held as Vector3Int, bonus values, and string fields. It
 * has no behaviour, so every value comes from whoever fills it.
 */
using UnityEngine;

public class _PlaneFireData {
    public int All_B_Power;
    public float Blood;
    public float BLoodMax;
    public float AddBlood;
    public float BLoodMaxAdd;
    public float Speed;
    public float SpeedAdd;
    public Vector3Int BlulletV3Level = Vector3Int.zero; //武器等级
    public float BulletWhit = 1;    //密度
    public float BulletPower = 1;   //力量
    public float BulletRate = 1;    //射速
    public float BulletSpeed =1;    //速度
    public float BulletAngle = 1;   //角度
    public int BulletNum = 1;       //发数
    public int Bullet_ID;
    public Vector3Int V3_Bullet_ID = Vector3Int.zero;
    public Vector3Int V3_Bullet_ColorID = Vector3Int.zero;
    public Vector3Int V3_Bullet_Skill = Vector3Int.zero;

    public Vector3Int MissileV3Level = Vector3Int.zero; //导弹等级
    public float MissileAngle;      //追踪角度
    public int MissileNum;              //连续发射数
    public float MissilePower = 5;    //爆炸威力
    public float MissileRate = 0.2f;    //分钟速度
    public float MissileSpeed = 1;      //追踪速度
    public int Missile_ID;      //导弹类型
    public Vector3Int V3_Missile_ID = Vector3Int.zero;
    public Vector3Int V3_Missile_ColorID = Vector3Int.zero;

    public float PowerAdd;
    public float MoneyAdd;
    public string Txt_Possess;
    public string Txt_Power;
    public string Txt_Power_B;
    public string Txt_Power_M;
    public string Txt_BooldMax;
    public string Txt_Speed;
    public string Txt_BooldAdd;
    public string Txt_BooldMaxAdd;
    public string Txt_PowerAdd;
    public string Txt_SpeedAdd;
    public string Txt_MoneyAdd;
    /// <summary>
    /// Unlike the Vector3Int fields, this array has no initializer and is null until it is
    /// assigned.
    /// </summary>
    public float[] RenAddSkill;
}
