/// <summary>
/// A following bullet's entry path, its chase, and its exit.
/// </summary>
public enum FollowBulletState
{
    Enter,
    Fight,
    Exit
}
