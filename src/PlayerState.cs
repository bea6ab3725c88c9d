/// <summary>
/// The player's plane: None before the stage, then flying in, fighting and flying out.
/// </summary>
public enum PlayerState
{
    None,
    Enter,
    Fight,
    Exit
}
