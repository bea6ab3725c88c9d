/*
 * Applies damage from contact to an enemy and handles its death. Start sets health and a coin
 * reward from SU_Level.Setting. OnTriggerEnter checks the touching collider for a player Bullet, a
 * Missile and a Boo_Kill, each on its own, so one object can deal damage through several of them.
 * Once health falls below 1 the death path runs once: a possible drop, an explosion effect, coins,
 * then the whole root object is destroyed.
 */
using UnityEngine;

public class Enemy : MonoBehaviour {
    public float myBloodMax;
    public float myBlood;
    public Flash FalshShow;
    private int DropCoins = 1;
    public int temp_Coin;
    bool Over_Key = false;
    public GameObject myPlaneOBJ;

    void Start () {
        myBlood = myBloodMax = SU_Level.Setting.Blood;
        DropCoins = Mathf.FloorToInt(SU_Level.Setting.Coin);

        // With DropCoins 4, Random.value * 5 floored gives a reward from 0 to 4; a setting of 1 or
        // less always gives 1.
        if (DropCoins > 1) {
            temp_Coin = Mathf.FloorToInt(Random.value * (DropCoins + 1));
        }
        else {
            temp_Coin = 1;
        }
        FalshShow = GetComponent<Flash>();
    }

    void OnTriggerEnter(Collider Tag) {
        Bullet temp = Tag.gameObject.GetComponent<Bullet>();    //普通子弹伤害
        if (temp != null) {
            if (!temp.Enemy_Key) {      //是子弹
                if (FalshShow != null) {
                    // The ratio is taken before damage and scaled by 10: 30 of 100 health gives 3.
                    FalshShow.BloodRatio =( myBlood / myBloodMax) * 10;
                    FalshShow.FlashGo();
                }
                myBlood -= temp.Power;
                if (temp.Power >= 1) {
                    GameMainData.Instance.Create3DText_DownBlood(gameObject.transform.position, "-" + Mathf.RoundToInt(temp.Power));
                }
                // The bullet's own Move then handles penetration, turning or splitting; enemy-side
                // bullets are skipped above.
                temp.Move();
                GameMainData.Instance.CreateFX_Boo(gameObject, Tag.gameObject, temp.myID);
            }
        }

        Missile tempM = Tag.gameObject.GetComponent<Missile>();     //导弹伤害
        if (tempM != null) {
            if (tempM.Power > 0) {  //伤害加血
                if (FalshShow != null) {
                    FalshShow.BloodRatio = (myBlood / myBloodMax) * 10;
                    FalshShow.FlashGo();
                }
                myBlood -= tempM.Power;
                if (Mathf.RoundToInt(tempM.Power) > 0) {    //不显示0
                    GameMainData.Instance.Create3DText_MissBoo(gameObject.transform.position, "-" + Mathf.RoundToInt(tempM.Power));
                }
            }
            // Boo is called even when the missile's Power is 0 or below, in which case it deals no
            // damage.
            tempM.Boo();
        }

        Boo_Kill tempKill = Tag.gameObject.GetComponent<Boo_Kill>();    //新年爆竹伤害
        if (tempKill != null) {
            if (FalshShow != null) {
                FalshShow.BloodRatio = (myBlood / myBloodMax) * 10;
                FalshShow.FlashGo();
            }
            myBlood -= tempKill.Power;
            if (Mathf.RoundToInt(tempKill.Power) > 0) {    //不显示0
                GameMainData.Instance.Create3DText_MissBoo(gameObject.transform.position, "-" + Mathf.RoundToInt(tempKill.Power));       //飘字

            }
            // The second flash uses the health after damage, unlike the first.
            if (FalshShow != null) {
                FalshShow.BloodRatio = (myBlood / myBloodMax) * 10;
                FalshShow.FlashGo();
            }
        }

        if (myBlood < 1) {  //死亡
            // Over_Key stops a second trigger in the same frame from repeating the drop and coins
            // before the deferred Destroy takes effect.
            if (!Over_Key) {
                Over_Key = true;
                // The int overload of Random.Range gives 0 to 9, so the drop has a 1 in 10 chance.
                if (Random.Range(0, 10) == 0) {//掉落副机的机会
                    myPlaneOBJ.AddComponent<Plane_Amin_Die_Create>();
                }

                Object temp2 = Resources.Load("FX/Boo_Die");   //死亡爆炸效果
                if (temp2 != null) {
                    GameObject tempObj2 = (GameObject)Instantiate(temp2, transform.position, transform.rotation);
                }
                else {
                    Debug.Log("无Boo_Die死亡爆炸特效");
                }
                if (GameMainData.Instance != null) {
                    // MaxSatrs 1 makes every coin a 1-unit coin, so temp_Coin coins are spawned.
                    CyreVik_Tools.Create_GoldStars(temp_Coin, gameObject.transform.position, 1);//飞金币
                }
                GetComponent<BoxCollider>().enabled = false;
                Destroy(gameObject.transform.root.gameObject);
            }
        }
    }

}
