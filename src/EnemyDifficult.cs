/// <summary>
/// Stage difficulty, cast from StageBaseInfo's enemyDifficulty and bossDifficulty (1 to 3; 1 is
/// StageBaseInfo's default and StageManager's Easy).
/// </summary>
public enum EnemyDifficult
{
    Easy = 1,
    Normal = 2,
    Hard = 3
}
