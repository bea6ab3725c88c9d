/*
 * Tracks completion flags for a stage's missions in a list that starts with four false entries.
 */
using UnityEngine;
using System.Collections.Generic;

public class StageMissionCompleteInfo
{
    public List<bool> missionCompleteFlagList;

    public StageMissionCompleteInfo()
    {
        missionCompleteFlagList = new List<bool>();
        for(int i=0;i< 4; i++)
        {
            missionCompleteFlagList.Add(false);
        }
    }

    /// <summary>
    /// An index outside 0 to 3 makes the list throw ArgumentOutOfRangeException, since nothing here
    /// adds entries past the first four.
    /// </summary>
    public void SetMissionComplete(int missionIndex)
    {
        missionCompleteFlagList[missionIndex] = true;
    }

    public bool GetMissionCompleteState(int missionIndex)
    {
        return missionCompleteFlagList[missionIndex];
    }
}
