// Stand-in for the game's server: the one player's state, kept in memory, and the rules that
// derive from it (energy regained over time, player level, task progress, daily box claims).
using System;
using System.Collections.Generic;
using System.Linq;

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
        public bool Registered;
        public string Uid = "";
        public string Uuid = "";
        public string FullName = "";
        public string OpenId = "";
        public DateTime Created = DateTime.Now;

        public double Income;
        public bool IsWithdraw;
        public int LastCleared;
        public int Clears;
        /// <summary>Rewarded ads watched, counted by the red envelopes claimed after them.</summary>
        public int Videos;
        public readonly List<DateTime> Signs = new List<DateTime>();
        public readonly Dictionary<int, DateTime> Gained = new Dictionary<int, DateTime>();
        public readonly SortedDictionary<int, Prop> Props = new SortedDictionary<int, Prop>();
        /// <summary>Girl rescued by the last first clear, added by the next user_add.</summary>
        public int PendingGirl;
        public int NextProfit = 1;
        public readonly List<Draw> Draws = new List<Draw>();
        public readonly List<Payout> Payouts = new List<Payout>();
        /// <summary>Withdraw tier of the tier task gained just before a withdraw_create.</summary>
        public int TierHint;
        /// <summary>The last task_list/task_detail call: "", "panel list", "list", "panel detail" or "detail".</summary>
        public string LastTask = "";
        /// <summary>Chain details (not a panel's) since the last task_list.</summary>
        public int TaskRun;
        /// <summary>A chain detail answered the first half of a pair and the next one answers the second.</summary>
        public bool PairOpen;

        private int vitality = Catalog.MaxVitality;
        private DateTime vitalityTime = DateTime.Now;
        private string boxDate = "";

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

        /// <summary>Helper girls (props 200-299), highest id first as the worker panel lists them.</summary>
        public IEnumerable<Prop> Girls()
        {
            return Props.Values.Where(p => p.Id >= 200 && p.Id < 300).Reverse();
        }
    }
}
