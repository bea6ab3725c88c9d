/// <summary>
/// A dropped diamond bursts out (Explosion), then falls (FallDown).
/// </summary>
public enum DiamondState
{
    Explosion,
    FallDown
}
