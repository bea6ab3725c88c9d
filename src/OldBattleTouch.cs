using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A drag on the touch panel moves the plane's goal by the finger's way (100 screen points = 1 unit),
/// kept inside the enemies' attack box; GameMainData and PlayerPlanMove do the flying.
/// </summary>
public class OldBattleTouch : MonoBehaviour, IBeginDragHandler, IDragHandler
{
    public Vector3 StartGoal;
    public Vector2 StartTouch;

    public void OnBeginDrag(PointerEventData eventData)
    {
        StartGoal = GameMainData.Instance.PlanGoPos;
        StartTouch = eventData.position;
    }

    public void OnDrag(PointerEventData eventData)
    {
        GameMainData Data = GameMainData.Instance;
        Vector2 Way = (eventData.position - StartTouch) * 0.01f;
        Vector3 Goal = StartGoal + new Vector3(Way.x, 0, Way.y);
        Goal.x = Mathf.Min(Mathf.Max(Goal.x, Data.EnemyAttackMinPos.x), Data.EnemyAttackMaxPos.x);
        Goal.z = Mathf.Min(Mathf.Max(Goal.z, Data.EnemyAttackMinPos.z - 1), Data.EnemyAttackMaxPos.z - 1);
        Data.PlanGoPos = Goal;
        Data.TouchPos = eventData.position;
        Data.PlayerPlanMove_Key = true;
    }
}
