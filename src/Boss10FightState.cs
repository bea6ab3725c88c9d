/// <summary>
/// Boss 10's fight cycle in order: fire, spawn escorts, fire again, each with its fly-in and
/// fly-out.
/// </summary>
public enum Boss10FightState
{
    FireEnter,
    Fire,
    FireEscape,
    GenerateEnter,
    Generate,
    GenerateEscape,
    Fire2Enter,
    Fire2,
    Fire2Escape
}
