/*
 * Each late frame, while GameMainData's move flag is on, moves the player plane toward a shared
 * target. It eases at PlayerPlanMain.PlanSpeed, caps how far forward the plane may go and feeds
 * the remaining offset to the plane's animator.
 */
using UnityEngine;

public class PlayerPlanMove : MonoBehaviour
{
    public Vector3 OffsetPos;
    public PlayerPlanMain PlanMain;
    // Use this for initialization
    void Start()
    {
        // Needs a PlayerPlanMain on the same object; its PlaneOffset is read only once, here.
        PlanMain = GetComponent<PlayerPlanMain>();
        OffsetPos = GetComponent<PlayerPlanMain>().PlaneOffset;
    }

    // Update is called once per frame
    void LateUpdate()
    {
        if (GameMainData.Instance.PlayerPlanMove_Key)
        {
            // The target is the shared PlanGoPos plus the saved Pot_Offset along z plus the plane
            // offset. newPoss is the same point with z capped at EnemyAttackMaxPos.z +
            // OffsetPos.z.
            Vector3 newPos = GameMainData.Instance.PlanGoPos + new Vector3(0, 0, SystemSaveMain.mySave.Pot_Offset) + OffsetPos;
            Vector3 newPoss = newPos;
            if (newPoss.z > GameMainData.Instance.EnemyAttackMaxPos.z + OffsetPos.z)
            {
                newPoss.z = GameMainData.Instance.EnemyAttackMaxPos.z + OffsetPos.z;
            }

            if (gameObject.transform.position != newPos && PlanMain != null)
            {
                // The Lerp covers PlanSpeed * deltaTime of the remaining gap each frame, so 1 *
                // 0.02 moves the plane 2% of the way per frame.
                gameObject.transform.position = Vector3.Lerp(gameObject.transform.position, newPoss, PlanMain.PlanSpeed * Time.deltaTime);
                // Animator inputs use the uncapped target, doubled, so they stay non-zero while
                // the z cap holds the plane back.
                PlanMain.Plane_Amin.SetFloat("XMove", (newPos.x - transform.position.x) * 2f);
                PlanMain.Plane_Amin.SetFloat("YMove", (newPos.z - transform.position.z) * 2f);
                // Snaps to the capped target and clears the shared move flag once within 0.001.
                if (Vector3.Distance(gameObject.transform.position, newPoss) < 0.001f)
                {
                    gameObject.transform.position = newPoss;
                    GameMainData.Instance.PlayerPlanMove_Key = false;
                }
            }
        }
    }
}
