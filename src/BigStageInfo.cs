/*
 * Holds one big stage's unlock flag and its seven little stages, which the constructor creates
 * with 1-based indexes 1 to 7. Lookups take the 1-based little-stage index and subtract one, so an
 * index of 0 or above 7 throws an out-of-range exception.
 */
using System.Collections.Generic;

public class BigStageInfo
{
    public int stageIndex = 1;
    public bool isUnlock;
    public List<LittleStageInfo> littleStageList;

    public BigStageInfo()
    {
        InitLittleStageArray();
    }

    public BigStageInfo(int stageIndex)
    {
        this.stageIndex = stageIndex;
        InitLittleStageArray();
    }

    private void InitLittleStageArray()
    {
        littleStageList = new List<LittleStageInfo>();
        for (int m = 0; m < 7; m++)
        {
            LittleStageInfo tempinfo = new LittleStageInfo(stageIndex, m + 1);
            littleStageList.Add(tempinfo);
        }
    }

    public void UnlockLittleStage(int listtleStageIndex)
    {
        littleStageList[listtleStageIndex - 1].isUnlock = true;
    }

    public LittleStageInfo GetLittleStage(int littleStageIndex)
    {
        return littleStageList[littleStageIndex - 1];
    }
}
