/// <summary>
/// Holds an array of _gunLevel entries, each with Money, UpLevelOffset and Skill values.
/// </summary>
public class _BulletData
{
    public _gunLevel[] BulletData { get; set; }
}
public class _gunLevel
{
    public float Money { get; set; }
    public float UpLevelOffset { get; set; }
    public float Skill { get; set; }
}
