/// <summary>
/// Holds an array of _MissileLevel entries, each with Money, UpLevelOffset and Skill values.
/// </summary>
public class _MissileData
{
    public _MissileLevel[] MissileData { get; set; }
}
public class _MissileLevel
{
    public float Money { get; set; }
    public float UpLevelOffset { get; set; }
    public float Skill { get; set; }
}
