/*
 * Lazily created singleton for game data. Init first restores player progress from PlayerPrefs,
 * then loads the dialog, stage, role and stage-process tables from JSON text assets into
 * dictionaries keyed by id. Stage progress is one flat list of per-stage mission records: big
 * stage b, little stage l sits at index (b - 1) * 7 + l - 1, with seven little stages per big
 * stage. GetBigStageInfoList rebuilds a nested big/little view from that list and
 * currentUnLockStageIndex. The Get lookups return null for unknown ids, but the JSON-backed ones
 * need Init to have run, because their dictionaries are only created there.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using System;

public class DataManager
{
    public const int MAX_STAGE_INDEX = 105;

    private static DataManager instance;
    public static DataManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new DataManager();
            }
            return instance;
        }
    }

    public string appVersion = "1.0.0";
    public int lastFinishStageIndex;
    public bool allStageClear;
    /// <summary>
    /// Count of flat stages, from the first one on, that GetBigStageInfoList marks unlocked. The
    /// default of 1 opens only big stage 1, little stage 1.
    /// </summary>
    public int currentUnLockStageIndex = 1;
    public MainBasePanelType defaultMainSceneBasePanel;
    /// <summary>
    /// Total number of flat stages. The size of the mission list and the 15 big stages in
    /// GetBigStageInfoList (105 / 7) both come from it.
    /// </summary>
    public int maxStageCount = 105;

    public List<BigStageInfo> bigStageList;
    public List<StageMissionCompleteInfo> stageMissionCompleteInfoList;

    private string dialogJsonDir = "Data/Json/Dialog";
    private string stageBaseInfoJsonDir = "Data/Json/StageBaseInfo";
    private string roleJsonDir = "Data/Json/Role";
    private string stageProcessInfoJsonDir = "Data/Json/StageProcess";
    private Dictionary<int, DialogInfo> dialogInfoDic;
    private Dictionary<int, StageBaseInfo> stageBaseInfoDic;
    /// <summary>
    /// Created in the constructor, so GetStageServerInfo works even before Init; this class only
    /// reads it.
    /// </summary>
    public Dictionary<int, StageServerInfo> stageServerInfoDic;
    private Dictionary<int, RoleInfo> roleInfoDic;
    private Dictionary<int, StageProcessInfo> stageProcessInfoDic;

    public RedEnvelopeInfo currentRedEnvelopeInfo;

    public int lastFightTime;
    public int lookedServiceAndPolicyFlag;

    private DataManager()
    {
        stageServerInfoDic = new Dictionary<int, StageServerInfo>();
    }

    /// <summary>
    /// Must run before the JSON-backed Get lookups, which would otherwise hit dictionaries that are
    /// still null.
    /// </summary>
    public void Init()
    {
        LoadPlayerPrefData();
        LoadJsonData();
    }

    // player pref data

    private void LoadPlayerPrefData()
    {
        LoadStageMissionCompleteData();
        LoadLastFightTime();
        LoadLookedServiceAndPolicyFlag();
    }

    private void LoadJsonData()
    {
        LoadDialogInfo();
        LoadStageBaseInfo();
        LoadRoleInfo();
        LoadStageProcessInfo();
    }

    private void InitStageMissionCompleteInfoList()
    {
        stageMissionCompleteInfoList = new List<StageMissionCompleteInfo>();
        // Creates maxStageCount empty records, one for each flat stage index.
        for (int i = 0; i < maxStageCount; i++)
        {
            StageMissionCompleteInfo tempInfo = new StageMissionCompleteInfo();
            stageMissionCompleteInfoList.Add(tempInfo);
        }
    }

    public void ClearStageMissionCompleteData()
    {
        // Only the saved key is removed; stageMissionCompleteInfoList in memory stays as it is.
        if (PlayerPrefs.HasKey("stageMissionCompleteData"))
        {
            PlayerPrefs.DeleteKey("stageMissionCompleteData");
        }
    }

    public void LoadLastFightTime()
    {
        if (!PlayerPrefs.HasKey("lastFightTime"))
        {
            // With no saved value the current time is used, and it is not written to PlayerPrefs
            // until SaveLastFightTime runs.
            lastFightTime = StaticFunction.Instance.ConvertDateTimeToInt(DateTime.Now);
        }
        else
        {
            lastFightTime = PlayerPrefs.GetInt("lastFightTime");
        }
    }

    public void SaveLastFightTime()
    {
        PlayerPrefs.SetInt("lastFightTime", lastFightTime);
    }

    public void LoadLookedServiceAndPolicyFlag()
    {
        if (!PlayerPrefs.HasKey("lookedServiceAndPolicyFlag"))
        {
            this.lookedServiceAndPolicyFlag = 0;
        }
        else
        {
            lookedServiceAndPolicyFlag = PlayerPrefs.GetInt("lookedServiceAndPolicyFlag");
        }
    }

    public void SaveLookedServiceAndPolicyFlag()
    {
        PlayerPrefs.SetInt("lookedServiceAndPolicyFlag", lookedServiceAndPolicyFlag);
    }

    public void ClearLookedServiceAndPolicyFlag()
    {
        if (PlayerPrefs.HasKey("lookedServiceAndPolicyFlag"))
        {
            PlayerPrefs.DeleteKey("lookedServiceAndPolicyFlag");
        }
    }

    public void LoadStageMissionCompleteData()
    {
        // A missing key and an empty saved string both start from a fresh list.
        if (!PlayerPrefs.HasKey("stageMissionCompleteData"))
        {
            InitStageMissionCompleteInfoList();
        }
        else
        {
            string tempDataJson = PlayerPrefs.GetString("stageMissionCompleteData");
      
            if(tempDataJson == "")
            {
                InitStageMissionCompleteInfoList();
            }
            else
            {
                // A saved list shorter than maxStageCount is padded at the end with empty records,
                // so every index up to maxStageCount - 1 exists. A longer list is kept whole.
                stageMissionCompleteInfoList = JsonMapper.ToObject<List<StageMissionCompleteInfo>>(tempDataJson);
                
                // 版本更新
                for (int i = stageMissionCompleteInfoList.Count; i < maxStageCount; i++)
                {
                    StageMissionCompleteInfo tempInfo = new StageMissionCompleteInfo();
                    stageMissionCompleteInfoList.Add(tempInfo);
                }
            }
        }
    }

    public void SaveStageMissionCompleteData()
    {
        // The whole list is stored as one JSON string under a single key.
        string tempDataJson = JsonMapper.ToJson(stageMissionCompleteInfoList);
        PlayerPrefs.SetString("stageMissionCompleteData", tempDataJson);
    }

    public void SetStageMissionComplete(int bigStageIndex, int littleStageIndex, int missionIndex)
    {
        // Example: big stage 2, little stage 3 gives (2 - 1) * 7 + 3 - 1 = 9. Both indexes are
        // 1-based, and a result outside the list throws.
        int listIndex = (bigStageIndex - 1) * 7 + littleStageIndex - 1;
        stageMissionCompleteInfoList[listIndex].SetMissionComplete(missionIndex);
    }

    public bool GetStageMissionCompleteState(int bigStageIndex, int littleStageIndex, int missionIndex)
    {
        int listIndex = (bigStageIndex - 1) * 7 + littleStageIndex - 1;
        return stageMissionCompleteInfoList[listIndex].GetMissionCompleteState(missionIndex);
    }

    public StageMissionCompleteInfo GetStageMissionCompleteInfo(int bigStageIndex, int littleStageIndex)
    {
        int listIndex = (bigStageIndex - 1) * 7 + littleStageIndex - 1;
        return stageMissionCompleteInfoList[listIndex];
    }

    public int GetLastAddVitlityTime()
    {
        // Returns 0 when no time has ever been saved.
        if(PlayerPrefs.HasKey("lastAddVitlityTime"))
        {
            return PlayerPrefs.GetInt("lastAddVitlityTime");
        }
        else
        {
            return 0;
        }
    }

    public void SaveLastAddVitlityTime(int lastAddVitlityTime)
    {
        PlayerPrefs.SetInt("lastAddVitlityTime", lastAddVitlityTime);
    }

    public List<BigStageInfo> GetBigStageInfoList()
    {
        // Builds new objects on every call and also caches the result in the bigStageList field.
        // With 105 stages, 105 / 7 gives 15 big stages.
        List<BigStageInfo> bigStageList = new List<BigStageInfo>();
        for (int m = 0; m < (maxStageCount / 7); m++)
        {
            BigStageInfo tempInfo = new BigStageInfo(m + 1);
            bigStageList.Add(tempInfo);
        }

        // Unlocks the first currentUnLockStageIndex flat stages and every big stage that contains
        // one of them. Example: j = 9 gives big stage 9 / 7 + 1 = 2 and little stage 9 - 7 + 1 =
        // 3, which reverses the index formula in SetStageMissionComplete.
        for (int j = 0; j < this.currentUnLockStageIndex; j++)
        {
            int bigStageIndex = (j) / 7 + 1;
            BigStageInfo tempBigStageInfo = bigStageList[bigStageIndex - 1];
            tempBigStageInfo.isUnlock = true;

            int littleStageIndex = j - (bigStageIndex - 1) * 7 + 1;
            tempBigStageInfo.UnlockLittleStage(littleStageIndex);
        }

        // Attaches each saved mission record to its little stage, replacing the empty record
        // created in the LittleStageInfo constructor.
        for (int k = 0; k < stageMissionCompleteInfoList.Count; k++)
        {
            int bigStageIndex = (k) / 7 + 1;
            BigStageInfo tempBigStageInfo = bigStageList[bigStageIndex - 1];
            int littleStageIndex = k - (bigStageIndex - 1) * 7 + 1;
            tempBigStageInfo.GetLittleStage(littleStageIndex).missionCompleteInfo = stageMissionCompleteInfoList[k];
        }

        this.bigStageList = bigStageList;

        return bigStageList;
    }

    // json file data

    private void LoadDialogInfo()
    {
        TextAsset gameConfigTextAsset = ResourceManager.Instance.GetTextAsset(dialogJsonDir);
        
        List<DialogItemInfo> tempList = JsonMapper.ToObject<List<DialogItemInfo>>(gameConfigTextAsset.text);

        dialogInfoDic = new Dictionary<int, DialogInfo>();

        // tempDialogID holds the previous row's id, so a run of rows with the same dialogID goes
        // straight into the current group without a lookup. When an id comes back after other ids,
        // the existing group is fetched and extended. For example, rows with ids 1, 1, 2, 1 give
        // dialog 1 three items, in file order.
        int tempDialogID = -1;
        DialogInfo tempdDialogInfo = new DialogInfo();
        for (int i = 0; i < tempList.Count; i++)
        {
            DialogItemInfo tempInfo = tempList[i];
            if (tempInfo.dialogID != tempDialogID)
            {
                if (dialogInfoDic.ContainsKey(tempInfo.dialogID))
                {
                    tempdDialogInfo = dialogInfoDic[tempInfo.dialogID];
                }
                else
                {
                    tempdDialogInfo = new DialogInfo();
                    tempdDialogInfo.dialogID = tempInfo.dialogID;
                    dialogInfoDic[tempdDialogInfo.dialogID] = tempdDialogInfo;
                }
                tempDialogID = tempInfo.dialogID;
            }
            tempdDialogInfo.dialogItemList.Add(tempInfo);
        }
    }

    public DialogInfo GetDialogInfo(int dialogID)
    {
        if (dialogInfoDic.ContainsKey(dialogID))
        {
            return dialogInfoDic[dialogID];
        }
        return null;
    }

    private void LoadStageBaseInfo()
    {
        TextAsset gameConfigTextAsset = ResourceManager.Instance.GetTextAsset(stageBaseInfoJsonDir);

        List<StageBaseInfo> tempList = JsonMapper.ToObject<List<StageBaseInfo>>(gameConfigTextAsset.text);
        stageBaseInfoDic = new Dictionary<int, StageBaseInfo>();
        for (int i = 0; i < tempList.Count; i++)
        {
            StageBaseInfo item = tempList[i];
            // A later row with the same stageID overwrites the earlier one.
            stageBaseInfoDic[item.stageID] = item;
        }
    }

    public StageBaseInfo GetStageBaseInfo(int stageID)
    {
        if (stageBaseInfoDic.ContainsKey(stageID))
        {
            return stageBaseInfoDic[stageID];
        }
        return null;
    }

    public StageServerInfo GetStageServerInfo(int stageID)
    {
        if (stageServerInfoDic.ContainsKey(stageID))
        {
            return stageServerInfoDic[stageID];
        }
        return null;
    }

    private void LoadRoleInfo()
    {
        TextAsset gameConfigTextAsset = ResourceManager.Instance.GetTextAsset(roleJsonDir);

        List<RoleInfo> tempList = JsonMapper.ToObject<List<RoleInfo>>(gameConfigTextAsset.text);
        roleInfoDic = new Dictionary<int, RoleInfo>();
        for (int i = 0; i < tempList.Count; i++)
        {
            RoleInfo item = tempList[i];
            // When roleIDs repeat, the last row is kept.
            roleInfoDic[item.roleID] = item;
        }
    }

    public RoleInfo GetRoleInfo(int roleID)
    {
        if (roleInfoDic.ContainsKey(roleID))
        {
            return roleInfoDic[roleID];
        }
        return null;
    }

    private void LoadStageProcessInfo()
    {
        TextAsset gameConfigTextAsset = ResourceManager.Instance.GetTextAsset(stageProcessInfoJsonDir);

        List<StageProcessEventInfo> stageProcessEventInfoList = JsonMapper.ToObject<List<StageProcessEventInfo>>(gameConfigTextAsset.text);

        Debug.Log("stageProcessEventInfoList.Count:" + stageProcessEventInfoList.Count);

        stageProcessInfoDic = new Dictionary<int, StageProcessInfo>();

        // Rows are grouped by stageID in the same way LoadDialogInfo groups dialog rows by
        // dialogID.
        int lastStageID = -1;
        StageProcessInfo stageProcessInfo = new StageProcessInfo();
        for (int i = 0; i < stageProcessEventInfoList.Count; i++)
        {
            StageProcessEventInfo stageProcessInfo_item = stageProcessEventInfoList[i];
            if (stageProcessInfo_item.stageID != lastStageID)
            {
                if (stageProcessInfoDic.ContainsKey(stageProcessInfo_item.stageID))
                {
                    stageProcessInfo = stageProcessInfoDic[stageProcessInfo_item.stageID];
                }
                else
                {
                    stageProcessInfo = new StageProcessInfo();
                    stageProcessInfo.stageID = stageProcessInfo_item.stageID;
                    stageProcessInfoDic[stageProcessInfo.stageID] = stageProcessInfo;
                }
                lastStageID = stageProcessInfo_item.stageID;
            }
            stageProcessInfo.stageProcessEventInfoList.Add(stageProcessInfo_item);
        }

        // Step lists are built only after every row has been grouped, so a stage whose rows are
        // spread across the file gets all of them.
        foreach (int stageID in stageProcessInfoDic.Keys)
        {
            stageProcessInfo = stageProcessInfoDic[stageID];
            stageProcessInfo.CreateStepInfoList();
        }
    }

    public StageProcessInfo GetStageProcessInfo(int stageID)
    {
        if (stageProcessInfoDic.ContainsKey(stageID))
        {
            return stageProcessInfoDic[stageID];
        }
        return null;
    }
}
