/// <summary>
/// One little stage's 1-based position within its big stage, its unlock flag and its
/// mission-completion record. Both constructors create an empty record, which GetBigStageInfoList
/// may replace with a saved one. SetMissionComplete writes to whichever record is attached at the
/// time.
/// </summary>
public class LittleStageInfo
{
    public int bigStageIndex = 1;
    public int littleStageIndex = 1;
    public bool isUnlock; 
    public StageMissionCompleteInfo missionCompleteInfo;

    public LittleStageInfo()
    {
        missionCompleteInfo = new StageMissionCompleteInfo();
    }

    public LittleStageInfo(int bigStageIndex, int littleStageIndex)
    {
        this.littleStageIndex = littleStageIndex;
        this.bigStageIndex = bigStageIndex;
        missionCompleteInfo = new StageMissionCompleteInfo();
    }

    public void SetStageIndex(int bigStageIndex, int littleStageIndex)
    {
        this.bigStageIndex = bigStageIndex;
        this.littleStageIndex = littleStageIndex;
    }

    public void SetMissionComplete(int missionIndex)
    {
        this.missionCompleteInfo.SetMissionComplete(missionIndex);
    }
}
