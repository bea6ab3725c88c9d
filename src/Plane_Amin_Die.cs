/*
 * Plays a plane's death: a random animation, smoke attached to distinct bones, and a fall while
 * turning toward a random heading until ShowTime passes or the ground height is reached. Without
 * NoDel the object destroys itself after 2.8 seconds and OnDestroy spawns a ground explosion; with
 * NoDel it stays and the explosion comes from an Invoke at 2.8 seconds. Scene height and the
 * attack minimum position come from GameMainData.
 */
using System.Collections.Generic;
using UnityEngine;

public class Plane_Amin_Die : MonoBehaviour
{
    public bool NoDel;
    public float ShowTime = 2.33f;
    public int ShowID;
    public Animator _animator;
    public int SomkeNum = 1;
    public GameObject BoneBody;

    public GameObject[] FXBone;
    private List<GameObject> BoneList = new List<GameObject>();
    public Quaternion NowRot;
    public Quaternion RotTo;

    // Start is called before the first frame update
    void Start()
    {
        ///动作
        _animator = GetComponent<Animator>();
        // The integer Random.Range excludes its upper bound, so ShowID is 0, 1 or 2.
        _animator.SetInteger("ShowID", Random.Range(0, 3));

        if (!NoDel)
        {
            Destroy(gameObject, 2.8f);
            // Only self-destroying planes get a random target heading; others keep RotTo as set
            // elsewhere.
            RotTo = Quaternion.Euler(new Vector3(0, Random.Range(0, 360), 0));
        }
        else
            Invoke("BooShow", 2.8f);
        ///粒子效果
        for (int i = 0; i < SomkeNum; ++i)
        {
            Create_Somke();
        }

        // Turns the duration into an end time: 2.33 at Time.time 10 becomes 12.33.
        ShowTime += Time.time; ///当前飞机掉落时间设置
        Vector3 pos = gameObject.transform.position;
        pos.y -= GameMainData.Instance.SceneHight - 0.15f;

    }

    ///生成粒子效果
    void Create_Somke()
    {
        Object prefab = Resources.Load("FX/Somke_Die");
        if (prefab != null)
        {
            GameObject cloneObj;
            // Retries until it picks a bone not yet in BoneList, so each smoke effect goes on a
            // different bone; null entries fall back to BoneBody.
            do
            {
                int i = Random.Range(0, FXBone.Length);
                if (FXBone[i] != null)
                    cloneObj = FXBone[i];
                else
                    cloneObj = BoneBody;
                foreach (GameObject obj in BoneList)
                {
                    if (cloneObj == obj)
                    {
                        cloneObj = null;
                        break;
                    }
                }
            } while (cloneObj == null);
            GameObject _gameObj = Instantiate(prefab, cloneObj.transform.position, cloneObj.transform.rotation) as GameObject;
            _gameObj.transform.parent = cloneObj.transform;
            BoneList.Add(cloneObj);
        }
    }

    void Update()
    {
        if (ShowTime > Time.time && gameObject.transform.position.y > -GameMainData.Instance.SceneHight)
        {
            NowRot = gameObject.transform.rotation;
            gameObject.transform.rotation = Quaternion.Lerp(NowRot, RotTo, Time.deltaTime);

            Vector3 pos = gameObject.transform.position;
            // Falls SceneHight/2.33 per second, so over the default 2.33 seconds it drops one
            // SceneHight.
            pos.y -= GameMainData.Instance.SceneHight / 2.33f * Time.deltaTime;
            gameObject.transform.position = pos;
        }

        // Removes the plane once it is more than 200 units behind the attack minimum z.
        if (gameObject.transform.position.z < GameMainData.Instance.myAttackMinPos.z - 200)
        {
            Destroy(gameObject);
        }
    }

    void OnDestroy()
    {
        // No explosion after game over or for NoDel planes, which explode through the Invoke
        // instead.
        if (GameMainData.Instance != null && !GameMainData.Instance.GameOver_Key && !NoDel)
        {
            BooShow();
        }
    }
    private void BooShow()
    {
        ///爆炸出现BOO
        Object prefab1 = Resources.Load("FX/Boo_Down");
        if (prefab1 != null)
        {
            Vector3 pos = BoneBody.transform.position;
            // The explosion is placed at ground height under BoneBody's x and z.
            Instantiate(prefab1, new Vector3(pos.x, -GameMainData.Instance.SceneHight, pos.z), Quaternion.identity);
        }
        else
        {
            Debug.Log("无Boo_Die死亡爆炸特效");
        }
    }
}
