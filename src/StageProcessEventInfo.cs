/*
 * Describes one scripted stage event: its stage, the step it belongs to, its type, and its enemy,
 * drop and diamond values. StageProcessInfo groups these events by eventStep.
 */
using UnityEngine;

public class StageProcessEventInfo
{
    public int stageID = 1;
    public int eventStep = 1;
    public int eventType;
    public int enemyID = 1;
    public int enemyActType = 1;
    public int enemyQueueType = 1;
    public int enemySkin = 1;
    public int enemyLife = 10;
    public int enemyDemage = 10;
    public int enemyDiamond = 5;
    public int dropItemID;

    public StageProcessEventInfo()
    {
    }
}
