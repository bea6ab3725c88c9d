/// <summary>
/// Run when the daily stage-reset popup is cancelled.
/// </summary>
public delegate void ResetStageCallBack();
