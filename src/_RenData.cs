/// <summary>
/// Holds an array of _RenLevel entries, each with NextLevel_BV, NextLevelOffset, Skill and Money
/// values.
/// </summary>
public class _RenData
{
    public _RenLevel[] RenData { get; set; }
}
public class _RenLevel
{
    public int NextLevel_BV { get; set; }
    public float NextLevelOffset { get; set; }
    public float Skill { get; set; }
    public int Money { get; set; }
}
