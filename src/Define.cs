/// <summary>
/// Shared values of the boss generators, matched against StageProcess's enemyQueueType and
/// enemyActType.
/// </summary>
public static class Define
{
    public enum EnemyGenerateQueueType
    {
        Queue0 = 0,
        Queue1 = 1
    }

    public enum EnemyActionType
    {
        TypeOne = 1
    }
}
