/// <summary>
/// A player missile leaves the plane (Enter), homes in (Fight), then flies off (Exit).
/// </summary>
public enum MissleState
{
    Enter,
    Fight,
    Exit
}
