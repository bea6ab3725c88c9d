// Stand-in for the game's server: a player's state (saved with the others in the server's players
// file) and the rules that derive from it (energy regained over time, player level, task progress,
// daily box claims, the current sign-in round).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;

namespace GameServer
{
    public class Prop
    {
        public int Id;
        public int Num;
        public int Power;
        /// <summary>Helper girls: 0 idle, 1 working (reward waiting).</summary>
        public int Status;
    }

    public class Draw
    {
        public int Id;
        public int Prize;
        public DateTime Time;
        public bool Gained;
    }

    public class Payout
    {
        public int Tier;
        public double Amount;
        public DateTime Time;
    }

    public class Player
    {
        public string Uid = "";
        public string Uuid = "";
        public string FullName = "";
        public string OpenId = "";
        public DateTime Created = DateTime.Now;

        public double Income;
        public bool IsWithdraw;
        public int LastCleared;
        public int Clears;
        /// <summary>Rewarded ads watched, as the game reports them (task_checkFinishTask, type 37).</summary>
        public int Videos;
        public List<DateTime> Signs = new List<DateTime>();
        public Dictionary<int, DateTime> Gained = new Dictionary<int, DateTime>();
        public SortedDictionary<int, Prop> Props = new SortedDictionary<int, Prop>();
        public int NextProfit = 1;
        public List<Draw> Draws = new List<Draw>();
        public List<Payout> Payouts = new List<Payout>();

        [JsonInclude] private int vitality = Catalog.MaxVitality;
        [JsonInclude] private DateTime vitalityTime = DateTime.Now;
        [JsonInclude] private string boxDate = "";

        public int Level
        {
            get { return 1 + LastCleared / 7; }
        }

        /// <summary>Energy, one regained per config interval up to the cap.</summary>
        public int Vitality(DateTime now)
        {
            long step = TimeSpan.FromMinutes(Catalog.IntervalMinutes).Ticks;
            if (vitality >= Catalog.MaxVitality)
            {
                vitalityTime = now;
                return vitality;
            }
            long gained = (now - vitalityTime).Ticks / step;
            if (gained > 0)
            {
                vitality = (int)Math.Min(Catalog.MaxVitality, vitality + gained);
                vitalityTime = vitalityTime.AddTicks(gained * step);
            }
            return vitality;
        }

        public int SpendVitality(DateTime now)
        {
            if (Vitality(now) > 0)
            {
                vitality--;
            }
            return vitality;
        }

        public void Credit(double value)
        {
            Income = Math.Round(Income + value, 2);
        }

        public int Progress(TaskDef task)
        {
            switch (task.Kind)
            {
                case "sign": return Signs.Count;
                case "stage": return Clears;
                case "video": return Videos;
                default: return Level;
            }
        }

        /// <summary>The online red-envelope box: its claims start again each day.</summary>
        public Prop Box(DateTime now)
        {
            Prop box;
            if (!Props.TryGetValue(Catalog.BoxPropId, out box))
            {
                box = new Prop { Id = Catalog.BoxPropId };
                Props[box.Id] = box;
            }
            string today = now.ToString("yyyy-MM-dd");
            if (boxDate != today)
            {
                boxDate = today;
                box.Num = Catalog.BoxClaimsPerDay;
            }
            return box;
        }

        /// <summary>
        /// Sign-ins of the current 7-day round, newest first: after the 7th a new round starts the
        /// next day (the day of the 7th still shows the full round).
        /// </summary>
        public IEnumerable<DateTime> Round(DateTime now)
        {
            int today = Signs.Count > 0 && Signs[Signs.Count - 1].Date == now.Date ? 1 : 0;
            return Signs.Skip((Signs.Count - today) / 7 * 7).Reverse();
        }
    }
}
