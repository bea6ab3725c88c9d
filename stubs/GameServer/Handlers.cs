// Stand-in for the game's server: one handler per URL key (HttpURLManager's key with '_' as '/'),
// answering in the shapes HttpManager and the panels read. Login calls answer flat fields, game
// calls {code, msg, data}. The bodies (task types, prop ids, withdraw tier) cannot be read, so
// where a call's meaning sits only in its body the handler answers from the state:
// task_list/task_detail follow the order of the task calls (see TaskList); user_cost collects
// the working girl, else sets the girl with power to work, else claims the online box; user_add
// adds the girl the last first clear rescued, else gives an idle girl one power; withdraw_create
// pays the tier of the task gained just before it, else tier 1 for a player who never withdrew,
// else tier 4.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using LitJson;

namespace GameServer
{
    public class Handlers
    {
        private readonly object sync = new object();
        private readonly Random random = new Random();
        private readonly Dictionary<string, Func<string[], JsonData>> routes;
        private Player player;

        public Handlers()
        {
            Reset();
            routes = new Dictionary<string, Func<string[], JsonData>>
            {
                { "user_find", UserFind }, { "user_register", UserRegister }, { "user_token", UserToken },
                { "user_auth", UserAuth }, { "user_info", UserInfo }, { "user_ping", a => Ok(null) },
                { "game_info", GameInfo }, { "update_vitality", UpdateVitality }, { "game_config", a => Ok(Catalog.ConfigText()) },
                { "ad_list", a => Ok(List()) }, { "ad_finish", a => Ok(Obj()) }, { "ad_h5", a => Ok(Obj()) },
                { "withdraw_list", a => Ok(Payouts(false)) }, { "withdraw_withdrawDayList", a => Ok(Payouts(true)) },
                { "withdraw_create", WithdrawCreate }, { "findWithdraw", FindWithdraw },
                { "prizeInfo_info", PrizeInfo }, { "prizeInfo_prizewinning", PrizeWinning },
                { "prizeInfo_list", PrizeList }, { "prizeInfo_gain", PrizeGain },
                { "profitTaskinfo_list", a => Ok(List(Profit(player.NextProfit))) },
                { "profitTaskinfo_detail", a => Ok(Profit(player.NextProfit)) }, { "profitTaskinfo_gain", ProfitGain },
                { "game_prop", GameProp }, { "user_prop", a => Ok(List(player.Props.Values.Select(PropJson))) },
                { "user_cost", UserCost }, { "user_add", UserAdd }, { "user_costPropInfo", CostPropInfo },
                { "single_battleList", SingleBattleList }, { "battle_total", BattleTotal }, { "battle_list", BattleList },
                { "battle_scoreUpdate", a => Ok(Obj()) }, { "battle_gain", BattleGain }, { "battle_gainProps", BattleGainProps },
                { "battle_reset", BattleReset },
                { "task_list", TaskList }, { "task_detail", TaskDetail },
                { "task_gain", TaskGain }, { "task_unGainNum", TaskUnGainNum }, { "task_checkFinishTask", a => Ok(Obj()) },
                { "sign_list", SignList }, { "sign_gain", SignGain },
                { "versionInfo", a => Ok(Obj("version", "1.0.0")) },
            };
        }

        public void Reset()
        {
            lock (sync)
            {
                player = new Player();
            }
        }

        /// <summary>The answer for a path split into parts, or null for an unknown key.</summary>
        public JsonData Answer(string[] parts)
        {
            parts = parts.Select(Uri.UnescapeDataString).ToArray();
            Func<string[], JsonData> handler;
            lock (sync)
            {
                if (parts.Length > 1 && routes.TryGetValue(parts[0] + "_" + parts[1], out handler))
                {
                    return handler(parts.Skip(2).ToArray());
                }
                if (routes.TryGetValue(parts[0], out handler))
                {
                    return handler(parts.Skip(1).ToArray());
                }
                return null;
            }
        }

        // ---- login (flat answers) ----

        private JsonData UserFind(string[] args)
        {
            if (!player.Registered)
            {
                return Obj("error_code", -1, "error_msg", "用户不存在");
            }
            return Obj("uid", player.Uid, "uuid", player.Uuid, "fullName", player.FullName, "phone", "",
                "openId", player.OpenId, "imgUrl", "");
        }

        private JsonData UserRegister(string[] args)
        {
            if (!player.Registered)
            {
                player.Registered = true;
                player.Created = DateTime.Now;
                player.Uid = random.Next(100000, 1000000).ToString();
                player.Uuid = Guid.NewGuid().ToString("N");
                player.FullName = "游客" + random.Next(10000000, 100000000);
                player.Box(DateTime.Now);
            }
            return Obj("uid", player.Uid, "uuid", player.Uuid, "fullName", player.FullName);
        }

        private JsonData UserToken(string[] args)
        {
            if (!player.Registered)
            {
                return Obj("error", "invalid_grant", "error_description", "用户不存在");
            }
            return Obj("access_token", "tk" + player.Uuid, "token_type", "bearer", "expires_in", 86400);
        }

        private JsonData UserAuth(string[] args)
        {
            return Obj("active", player.Registered, "uid", player.Uid);
        }

        private JsonData UserInfo(string[] args)
        {
            if (player.OpenId != "")
            {
                return Obj("error_code", 208, "error_msg", "该微信已绑定其他账号");
            }
            player.OpenId = "wx" + player.Uuid.Substring(0, 16);
            return Obj("fullName", player.FullName, "openId", player.OpenId, "imgUrl", "");
        }

        // ---- player ----

        private JsonData GameInfo(string[] args)
        {
            return Ok(Obj("uid", player.Uid, "fullName", player.FullName, "income", player.Income,
                "reward", player.Vitality(DateTime.Now), "level", player.Level, "iswithdraw", player.IsWithdraw));
        }

        private JsonData UpdateVitality(string[] args)
        {
            return Ok(Obj("reward", player.SpendVitality(DateTime.Now)));
        }

        // ---- withdraw ----

        private JsonData Payouts(bool todayOnly)
        {
            JsonData list = List();
            for (int i = player.Payouts.Count - 1; i >= 0; i--)
            {
                Payout p = player.Payouts[i];
                if (!todayOnly || p.Time.Date == DateTime.Today)
                {
                    list.Add(Obj("id", i + 1, "choose", p.Tier, "totalAmount", p.Amount, "createTime", Time(p.Time), "payState", 0));
                }
            }
            return list;
        }

        private JsonData FindWithdraw(string[] args)
        {
            return player.OpenId == "" ? Fail(-1, "请先绑定微信") : Ok(Obj());
        }

        private JsonData WithdrawCreate(string[] args)
        {
            int tier = player.TierHint > 0 ? player.TierHint : player.IsWithdraw ? 4 : 1;
            player.TierHint = 0;
            double amount = Catalog.TierValue[tier];
            if (player.Level < Catalog.TierLevel[tier])
            {
                return Fail(1001, "等级不足");
            }
            if (Catalog.TierOnce[tier] && player.Payouts.Exists(p => p.Tier == tier))
            {
                return Fail(-1, "只能提取一次哦！");
            }
            if (player.Income < amount)
            {
                return Fail(-1, "余额不足，无法提现！");
            }
            player.Income = Math.Round(player.Income - amount, 2);
            player.Payouts.Add(new Payout { Tier = tier, Amount = amount, Time = DateTime.Now });
            if (tier == 1)
            {
                player.IsWithdraw = true;
            }
            return Ok(Obj("num", amount, "choose", tier));
        }

        // ---- prize wheel ----

        private JsonData PrizeInfo(string[] args)
        {
            JsonData list = List();
            for (int i = 0; i < Catalog.PrizeTitles.Length; i++)
            {
                JsonData prize = Obj("id", i + 1, "prizeId", "p" + (i + 1), "title", Catalog.PrizeTitles[i]);
                if (Catalog.PrizeValues[i] > 0)
                {
                    prize["rewards"] = Obj("id", 1, "value", Catalog.PrizeValues[i]).ToJson();
                }
                list.Add(prize);
            }
            return Ok(list);
        }

        private JsonData PrizeWinning(string[] args)
        {
            if (player.Draws.Count(d => d.Time.Date == DateTime.Today) >= Catalog.PrizeMax)
            {
                return Fail(-1, "今日抽奖次数已用完");
            }
            Draw draw = new Draw { Id = player.Draws.Count + 1, Prize = random.Next(Catalog.PrizeTitles.Length), Time = DateTime.Now };
            player.Draws.Add(draw);
            return Ok(Obj("id", draw.Id, "prizeId", "p" + (draw.Prize + 1)));
        }

        private JsonData PrizeGain(string[] args)
        {
            Draw draw = player.Draws.Find(d => d.Id == Arg(args, 0));
            if (draw == null)
            {
                return Fail(-1, "没有这次抽奖");
            }
            if (!draw.Gained)
            {
                draw.Gained = true;
                player.Credit(Catalog.PrizeValues[draw.Prize]);
            }
            return Ok(Obj("id", draw.Id, "prizeId", "p" + (draw.Prize + 1)));
        }

        private JsonData PrizeList(string[] args)
        {
            JsonData list = List();
            for (int i = player.Draws.Count - 1; i >= 0; i--)
            {
                Draw d = player.Draws[i];
                list.Add(Obj("id", d.Id, "prizeId", "p" + (d.Prize + 1), "createTime", Time(d.Time)));
            }
            return Ok(list);
        }

        // ---- red envelopes (profit tasks) ----

        private JsonData Profit(int id)
        {
            return Obj("id", id, "title", "红包", "rewards", Rewards(1, Catalog.ProfitValues[id % Catalog.ProfitValues.Length]));
        }

        private JsonData ProfitGain(string[] args)
        {
            int id = Arg(args, 0);
            if (id <= 0)
            {
                return Fail(-1, "红包不存在");
            }
            player.Credit(Catalog.ProfitValues[id % Catalog.ProfitValues.Length]);
            player.Videos++;
            player.NextProfit = Math.Max(player.NextProfit, id + 1);
            return Ok(Profit(id));
        }

        // ---- props ----

        private JsonData GameProp(string[] args)
        {
            JsonData list = List(Obj("id", Catalog.BoxPropId, "name", "在线红包"));
            for (int k = 1; k <= Catalog.GirlNames.Length; k++)
            {
                list.Add(Obj("id", 200 + k, "name", Catalog.GirlNames[k - 1]));
            }
            return Ok(list);
        }

        private JsonData UserCost(string[] args)
        {
            Prop prop = player.Girls().FirstOrDefault(p => p.Status == 1);
            if (prop != null)
            {
                prop.Status = 0;
                return Ok(PropJson(prop));
            }
            prop = player.Girls().FirstOrDefault(p => p.Power > 0);
            if (prop != null)
            {
                prop.Power--;
                prop.Status = 1;
                return Ok(PropJson(prop));
            }
            prop = player.Box(DateTime.Now);
            prop.Num = Math.Max(0, prop.Num - 1);
            return Ok(PropJson(prop));
        }

        private JsonData UserAdd(string[] args)
        {
            Prop prop;
            if (player.PendingGirl > 0)
            {
                prop = new Prop { Id = player.PendingGirl, Num = 1, Power = Catalog.WorkerPower };
                player.Props[prop.Id] = prop;
                player.PendingGirl = 0;
                return Ok(PropJson(prop));
            }
            prop = player.Girls().FirstOrDefault(p => p.Status == 0 && p.Power == 0);
            if (prop == null)
            {
                return Ok(Obj());
            }
            prop.Power++;
            return Ok(PropJson(prop));
        }

        private JsonData CostPropInfo(string[] args)
        {
            int id = Arg(args, 0);
            Prop prop;
            int num = id == Catalog.BoxPropId ? player.Box(DateTime.Now).Num : player.Props.TryGetValue(id, out prop) ? prop.Num : 0;
            return Ok(Obj("propId", id, "num", num));
        }

        private static JsonData PropJson(Prop p)
        {
            return Obj("propId", p.Id, "num", p.Num, "power", p.Power, "propStatus", p.Status);
        }

        // ---- stages ----

        private JsonData SingleBattleList(string[] args)
        {
            // A player who never cleared a stage has no record; after a reset it holds battleId 0.
            return player.Clears > 0 ? Ok(Obj("battleId", player.LastCleared)) : Ok(null);
        }

        private JsonData BattleTotal(string[] args)
        {
            return Ok(Obj("battleId", player.LastCleared, "total", player.Clears));
        }

        private JsonData BattleList(string[] args)
        {
            JsonData list = List();
            for (int id = 1; id <= Catalog.StageCount; id++)
            {
                JsonData stage = Obj("id", id, "level", Catalog.LevelOfStage(id), "mission", 1, "remark", "",
                    "rewards", Rewards(1, 0.3));
                if (Catalog.GirlOfStage(id) > 0)
                {
                    stage["props"] = Rewards(Catalog.GirlOfStage(id), 1);
                }
                list.Add(stage);
            }
            return Ok(list);
        }

        private JsonData BattleGain(string[] args)
        {
            int id = Arg(args, 0);
            if (id < 1 || id > Catalog.StageCount)
            {
                return Fail(-1, "关卡不存在");
            }
            bool first = id > player.LastCleared;
            player.Clears++;
            player.PendingGirl = 0;
            string award = "[]";
            if (first)
            {
                player.LastCleared = id;
                int girl = Catalog.GirlOfStage(id);
                if (girl > 0 && !player.Props.ContainsKey(girl))
                {
                    player.PendingGirl = girl;
                    award = Rewards(girl, 1);
                }
            }
            return Ok(Obj("battleId", id, "propsAward", award));
        }

        private JsonData BattleGainProps(string[] args)
        {
            int id = Arg(args, 0);
            int girl = Catalog.GirlOfStage(id);
            return Ok(Obj("battleId", id, "propsAward", girl > 0 ? Rewards(girl, 1) : "[]"));
        }

        private JsonData BattleReset(string[] args)
        {
            player.LastCleared = Math.Max(0, Math.Min(player.LastCleared, Arg(args, 0) - 1));
            return Ok(Obj("battleId", player.LastCleared));
        }

        // ---- tasks and sign-in ----

        // task_list and task_detail carry the task types asked for only in the encrypted body, so
        // they are answered from the order of the player's task calls:
        // - Chain details pair up. The withdraw panel and the fight HUD ask details [17,37] (or [37])
        //   then [31] and add both answers into one map keyed by taskId; the main menu asks [11],
        //   [37,17], then [31]. A detail that does not close a pair opens one and answers types 17,
        //   37 and 11 (17 first: the withdraw panel reads the video count from the first record);
        //   the next detail closes it with every other task (31 and the panels' types), also
        //   across a list between them (the withdraw panel's list [11] when subscribed).
        // - A list right after chain details answers every task, the subscription tasks (11) first
        //   (the withdraw panel numbers them from 0); after two or more details in a row it ends the
        //   chain and closes its pair.
        // - Any other list (after a list or a panel's detail, or the first task call) opens a panel
        //   and closes a pair left open: task, goal, welfare and subscribe list then detail, and
        //   which one it is can't be told, so it lists every task but the reservation task (17),
        //   which subscribe counts videos from; the detail right after it answers every task.
        // The main menu's lone [37,17] detail every 20 s opens a pair too: a chain right after it
        // gets its two answers the other way round (no key repeats), and of polls in a row every
        // second one gets no type 37.
        private JsonData TaskList(string[] args)
        {
            IEnumerable<TaskDef> tasks;
            if (player.LastTask != "detail")
            {
                tasks = Catalog.Tasks.Where(t => t.Type != 17);
                player.PairOpen = false;
                player.LastTask = "panel list";
            }
            else
            {
                tasks = Catalog.Tasks.OrderBy(t => t.Type != 11);
                player.PairOpen = player.PairOpen && player.TaskRun < 2;
                player.LastTask = "list";
            }
            player.TaskRun = 0;
            return Ok(List(tasks.Select(TaskJson)));
        }

        private JsonData TaskDetail(string[] args)
        {
            IEnumerable<TaskDef> tasks;
            if (player.LastTask == "panel list")
            {
                tasks = Catalog.Tasks;
                player.LastTask = "panel detail";
            }
            else
            {
                bool second = player.PairOpen;
                tasks = Catalog.Tasks.Where(t => (t.Type == 17 || t.Type == 37 || t.Type == 11) != second)
                    .OrderBy(t => t.Type != 17);
                player.PairOpen = !second;
                player.TaskRun++;
                player.LastTask = "detail";
            }
            return Ok(List(tasks.Select(DetailJson)));
        }

        private JsonData TaskJson(TaskDef t)
        {
            string scriptKey = t.Kind == "video" ? "eventDayCloseProp" : t.Kind == "stage" ? "eventDayCloseBattle"
                : t.Kind == "sign" ? "eventDaySign" : "eventLevel";
            return Obj("id", t.Id, "typeid", t.Type, "title", t.Title, "content", t.Content, "status", t.Status,
                "rewards", Rewards(t.RewardId, t.RewardValue), "subTasks", List(Obj("id", 1, "value", t.Target)).ToJson(),
                "script", Obj(scriptKey, t.Target).ToJson());
        }

        /// <summary>The player's record of a task; its own id is 10000 + the task's id.</summary>
        private JsonData DetailJson(TaskDef t)
        {
            int done = player.Progress(t);
            DateTime when;
            bool gained = player.Gained.TryGetValue(t.Id, out when);
            return Obj("id", 10000 + t.Id, "taskId", t.Id, "typeid", t.Type, "finish", done >= t.Target ? 1 : 0,
                "gain", gained ? 1 : 0, "rate", Math.Min(100, done * 100 / t.Target), "hidden", false,
                "finishNum", done, "totalFinishNum", done, "ctime", Time(gained ? when : player.Created));
        }

        private JsonData TaskGain(string[] args)
        {
            TaskDef task = Catalog.FindTask(Arg(args, 0) - 10000);
            if (task == null)
            {
                return Fail(-1, "任务不存在");
            }
            if (player.Gained.ContainsKey(task.Id))
            {
                return Fail(-1, "已领取！");
            }
            if (player.Progress(task) < task.Target)
            {
                return Fail(-1, "任务未完成");
            }
            // Pays nothing itself: each panel claims a red envelope (profitTaskinfo_gain) right after.
            player.Gained[task.Id] = DateTime.Now;
            player.TierHint = Catalog.TierOfTask(task.Id);
            return Ok(Obj("id", 10000 + task.Id, "taskId", task.Id));
        }

        /// <summary>task_unGainNum/{ids}: tasks of those types finished and not gained, keyed by the ids as sent.</summary>
        private JsonData TaskUnGainNum(string[] args)
        {
            string key = args.Length > 0 ? args[0] : "";
            List<int> types = key.Split(',', StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToList();
            int count = Catalog.Tasks.Count(t => (types.Count == 0 || types.Contains(t.Type))
                && !player.Gained.ContainsKey(t.Id) && player.Progress(t) >= t.Target);
            return Ok(Obj(key, count));
        }

        private JsonData SignList(string[] args)
        {
            JsonData list = List();
            for (int i = player.Signs.Count - 1; i >= 0 && list.Count < 7; i--)
            {
                list.Add(Obj("id", i + 1, "time", Time(player.Signs[i])));
            }
            return Ok(list);
        }

        private JsonData SignGain(string[] args)
        {
            if (!player.Signs.Exists(s => s.Date == DateTime.Today))
            {
                player.Signs.Add(DateTime.Now);
            }
            return Ok(Obj("time", Time(player.Signs[player.Signs.Count - 1]), "days", player.Signs.Count));
        }

        // ---- JSON helpers ----

        private static JsonData Ok(JsonData data)
        {
            JsonData answer = Obj("code", 200, "msg", "ok");
            if (data != null)
            {
                answer["data"] = data;
            }
            return answer;
        }

        private static JsonData Fail(int code, string msg)
        {
            return Obj("code", code, "msg", msg);
        }

        /// <summary>An object from name/value pairs (int, double, bool, string or JsonData values).</summary>
        private static JsonData Obj(params object[] pairs)
        {
            JsonData obj = new JsonData();
            obj.SetJsonType(JsonType.Object);
            for (int i = 0; i < pairs.Length; i += 2)
            {
                object v = pairs[i + 1];
                obj[(string)pairs[i]] = v is JsonData ? (JsonData)v : new JsonData(v);
            }
            return obj;
        }

        private static JsonData List(params JsonData[] items)
        {
            return List((IEnumerable<JsonData>)items);
        }

        private static JsonData List(IEnumerable<JsonData> items)
        {
            JsonData list = new JsonData();
            list.SetJsonType(JsonType.Array);
            foreach (JsonData item in items)
            {
                list.Add(item);
            }
            return list;
        }

        /// <summary>Rewards as the JSON text the game parses: [{id:int, value:number}], or [] for none.</summary>
        private static string Rewards(int id, double value)
        {
            return id == 0 ? "[]" : List(Obj("id", id, "value", value)).ToJson();
        }

        private static int Arg(string[] args, int i)
        {
            int value;
            return args.Length > i && int.TryParse(args[i], out value) ? value : 0;
        }

        private static string Time(DateTime t)
        {
            return t.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        }
    }
}
