/// <summary>
/// An enemy flies in (Enter), fights, then may fly out (Escape).
/// </summary>
public enum EnemyState
{
    Enter,
    Fight,
    Escape
}
