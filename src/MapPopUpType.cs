/// <summary>
/// The fight scene's popups, one per MapUIManager panel.
/// </summary>
public enum MapPopUpType
{
    GameOver,
    StageComplete,
    Ready,
    Warning,
    Success,
    Dialog,
    Pause,
    Girl,
    RedEnvelope
}
