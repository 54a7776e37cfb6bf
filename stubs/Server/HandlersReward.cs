// Stands in for the game server's daily rewards: the week's sign-in, the four task tracks and the lottery wheel.
using System;
using System.Collections.Generic;

namespace Server
{
    public partial class User
    {
        /// <summary>The days this user signed in.</summary>
        public readonly HashSet<DateTime> SignInDays = new HashSet<DateTime>();
        /// <summary>Task levels claimed, by task type (1 gold, 2 active cars, 3 score, 4 sign-in).</summary>
        public readonly int[] TaskLevels = new int[5];
        /// <summary>Free lottery draws used on LotteryDay.</summary>
        public DateTime LotteryDay;
        public int LotteryDrawsUsed;
    }

    /// <summary>What a sign-in day or a lottery slot gives: gold, or a count of a catalogue item into the package.</summary>
    public class DailyReward
    {
        public string Name;
        public int Gold;
        public int ItemId;
        public int Count;
        /// <summary>The image's name under /images/ on the HTTP port.</summary>
        public string Image;
        /// <summary>A lottery slot's weight in a draw.</summary>
        public int Weight;
    }

    /// <summary>A task track: the goal and the gold award of each level, and the user's progress towards them.</summary>
    public class TaskTrack
    {
        public string Desc;
        public int[] Goals;
        public int[] Awards;
        public Func<User, int> Progress;
    }

    public partial class GameServer
    {
        /// <summary>Today's date (the sign-in week and the free draws follow it).</summary>
        public Func<DateTime> Today = () => DateTime.Today;
        /// <summary>Free lottery draws a user has each day; 0 turns the lottery off (2009 answers 0).</summary>
        public int LotteryFreeDraws;
        /// <summary>Gold a paid draw costs.</summary>
        public const int LotteryPrice = 100;

        private static readonly byte[] BlankPng = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAAC0lEQVR4nGNgAAIAAAUAAXpeqz8AAAAASUVORK5CYII=");

        /// <summary>The sign-in reward of each weekday, Monday first.</summary>
        public static readonly DailyReward[] SignInRewards =
        {
            ItemReward(SpeedUpHitPowerup, 1, "signin_1"),
            ItemReward(PickupPowerup, 1, "signin_2"),
            ItemReward(SpeedUpHitPowerup, 2, "signin_3"),
            ItemReward(PickupPowerup, 2, "signin_4"),
            ItemReward(SpeedUpHitPowerup, 3, "signin_5"),
            ItemReward(PickupPowerup, 3, "signin_6"),
            ItemReward(SpeedUpHitPowerup, 5, "signin_7"),
        };

        /// <summary>The wheel's five slots, in the order of the client's wheel table (LotteryTops 0 to 4).</summary>
        public static readonly DailyReward[] LotteryPrizes =
        {
            new DailyReward { Name = "100晶钻", Gold = 100, Image = "lottery_gold100", Weight = 30 },
            ItemReward(SpeedUpHitPowerup, 1, "lottery_speedup", 30),
            ItemReward(PickupPowerup, 1, "lottery_pickup", 25),
            new DailyReward { Name = "500晶钻", Gold = 500, Image = "lottery_gold500", Weight = 10 },
            ItemReward(5101, 1, "lottery_car", 5),
        };

        /// <summary>Task types 1 to 4.</summary>
        public static readonly TaskTrack[] TaskTracks =
        {
            null,
            new TaskTrack { Desc = "拥有{0}晶钻", Goals = new[] { 2000, 5000, 10000, 50000 }, Awards = new[] { 100, 200, 500, 1000 }, Progress = u => u.Gold },
            new TaskTrack { Desc = "激活{0}辆赛车", Goals = new[] { 1, 3, 6, 10 }, Awards = new[] { 200, 400, 800, 1500 }, Progress = u => u.ActiveCars.Count },
            new TaskTrack { Desc = "单局得分达到{0}", Goals = new[] { 5000, 20000, 100000, 500000 }, Awards = new[] { 100, 300, 800, 2000 }, Progress = u => u.BestScore },
            new TaskTrack { Desc = "累计签到{0}天", Goals = new[] { 1, 7, 15, 30 }, Awards = new[] { 100, 300, 600, 1200 }, Progress = u => u.SignInDays.Count },
        };

        private static DailyReward ItemReward(int itemId, int count, string image, int weight = 0)
        {
            return new DailyReward { Name = Item(itemId).Name + (count > 1 ? "×" + count : ""), ItemId = itemId, Count = count, Image = image, Weight = weight };
        }

        private void AddRewardHandlers()
        {
            foreach (DailyReward reward in SignInRewards) Files["/images/" + reward.Image + ".png"] = BlankPng;
            foreach (DailyReward reward in LotteryPrizes) Files["/images/" + reward.Image + ".png"] = BlankPng;
            Handlers[8001] = SignInWeek;
            Handlers[8002] = SignInToday;
            Handlers[8100] = TaskDetail;
            Handlers[8101] = TaskClaim;
            Handlers[2009] = LotteryConfig;
            Handlers[2010] = LotteryDraw;
        }

        private string ImageUrl(DailyReward reward)
        {
            return "http://127.0.0.1:" + HttpPort + "/images/" + reward.Image + ".png";
        }

        private void Give(User u, DailyReward reward)
        {
            u.Gold += reward.Gold;
            if (reward.ItemId != 0)
            {
                u.AddItem(reward.ItemId, reward.Count);
            }
        }

        /// <summary>Monday 1 to Sunday 7.</summary>
        private static int DayOfWeek(DateTime day)
        {
            return ((int)day.DayOfWeek + 6) % 7 + 1;
        }

        // 8001: signed today, today's weekday, then the week's days: ID, Week, ImgID, SignInStatus
        // (0 missed, 1 to sign today, 2 signed today, 3 signed, 4 to come), PackItems ("item:count")
        private void SignInWeek(Request r, BodyWriter w)
        {
            User u = UserOf(r);
            DateTime today = Today().Date;
            int todayWeek = DayOfWeek(today);
            w.Bool(u.SignInDays.Contains(today)).Int(todayWeek).Int(7);
            for (int week = 1; week <= 7; week++)
            {
                DateTime day = today.AddDays(week - todayWeek);
                bool signed = u.SignInDays.Contains(day);
                int status = week < todayWeek ? (signed ? 3 : 0) : week == todayWeek ? (signed ? 2 : 1) : 4;
                DailyReward reward = SignInRewards[week - 1];
                w.Record(x => x.Int(week).Int(week).String(ImageUrl(reward)).Int(status).String(reward.ItemId + ":" + reward.Count));
            }
        }

        // 8002: Result 1 signed today and the day's reward given, 2 already signed today
        private void SignInToday(Request r, BodyWriter w)
        {
            User u = UserOf(r);
            DateTime today = Today().Date;
            if (!u.SignInDays.Add(today))
            {
                w.Int(2);
                return;
            }
            Give(u, SignInRewards[DayOfWeek(today) - 1]);
            w.Int(1);
        }

        // 8100: for gold, active cars, score, sign-in: Lv, Rate "done/goal", LvIconID, LvStatus (0 goal not met,
        // 1 to claim, 2 all levels claimed), next Lv, next level's description, next level's award
        private void TaskDetail(Request r, BodyWriter w)
        {
            User u = UserOf(r);
            for (int type = 1; type <= 4; type++)
            {
                TaskTrack track = TaskTracks[type];
                int lv = u.TaskLevels[type];
                int next = Math.Min(lv, track.Goals.Length - 1);
                int goal = track.Goals[next];
                w.Int(lv).String(Math.Min(track.Progress(u), goal) + "/" + goal).String("AWARD" + lv).Int(TaskStatus(u, type))
                    .Int(next + 1).String(string.Format(track.Desc, goal)).Int(track.Awards[next]);
            }
        }

        private static int TaskStatus(User u, int type)
        {
            TaskTrack track = TaskTracks[type];
            int lv = u.TaskLevels[type];
            if (lv >= track.Goals.Length) return 2;
            return track.Progress(u) >= track.Goals[lv] ? 1 : 0;
        }

        // 8101 {TaskType 1-4}: Result 1 the level's award given and the next level open, 2 nothing to claim
        private void TaskClaim(Request r, BodyWriter w)
        {
            User u = UserOf(r);
            int type = r.Int("TaskType");
            if (type < 1 || type > 4 || TaskStatus(u, type) != 1)
            {
                w.Int(2);
                return;
            }
            u.Gold += TaskTracks[type].Awards[u.TaskLevels[type]];
            u.TaskLevels[type]++;
            w.Int(1);
        }

        private int LotteryRemain(User u)
        {
            if (u.LotteryDay != Today().Date)
            {
                u.LotteryDay = Today().Date;
                u.LotteryDrawsUsed = 0;
            }
            return LotteryFreeDraws - u.LotteryDrawsUsed;
        }

        // 2009: result 1 while the user has free draws today, then the draws left, the wheel's name, the free
        // draws a day, and the five prizes' names, image URLs, codes and weights; else result 0
        private void LotteryConfig(Request r, BodyWriter w)
        {
            User u = UserOf(r);
            int remain = LotteryRemain(u);
            if (remain <= 0)
            {
                w.Int(0);
                return;
            }
            w.Int(1).Int(remain).String("幸运大转盘").Int(LotteryFreeDraws);
            foreach (DailyReward prize in LotteryPrizes) w.String(prize.Name);
            foreach (DailyReward prize in LotteryPrizes) w.String(ImageUrl(prize));
            foreach (DailyReward prize in LotteryPrizes) w.String(PrizeCode(prize));
            foreach (DailyReward prize in LotteryPrizes) w.Int(prize.Weight);
        }

        private static string PrizeCode(DailyReward prize)
        {
            return prize.ItemId != 0 ? prize.ItemId + ":" + prize.Count : "gold:" + prize.Gold;
        }

        // 2010 {LotteryType 0 free / 1 paid, LotteryTimes 1 or 10}: the free draws left, then one record a draw:
        // LotteryTops (the slot, 0 to 4), LotteryType, the prize's name, code and image URL. No records when the
        // free draws or the gold do not cover the draws.
        private void LotteryDraw(Request r, BodyWriter w)
        {
            User u = UserOf(r);
            int type = r.Int("LotteryType"), times = r.Int("LotteryTimes");
            int remain = LotteryRemain(u);
            bool covered = times == 1 || times == 10;
            if (type == 0) covered = covered && times <= remain;
            else covered = covered && type == 1 && u.Gold >= LotteryPrice * times;
            if (!covered)
            {
                w.Int(remain).Int(0);
                return;
            }
            if (type == 0) u.LotteryDrawsUsed += times;
            else u.Gold -= LotteryPrice * times;
            w.Int(LotteryRemain(u)).Int(times);
            int total = 0;
            foreach (DailyReward prize in LotteryPrizes) total += prize.Weight;
            for (int i = 0; i < times; i++)
            {
                int pick = Random.Shared.Next(total), top = 0;
                while (pick >= LotteryPrizes[top].Weight) pick -= LotteryPrizes[top++].Weight;
                DailyReward prize = LotteryPrizes[top];
                Give(u, prize);
                w.Record(x => x.Int(top).Int(type).String(prize.Name).String(PrizeCode(prize)).String(ImageUrl(prize)));
            }
        }
    }
}
