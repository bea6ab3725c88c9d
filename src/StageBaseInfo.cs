/*
 * Plain per-stage settings record holding dialog, rescue and boss IDs, enemy and reward counts,
 * difficulty levels and rate values, with defaults set by field initialisers.
 */
using UnityEngine;

public class StageBaseInfo
{
	public int stageID = 1;
    public int beforeFightDialogID=1;
    public int afterFightDialogID = 1;
    public int rescueGirlID;
    public string bossName = "无";
    public int enemyCount = 10;
    public int diamondCount = 50;
    public int medalCount=10;
    public int enemyDifficulty = 1;
    public int bossDifficulty = 1;

    public int demageRate = 100;
    public int enemyLifeRate = 100;
    public int bossLifeRate = 100;
    public int tankRate = 50;
    public int bossID;
    public StageBaseInfo()
    {
    }
}
