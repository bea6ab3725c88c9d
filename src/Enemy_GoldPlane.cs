/*
 * Runs a target with 100 health that takes bullet, missile and Boo_Kill hits, flashing and showing
 * damage numbers. Whenever its health reaches zero, it plays an explosion, drops gold stars worth
 * 100 coins and refills to 100 instead of being destroyed.
 */
using UnityEngine;

public class Enemy_GoldPlane : MonoBehaviour
{
    public float myBloodMax;
    public float myBlood;
    public Flash FalshShow;
    public GameObject myPlaneOBJ;
    bool Over_Key = false;
    // Start is called before the first frame update
    void Start()
    {
        // This overrides any inspector value, so health always starts at 100.
        myBlood = myBloodMax = 100;

        FalshShow = this.GetComponent<Flash>();
    }

    private void OnTriggerEnter(Collider Tag)
    {
        Bullet _Bullet = Tag.gameObject.GetComponent<Bullet>();
        if (_Bullet != null && _Bullet.Enemy_Key == false)
        {
            if (FalshShow != null)
            {
                // The flash ratio here is taken before this hit's damage is subtracted; for
                // example, 100 out of 100 gives 10.
                FalshShow.BloodRatio = myBlood / myBloodMax * 10f;
                FalshShow.FlashGo();
            }

            
            myBlood -= _Bullet.Power;
            // Hits with power under 1 still deal damage but show no number.
            if (_Bullet.Power >= 1f)
            {
                GameMainData.Instance.Create3DText_DownBlood(this.gameObject.transform.position, "-" + Mathf.RoundToInt(_Bullet.Power));
            }
            _Bullet.Move();
            GameMainData.Instance.CreateFX_Boo(this.gameObject, Tag.gameObject, _Bullet.myID);

        }

        Missile _Missile = Tag.gameObject.GetComponent<Missile>();
        if (_Missile != null)
        {
            // Missiles without power deal no damage, but they are still made to explode below.
            if (_Missile.Power > 0)
            {
                if (FalshShow != null)
                {
                    FalshShow.BloodRatio = myBlood / myBloodMax * 10f;
                    FalshShow.FlashGo();
                }

                myBlood -= _Missile.Power;
                if (Mathf.RoundToInt(_Missile.Power) > 0)
                {
                    GameMainData.Instance.Create3DText_MissBoo(this.gameObject.transform.position, "-" + Mathf.RoundToInt(_Missile.Power));
                }
            }
            _Missile.Boo();
        }

        Boo_Kill TempBoo_Kill = Tag.gameObject.GetComponent<Boo_Kill>();
        if (TempBoo_Kill != null)
        {
            if (FalshShow != null)
            {
                FalshShow.BloodRatio = myBlood / myBloodMax * 10f;
                FalshShow.FlashGo();
            }

            myBlood -= TempBoo_Kill.Power;
            if (Mathf.RoundToInt(TempBoo_Kill.Power) > 0)
            {
                GameMainData.Instance.Create3DText_MissBoo(this.gameObject.transform.position, "-" + Mathf.RoundToInt(TempBoo_Kill.Power));
            }
            // This second flash uses the health after the hit.
            if (FalshShow != null)
            {
                FalshShow.BloodRatio = myBlood / myBloodMax * 10f;
                FalshShow.FlashGo();
            }
        }

        if (myBlood <= 0f && Over_Key==false)
        {
            GameObject TempBoo = (GameObject)Resources.Load("FX/Boo_Die");
            if (TempBoo != null)
            {
                Instantiate(TempBoo, transform.position, transform.rotation);
            }
            else
            {
                Debug.Log("无Boo_Die死亡爆炸特效");
            }

            if (GameMainData.Instance != null)
            {
                CyreVik_Tools.Create_GoldStars(100, this.gameObject.transform.position, 100);
            }
            // Because health is refilled instead of the object being destroyed, it keeps taking
            // hits and pays out again each time the bar empties.
            myBlood = 100f;
        }
    }
}
