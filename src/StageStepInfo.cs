/*
 * Groups the events of one stage step and orders steps by stepID through CompareTo, which
 * List.Sort calls.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class StageStepInfo : IComparable<StageStepInfo>
{
    public int stageID = 1;
    public int stepID = 1;
    public List<StageProcessEventInfo> eventList;

    public StageStepInfo()
    {
        eventList = new List<StageProcessEventInfo>();
    }

    /// <summary>
    /// Returns -1, 0 or 1 from the stepID comparison; other must not be null, because it is
    /// dereferenced directly.
    /// </summary>
    public int CompareTo(StageStepInfo other)
    {
        if (this.stepID < other.stepID)
        {
            return -1;
        }else if(this.stepID == other.stepID)
        {
            return 0;
        }
        else
        {
            return 1;
        }
    }
}
