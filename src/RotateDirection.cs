/// <summary>
/// Way a plane model rocks. Left is the default, so a model that nobody sets starts rocking left.
/// </summary>
public enum RotateDirection
{
    Left,
    Right
}
