/*
 * Plain data pairing a reward ID with a fractional amount.
 */
using UnityEngine;

public class RewardInfo
{
	public int rewardID;
	public float rewardNum;

    public RewardInfo()
    {
    }
}
