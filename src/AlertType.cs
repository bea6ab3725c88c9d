/// <summary>
/// Which buttons an alert shows.
/// </summary>
public enum AlertType
{
    Ok,
    OkCancel,
    YesNo
}
