/*
 * Holds a stage's flat event list and builds from it a list of steps, each gathering the events
 * that share an eventStep. CreateStepInfoList must run after the events are filled in. It replaces
 * any earlier step list and leaves the steps sorted by step ID.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class StageProcessInfo
{
    public int stageID=1;
    public List<StageProcessEventInfo> stageProcessEventInfoList;

    public List<StageStepInfo> stageStepInfoList;

    public StageProcessInfo()
    {
        stageProcessEventInfoList = new List<StageProcessEventInfo>();
        stageStepInfoList = new List<StageStepInfo>();
    }

    public void CreateStepInfoList()
    {
        // Starting from a new list keeps repeated calls from adding events twice.
        stageStepInfoList = new List<StageStepInfo>();
        for (int i=0;i< stageProcessEventInfoList.Count; i++)
        {
            StageProcessEventInfo eventInfo = stageProcessEventInfoList[i];
            // Events for steps 2, 1, 2 create step 2 and then step 1, each keeping its events in
            // input order; the sort below then yields steps 1 and 2.
            StageStepInfo stepInfo = GetStepInfoByStepID(eventInfo.eventStep);
            if(stepInfo==null)
            {
                stepInfo = new StageStepInfo();
                stepInfo.stageID = stageID;
                stepInfo.stepID = eventInfo.eventStep;

                stageStepInfoList.Add(stepInfo);
            }

            stepInfo.eventList.Add(eventInfo);
        }
        // Sort orders steps by stepID through StageStepInfo.CompareTo; the grouping above makes
        // each stepID unique, so the order is well defined.
        stageStepInfoList.Sort();
    }

    public StageStepInfo GetStepInfoByStepID(int stepID)
    {
        for (int i = 0; i < stageStepInfoList.Count; i++)
        {
            if(stageStepInfoList[i].stepID== stepID)
            {
                return stageStepInfoList[i];
            }
        }
        // Null means no step with that ID exists yet, which CreateStepInfoList uses to decide when
        // to create one.
        return null;
    }
}
