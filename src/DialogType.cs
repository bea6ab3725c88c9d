/// <summary>
/// Whether a stage's dialog plays before or after the fight.
/// </summary>
public enum DialogType
{
    BeforeFight,
    AfterFight
}
