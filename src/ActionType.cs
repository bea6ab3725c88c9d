/// <summary>
/// A boss generator's action type, matched against StageProcess's enemyActType (bosses use act 1).
/// </summary>
public enum ActionType
{
    Generate1 = 1
}
