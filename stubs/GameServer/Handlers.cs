// Stand-in for the game's server: one handler per URL key (HttpURLManager's key with '_' as '/'),
// answering in the shapes HttpManager and the panels read. Login calls answer flat fields, game
// calls {code, msg, data}. A request's fields (task types, prop ids, withdraw tier, user name) are
// the plain data the game printed for it, which the engine stand-in sends in a header (nothing is
// decrypted); the handlers answer from them, the URL and the player's state. Players are found by
// the user name the login calls send, then by their token, and kept in the players file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using LitJson;

namespace GameServer
{
    public class Handlers
    {
        private readonly object sync = new object();
        private readonly Random random = new Random();
        private readonly Dictionary<string, Func<string[], JsonData>> routes;
        private static readonly string[] LoginKeys = { "user_find", "user_register", "user_token", "user_auth" };
        private static readonly JsonSerializerOptions FileFormat = new JsonSerializerOptions { IncludeFields = true };
        private readonly string store;
        private Dictionary<string, Player> players = new Dictionary<string, Player>();
        /// <summary>The request being answered: its player (null if none) and its fields.</summary>
        private Player player;
        private JsonData fields;

        /// <summary>Where the placeholder avatar is served: http://127.0.0.1:port.</summary>
        public string BaseUrl = "";

        public Handlers(string store)
        {
            this.store = store;
            if (store != null && File.Exists(store))
            {
                players = JsonSerializer.Deserialize<Dictionary<string, Player>>(File.ReadAllText(store), FileFormat);
            }
            routes = new Dictionary<string, Func<string[], JsonData>>
            {
                { "user_find", UserFind }, { "user_register", UserRegister }, { "user_token", UserToken },
                { "user_auth", UserAuth }, { "user_info", UserInfo }, { "user_ping", a => Ok(null) },
                { "game_info", GameInfo }, { "update_vitality", UpdateVitality }, { "game_config", a => Ok(Catalog.ConfigText()) },
                { "withdraw_list", a => Ok(Payouts()) },
                { "withdraw_create", WithdrawCreate }, { "findWithdraw", FindWithdraw },
                { "prizeInfo_info", PrizeInfo }, { "prizeInfo_prizewinning", PrizeWinning },
                { "prizeInfo_list", PrizeList }, { "prizeInfo_gain", PrizeGain },
                { "profitTaskinfo_detail", a => Ok(Profit(player.NextProfit)) }, { "profitTaskinfo_gain", ProfitGain },
                { "game_prop", GameProp }, { "user_prop", a => Ok(List(player.Props.Values.Select(PropJson))) },
                { "user_cost", UserCost }, { "user_add", UserAdd }, { "user_costPropInfo", CostPropInfo },
                { "single_battleList", SingleBattleList }, { "battle_list", BattleList },
                { "battle_scoreUpdate", a => Ok(Obj()) }, { "battle_gain", BattleGain },
                { "battle_reset", BattleReset },
                { "task_list", TaskList }, { "task_detail", TaskDetail },
                { "task_gain", TaskGain }, { "task_unGainNum", TaskUnGainNum }, { "task_checkFinishTask", CheckFinishTask },
                { "sign_list", SignList }, { "sign_gain", SignGain },
            };
        }

        /// <summary>No players: nobody registered, nothing played.</summary>
        public void Reset()
        {
            lock (sync)
            {
                players = new Dictionary<string, Player>();
                Save();
            }
        }

        /// <summary>
        /// The answer for a path split into parts, the request's printed data ("" if none) and its
        /// Authorization header; null for an unknown key.
        /// </summary>
        public JsonData Answer(string[] parts, string data, string authorization)
        {
            parts = parts.Select(Uri.UnescapeDataString).ToArray();
            lock (sync)
            {
                fields = Fields(data);
                string name = Field("userName") ?? Field("username");
                string token = Field("access_token") ?? (authorization ?? "").Replace("Bearer ", "");
                player = name != null ? players.GetValueOrDefault(name) : players.Values.FirstOrDefault(p => "tk" + p.Uuid == token);
                string key = parts.Length > 1 && routes.ContainsKey(parts[0] + "_" + parts[1]) ? parts[0] + "_" + parts[1] : parts[0];
                if (!routes.ContainsKey(key))
                {
                    return null;
                }
                if (player == null && !LoginKeys.Contains(key))
                {
                    return Fail(401, "未登录");
                }
                JsonData answer = routes[key](parts.Skip(key == parts[0] ? 1 : 2).ToArray());
                Save();
                return answer;
            }
        }

        private void Save()
        {
            if (store != null)
            {
                File.WriteAllText(store, JsonSerializer.Serialize(players, FileFormat));
            }
        }

        // ---- login (flat answers) ----

        private JsonData UserFind(string[] args)
        {
            if (player == null)
            {
                return Obj("error_code", -1, "error_msg", "用户不存在");
            }
            return Obj("uid", player.Uid, "uuid", player.Uuid, "fullName", player.FullName, "phone", "",
                "openId", player.OpenId, "imgUrl", ImgUrl());
        }

        private JsonData UserRegister(string[] args)
        {
            if (player == null)
            {
                player = new Player();
                player.Uid = random.Next(100000, 1000000).ToString();
                player.Uuid = Guid.NewGuid().ToString("N");
                player.FullName = Field("fullName") ?? "游客" + random.Next(10000000, 100000000);
                player.Box(DateTime.Now);
                players[Field("userName")] = player;
            }
            return Obj("uid", player.Uid, "uuid", player.Uuid, "fullName", player.FullName);
        }

        private JsonData UserToken(string[] args)
        {
            if (player == null)
            {
                return Obj("error", "invalid_grant", "error_description", "用户不存在");
            }
            return Obj("access_token", "tk" + player.Uuid, "token_type", "bearer", "expires_in", 86400);
        }

        private JsonData UserAuth(string[] args)
        {
            return Obj("active", player != null, "uid", player == null ? "" : player.Uid);
        }

        /// <summary>Binds the WeChat account whose openId the game sends, unless another player holds it.</summary>
        private JsonData UserInfo(string[] args)
        {
            string openId = Field("openId");
            if (players.Values.Any(p => p != player && p.OpenId == openId))
            {
                return Obj("error_code", 208, "error_msg", "该微信已绑定其他账号");
            }
            player.OpenId = openId;
            return Obj("fullName", player.FullName, "openId", player.OpenId, "imgUrl", ImgUrl());
        }

        /// <summary>A bound player's avatar: the blank image the server serves itself.</summary>
        private string ImgUrl()
        {
            return player.OpenId == "" ? "" : BaseUrl + "/avatar.png";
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

        private JsonData Payouts()
        {
            JsonData list = List();
            for (int i = player.Payouts.Count - 1; i >= 0; i--)
            {
                Payout p = player.Payouts[i];
                list.Add(Obj("id", i + 1, "choose", p.Tier, "totalAmount", p.Amount, "createTime", Time(p.Time), "payState", 0));
            }
            return list;
        }

        private JsonData FindWithdraw(string[] args)
        {
            return player.OpenId == "" ? Fail(-1, "请先绑定微信") : Ok(Obj());
        }

        private JsonData WithdrawCreate(string[] args)
        {
            int tier = Int("choose");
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
            // A tier that has tasks pays once for each claim (task_gain) of one of them.
            int[] tasks;
            if (Catalog.TierTasks.TryGetValue(tier, out tasks)
                && player.Gained.Keys.Count(id => tasks.Contains(id)) <= player.Payouts.Count(p => p.Tier == tier))
            {
                return Fail(-1, "请先完成提现任务");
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
            player.NextProfit = Math.Max(player.NextProfit, id + 1);
            return Ok(Profit(id));
        }

        // ---- props ----

        private JsonData GameProp(string[] args)
        {
            JsonData list = List(Obj("id", Catalog.BoxPropId, "name", "在线红包"));
            foreach ((int id, string name) in Catalog.Girls)
            {
                list.Add(Obj("id", id, "name", name));
            }
            return Ok(list);
        }

        /// <summary>user_cost {propId, num, propPower?, propStatus?}: spends num and propPower of the prop, sets its status.</summary>
        private JsonData UserCost(string[] args)
        {
            Prop prop = Owned(Int("propId"));
            prop.Num = Math.Max(0, prop.Num - Int("num"));
            prop.Power = Math.Max(0, prop.Power - Int("propPower"));
            prop.Status = Field("propStatus") != null ? Int("propStatus") : prop.Status;
            return Ok(PropJson(prop));
        }

        /// <summary>
        /// user_add {propId, num, propPower?, propStatus?}: adds num and propPower to the prop, sets
        /// its status; a girl new to the player comes with her full energy.
        /// </summary>
        private JsonData UserAdd(string[] args)
        {
            int id = Int("propId");
            Prop prop = Owned(id);
            if (prop == null)
            {
                prop = new Prop { Id = id, Power = Catalog.WorkerPower };
                player.Props[id] = prop;
            }
            prop.Num += Int("num");
            prop.Power += Int("propPower");
            prop.Status = Field("propStatus") != null ? Int("propStatus") : prop.Status;
            return Ok(PropJson(prop));
        }

        private Prop Owned(int id)
        {
            Prop prop;
            return id == Catalog.BoxPropId ? player.Box(DateTime.Now) : player.Props.TryGetValue(id, out prop) ? prop : null;
        }

        private JsonData CostPropInfo(string[] args)
        {
            int id = Arg(args, 0);
            Prop prop = Owned(id);
            return Ok(Obj("propId", id, "num", prop == null ? 0 : prop.Num));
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

        /// <summary>battle_list {pageNo, pageSize}: the stages of that page, pages counted from 1.</summary>
        private JsonData BattleList(string[] args)
        {
            JsonData list = List();
            int page = Int("pageNo"), size = Int("pageSize");
            for (int id = (page - 1) * size + 1; id <= page * size && id <= Catalog.StageCount; id++)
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
            string award = "[]";
            if (first)
            {
                player.LastCleared = id;
                int girl = Catalog.GirlOfStage(id);
                if (girl > 0 && !player.Props.ContainsKey(girl))
                {
                    award = Rewards(girl, 1);
                }
            }
            return Ok(Obj("battleId", id, "propsAward", award));
        }

        private JsonData BattleReset(string[] args)
        {
            player.LastCleared = Math.Max(0, Math.Min(player.LastCleared, Arg(args, 0) - 1));
            return Ok(Obj("battleId", player.LastCleared));
        }

        // ---- tasks and sign-in ----

        /// <summary>task_list {typeids}: the tasks of the asked types.</summary>
        private JsonData TaskList(string[] args)
        {
            return Ok(List(AskedTasks().Select(TaskJson)));
        }

        /// <summary>task_detail {typeids}: the player's records of the tasks of the asked types.</summary>
        private JsonData TaskDetail(string[] args)
        {
            return Ok(List(AskedTasks().Select(DetailJson)));
        }

        private IEnumerable<TaskDef> AskedTasks()
        {
            JsonData types = fields["typeids"];
            return Catalog.Tasks.Where(t => Enumerable.Range(0, types.Count).Any(i => (int)types[i] == t.Type));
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

        /// <summary>task_checkFinishTask {typeid, num}: the game's report of progress; typeid 37 counts num videos watched.</summary>
        private JsonData CheckFinishTask(string[] args)
        {
            if (Int("typeid") == 37)
            {
                player.Videos += Int("num");
            }
            return Ok(Obj());
        }

        /// <summary>sign_list: the records of the current 7-day round, newest first.</summary>
        private JsonData SignList(string[] args)
        {
            return Ok(List(player.Round(DateTime.Now).Select(t => Obj("id", player.Signs.IndexOf(t) + 1, "time", Time(t)))));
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

        /// <summary>A request's printed data as an object: JSON as it is, form fields (a=b&amp;c=d) as strings.</summary>
        private static JsonData Fields(string data)
        {
            if (data.StartsWith("{"))
            {
                return JsonMapper.ToObject(data);
            }
            JsonData form = Obj();
            foreach (string[] pair in data.Split('&', StringSplitOptions.RemoveEmptyEntries).Select(p => p.Split('=')))
            {
                form[Uri.UnescapeDataString(pair[0])] = Uri.UnescapeDataString(pair.Length > 1 ? pair[1] : "");
            }
            return form;
        }

        /// <summary>A field of the request as text, or null when it was not sent.</summary>
        private string Field(string name)
        {
            return fields.ContainsKey(name) ? fields[name].ToString() : null;
        }

        /// <summary>A number field of the request, 0 when it was not sent.</summary>
        private int Int(string name)
        {
            return Field(name) != null ? int.Parse(Field(name)) : 0;
        }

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
