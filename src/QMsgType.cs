/// <summary>
/// Names of the messages sent through QMsgDispatcher.
/// </summary>
public static class QMsgType
{
    // fight
    public const string GamePause = "GamePause";
    /// <summary>
    /// Every value spells its constant's name exactly, and no two constants here share a value, so
    /// each name stands for one message.
    /// </summary>
    public const string GameResume = "GameResume";
    public const string GenerateTank = "GenerateTank";
    public const string ClearTank = "ClearTank";
    public const string ClearAllTank = "ClearAllTank";

    // ads
    public const string RewardedVideoClosed = "RewardedVideoClosed";
    public const string InterstitialAdClosed = "InterstitialAdClosed";

    // server replies
    public const string NetworkTimeOut = "NetworkTimeOut";
    public const string RefreshMoney = "RefreshMoney";
    public const string RefreshVitality = "RefreshVitality";
    public const string RequestAddVitalitySuccess = "RequestAddVitalitySuccess";
    public const string RequestAddPropSuccess = "RequestAddPropSuccess";
    public const string RequestProfitTaskDetailSuccess = "RequestProfitTaskDetailSuccess";
    public const string RequestSingleBattleListSuccess = "RequestSingleBattleListSuccess";
    /// <summary>
    /// The reply to the account binding that WeChatManager starts after a WeChat sign-in succeeds
    /// sends this message.
    /// </summary>
    public const string WeiXinBindSuccess = "WeiXinBindSuccess";
    /// <summary>
    /// The values from here on keep their lower-case, underscore spelling. A retyped string with
    /// any other case or spelling is a different value under ordinary C# string comparison, so
    /// senders and listeners should both use these constants.
    /// </summary>
    public const string sign_list = "sign_list";
    public const string user_prop = "user_prop";
    public const string user_cost = "user_cost";
    public const string user_costPropInfo = "user_costPropInfo";
    public const string prizeInfo = "prizeInfo";
    public const string prizewinning = "prizewinning";
    public const string prizeInfo_list = "prizeInfo_list";
    public const string prizeInfo_gain = "prizeInfo_gain";
    public const string findWithdraw = "findWithdraw";
    public const string withdraw_create = "withdraw_create";
    public const string withdraw_withdrawDayList = "withdraw_withdrawDayList";
}
