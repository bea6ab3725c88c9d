/// <summary>
/// What a rewarded video is shown for; RewardedVideoClosed carries its name.
/// </summary>
public enum ShowRewardedVideoType
{
    None,
    AddVitality,
    GetStageReward,
    RedEnvelope
}
