/// <summary>
/// A boss generator's queue type, matched against StageProcess's enemyQueueType: 0 spawns one
/// single enemy, 1 one small group.
/// </summary>
public enum QueueType
{
    SmallEnemy = 0,
    MiddleEnemy = 1
}
