/// <summary>
/// Which battle list RequestSingleBattleList asks for. Stage is the stage mode's own list: 0 adds
/// no battle id to the URL, so the reply is the player's latest cleared stage, as at login.
/// </summary>
public static class StageBattleType
{
    public const int Stage = 0;
}
