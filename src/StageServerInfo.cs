/*
 * Server-side stage record with a level, reward and additional reward lists that start empty, a
 * mission award value and a remark that defaults to an empty string.
 */
using UnityEngine;
using System.Collections.Generic;

public class StageServerInfo
{
	public int stageID = 1;
    public int level = 1;
    public List<RewardInfo> rewardList;
    public int missionAward;
    public List<RewardInfo> additionalRewardList;
    public string remark = "";

    public StageServerInfo()
    {
        rewardList = new List<RewardInfo>();
        additionalRewardList = new List<RewardInfo>();
    }
}
