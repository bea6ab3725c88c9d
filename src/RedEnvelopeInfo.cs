/*
 * Pairs a red-envelope ID with a reward list that starts empty rather than null.
 */
using UnityEngine;
using System.Collections.Generic;

public class RedEnvelopeInfo
{
    public int redEnvelopeInfoID;
    public List<RewardInfo> rewardList;

    public RedEnvelopeInfo()
    {
        rewardList = new List<RewardInfo>();
    }
}
