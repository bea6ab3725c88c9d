/*
 * Handles one hittable part of a boss. Bullet and missile hits lower its health and flash it. The
 * first time its health falls below 1, it pays its coin share, turns off its collider and leaves
 * the enemy list. After a random delay it scatters explosion effects over its skinned mesh.
 */
using System.Collections.Generic;
using UnityEngine;

public class Enemy_BossSysetm_Element : MonoBehaviour
{
    public Flash FalshShow;
    public float NowBlood;
    public float MaxBlood;
    public int temp_Coin;
    public int BooNum = 10;
    public bool Over_Key = false;
    public Enemy_Register myReg;
    // Start is called before the first frame update
    void Start()
    {
        FalshShow = this.gameObject.GetComponent<Flash>();
        // Keeps the starting health as the reference for the flash ratio. For example, 50 left out
        // of 200 gives a BloodRatio of 2.5.
        MaxBlood = NowBlood;
        myReg = this.gameObject.GetComponent<Enemy_Register>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter(Collider Tag)
    {
        Bullet _Bullet = Tag.gameObject.GetComponent<Bullet>();
        // Only bullets whose Enemy_Key is false do damage here.
        if (_Bullet != null && _Bullet.Enemy_Key == false)
        {
            NowBlood -= _Bullet.Power;
            _Bullet.Move();
            if (FalshShow != null)
            {
                FalshShow.BloodRatio = NowBlood / MaxBlood * 10f;
                FalshShow.FlashGo();
            }
            GameMainData.Instance.CreateFX_Boo(this.gameObject, Tag.gameObject, _Bullet.myID);
        }

        Missile _Missile = Tag.gameObject.GetComponent<Missile>();
        if (_Missile != null)
        {
            NowBlood -= _Missile.Power;
            _Missile.Boo();
            if (FalshShow != null)
            {
                FalshShow.BloodRatio = NowBlood / MaxBlood * 10f;
                FalshShow.FlashGo();
            }
        }

        if(NowBlood<1 && Over_Key == false)
        {
            Over_Key = true;
            // This integer overload of Random.Range excludes the maximum, so the delay is 0, 1 or
            // 2 seconds.
            Invoke("BooShow", Random.Range(0, 3));
            if (GameMainData.Instance != null)
            {
                CyreVik_Tools.Create_GoldStars(temp_Coin, this.gameObject.transform.position, 100);
            }
            // With the collider off, no further hits reach this part, so the payout and removal
            // happen once.
            this.GetComponent<BoxCollider>().enabled = false;
            myReg.Remove();
        }
    }

    void BooShow()
    {
        GameObject TempBoo = (GameObject)Resources.Load("FX/Boo_Die");
        if (TempBoo != null)
        {
            // Each of the BooNum explosions picks its own random vertex. The integer Random.Range
            // upper bound is exclusive, so the index stays below vertexCount.
            for (int i = 0; i < BooNum; i++)
            {
                SkinnedMeshRenderer sr = this.gameObject.GetComponent<SkinnedMeshRenderer>();
                // Explosions are placed at random mesh vertices; vertices are in mesh-local space
                // and are converted to world positions before use.
                int Boo_LaiID = Random.Range(0, sr.sharedMesh.vertexCount);
                float X = sr.sharedMesh.vertices[Boo_LaiID].x;
                float Y = sr.sharedMesh.vertices[Boo_LaiID].y;
                float Z = sr.sharedMesh.vertices[Boo_LaiID].z;

                Instantiate(TempBoo, sr.transform.TransformPoint(new Vector3(X, Y, Z)), gameObject.transform.rotation);
            }
        }
        else
        {
            Debug.Log("无Boo_Die死亡爆炸特效");
        }


    }
}
