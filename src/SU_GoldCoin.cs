/*
 * A collectible coin that adds itself to GameMainData's coin list for its lifetime. It drifts back
 * with the scene while being pulled toward the player plane. When it touches the player, it adds
 * its Coin value to the money total, shows a sized text and removes itself.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SU_GoldCoin : MonoBehaviour {
    public int Coin;
	// Use this for initialization
	void Start () {
		if (GameMainData.Instance != null)
        {
            GameMainData.Instance.GoldCoinListAdd(this);
        }
    }

    private void OnDestroy()
    {
        if (GameMainData.Instance != null)
        {
            GameMainData.Instance.GoldCoinListRemove(this);
        }
    }
    // Update is called once per frame
    void Update () {
        if (GameMainData.Instance != null)
        {
            Vector3 NewPos = gameObject.transform.position;
            NewPos.z -= GameMainData.Instance.SceneMoveSpeed * Time.deltaTime;

            // Pulls the coin 10% of the remaining distance toward AllPlan each frame, so the
            // homing speed depends on frame rate; AllPlan must be set.
            NewPos = Vector3.Lerp(NewPos, GameMainData.Instance.AllPlan.gameObject.transform.position, 0.1f);
            gameObject.transform.position = NewPos;
            // Coins left more than 1 unit behind myAttackMinPos are removed.
            if (NewPos.z < GameMainData.Instance.myAttackMinPos.z - 1f)
            {
                Destroy(gameObject);
            }
        }
    }

    private void OnTriggerEnter(Collider Tag)
    {
        PlayerPlanMain OBJ = Tag.gameObject.GetComponent<PlayerPlanMain>();
        if (OBJ != null)
        {
            GameMainData.Instance.Now_Money += Coin;
            float TextSize = 0;
            // Text size grows with round denominations, from 10 at 0.09 up to 1000000 at 0.14. Any
            // other value, such as 5 or 50, gets 0.08.
            if (Coin == 1000000)
            {
                TextSize = 0.14f;
            }
            else if(Coin == 100000)
            {
                TextSize = 0.13f;
            }
            else if (Coin == 10000)
            {
                TextSize = 0.12f;
            }
            else if (Coin == 1000)
            {
                TextSize = 0.11f;
            }
            else if (Coin == 100)
            {
                TextSize = 0.1f;
            }
            else if(Coin == 10)
            {
                TextSize = 0.09f;
            }
            else
            {
                TextSize = 0.08f;
            }

            GameMainData.Instance.Create3DText_AddGold(gameObject.transform.position, "" + Coin, TextSize);
            Destroy(gameObject);
            Muise_Sound.FX_Sound.Play_Alone("GoldCoin");
        }
    }
}
