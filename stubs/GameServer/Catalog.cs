// Stand-in for the game's server: its fixed data (the game config, tasks, stages, props, prizes),
// plain made-up values in the shapes the game reads.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using LitJson;

namespace GameServer
{
    public class TaskDef
    {
        public int Id;
        public int Type;
        /// <summary>What counts toward it: "sign" days, "stage" clears, "video" ads, player "level".</summary>
        public string Kind;
        public int Target;
        public string Title;
        public string Content;
        /// <summary>Reward id 1 is cash (shown; the red envelope claimed with it pays), 2 a payout to the bound account; 0 none.</summary>
        public int RewardId;
        public double RewardValue;
        /// <summary>1 lists the task in the task panels; the withdraw-tier tasks are looked up by id only.</summary>
        public int Status = 1;

        public TaskDef(int id, int type, string kind, int target, string title, string content, int rewardId, double rewardValue)
        {
            Id = id;
            Type = type;
            Kind = kind;
            Target = target;
            Title = title;
            Content = content;
            RewardId = rewardId;
            RewardValue = rewardValue;
        }
    }

    public static class Catalog
    {
        public const int MaxVitality = 30;
        public const int IntervalMinutes = 5;
        public const int StageCount = 105;
        public const int BoxPropId = 6;
        public const int BoxClaimsPerDay = 5;
        public const int WorkerPower = 3;
        public const int PrizeMax = 5;

        // Tier amounts (yuan), the player level each needs, and whether it can be taken only once.
        public static readonly double[] TierValue = { 0, 0.3, 1, 2, 20 };
        public static readonly int[] TierLevel = { 0, 1, 1, 2, 5 };
        public static readonly bool[] TierOnce = { false, true, false, false, false };
        // The tasks whose claims a tier's payouts wait on (config withdrawTask, the ids joined by '-').
        public static readonly Dictionary<int, int[]> TierTasks = new Dictionary<int, int[]>
        {
            { 2, new[] { 3701, 3702 } }, { 3, new[] { 3101, 3102 } }, { 5, new[] { 1701 } },
        };

        public static readonly string[] LevelNames = { "列兵", "上等兵", "下士", "中士", "上士", "少尉", "中尉", "上尉", "少校", "中校" };
        // The helper girls (roles 201-299) and their names, read from the game's own role table (Role.json,
        // copied beside the program), so a girl has one name everywhere.
        public static readonly List<(int id, string name)> Girls = LoadGirls();
        public static readonly double[] ProfitValues = { 0.3, 0.5, 0.2, 0.4 };

        public static readonly List<TaskDef> Tasks = new List<TaskDef>
        {
            new TaskDef(101, 1, "sign", 1, "签到1天", "签到1天领红包", 1, 0.1),
            new TaskDef(102, 1, "sign", 2, "签到2天", "签到2天领红包", 1, 0.1),
            new TaskDef(103, 1, "sign", 3, "签到3天", "签到3天领红包", 1, 0.1),
            new TaskDef(201, 2, "stage", 1, "通关1关", "通关1关", 1, 0.2),
            new TaskDef(301, 3, "video", 3, "观看3次视频", "观看3次视频", 1, 0.2),
            new TaskDef(501, 5, "stage", 10, "累计通关10关", "累计通关10关", 1, 0.2),
            new TaskDef(601, 6, "level", 3, "职称升到Lv.3", "职称升到Lv.3", 1, 0.2),
            new TaskDef(1001, 10, "level", 2, "职称升到Lv.2", "职称升到Lv.2", 1, 0.2),
            new TaskDef(1002, 10, "level", 3, "职称升到Lv.3", "职称升到Lv.3", 1, 0.2),
            new TaskDef(1101, 11, "level", 2, "预约红包1元", "1元现金红包", 2, 1),
            new TaskDef(1102, 11, "level", 3, "预约红包2元", "2元现金红包", 2, 2),
            new TaskDef(1701, 17, "video", 3, "预约奖励", "1", 0, 0) { Status = 0 },
            new TaskDef(3101, 31, "stage", 3, "闯关3次可提现", "2", 0, 0) { Status = 0 },
            new TaskDef(3102, 31, "stage", 7, "闯关7次可提现", "2", 0, 0) { Status = 0 },
            new TaskDef(3701, 37, "video", 5, "观看5次视频可提现", "1", 0, 0) { Status = 0 },
            new TaskDef(3702, 37, "video", 10, "观看10次视频可提现", "1", 0, 0) { Status = 0 },
        };

        // Prize wheel: prizeId -> title and the cash it pays (0 = nothing).
        public static readonly string[] PrizeTitles = { "0.1元", "0.2元", "谢谢参与", "0.5元", "1元", "再接再厉", "0.3元", "2元" };
        public static readonly double[] PrizeValues = { 0.1, 0.2, 0, 0.5, 1, 0, 0.3, 2 };

        public static TaskDef FindTask(int id)
        {
            return Tasks.Find(t => t.Id == id);
        }

        private static List<(int id, string name)> LoadGirls()
        {
            List<(int id, string name)> girls = new List<(int id, string name)>();
            JsonData roles = JsonMapper.ToObject(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Role.json")));
            for (int i = 0; i < roles.Count; i++)
            {
                int id = (int)roles[i]["roleID"];
                if (id >= 200 && id < 300)
                {
                    girls.Add((id, (string)roles[i]["roleName"]));
                }
            }
            return girls;
        }

        /// <summary>The helper girl rescued at a stage: the last stage of world k rescues girl 200 + k.</summary>
        public static int GirlOfStage(int stage)
        {
            return stage % 7 == 0 ? 200 + stage / 7 : 0;
        }

        public static int LevelOfStage(int stage)
        {
            return (stage - 1) / 7 + 1;
        }

        /// <summary>game_config's data: JSON text whose map-valued entries are JSON text again.</summary>
        public static string ConfigText()
        {
            JsonData levelNames = new JsonData();
            for (int i = 0; i < LevelNames.Length; i++)
            {
                // Callers drop the first and last character of a level name before showing it.
                levelNames[(i + 1).ToString()] = "[" + LevelNames[i] + "]";
            }
            JsonData cfg = new JsonData();
            cfg["interval"] = IntervalMinutes;
            cfg["day_task"] = "[2,3]";
            cfg["target_task"] = "[5,6]";
            JsonData withdrawTask = new JsonData();
            foreach (KeyValuePair<int, int[]> tier in TierTasks)
            {
                withdrawTask[tier.Key.ToString()] = "[" + string.Join("-", tier.Value) + "]";
            }
            cfg["withdrawTask"] = withdrawTask.ToJson();
            cfg["level_name"] = levelNames.ToJson();
            cfg["user_withdraw_value"] = Map(TierValue);
            cfg["user_withdraw_level"] = Map(TierLevel);
            cfg["user_withdraw_limit"] = "{\"1\":\"1\",\"2\":\"-1\",\"3\":\"-1\",\"4\":\"-1\"}";
            cfg["TaskId_withdraw"] = "{}";
            cfg["price_scale"] = 1;
            // Videos needed per reservation position; the panels number the listed reservation tasks (11).
            JsonData oneyuan = new JsonData();
            for (int i = 0; i < Tasks.FindAll(t => t.Type == 11 && t.Status == 1).Count; i++)
            {
                oneyuan[i.ToString()] = (3 + 2 * i).ToString();
            }
            cfg["oneyuan"] = oneyuan.ToJson();
            cfg["prize_num"] = "{\"max\":" + PrizeMax + ",\"free\":1}";
            cfg["user_box_income"] = "{\"1\":\"1\",\"2\":\"1\",\"3\":\"2\",\"4\":\"2\",\"5\":\"3\"}";
            cfg["user_box_time"] = "{\"1\":\"1\",\"2\":\"2\",\"3\":\"3\",\"4\":\"5\",\"5\":\"10\",\"6\":\"10\"}";
            cfg["create_init_prop_num"] = "{\"" + BoxPropId + "\":\"" + BoxClaimsPerDay + "\"}";
            cfg["add_worker_power"] = 3;
            cfg["worker_free_get"] = "[201]";
            return cfg.ToJson();
        }

        private static string Map<T>(T[] tiers)
        {
            JsonData map = new JsonData();
            for (int i = 1; i < tiers.Length; i++)
            {
                map[i.ToString()] = Convert.ToString(tiers[i], CultureInfo.InvariantCulture);
            }
            return map.ToJson();
        }
    }
}
