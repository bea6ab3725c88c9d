/// <summary>
/// Direction an enemy, tank or pick-up drifts in.
/// </summary>
public enum MoveDirection
{
    Up,
    Down,
    Left,
    Right
}
