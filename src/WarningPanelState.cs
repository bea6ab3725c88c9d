/// <summary>
/// The warning banner fades in (Show), holds (Idle), then fades out (Hide).
/// </summary>
public enum WarningPanelState
{
    Show,
    Idle,
    Hide
}
