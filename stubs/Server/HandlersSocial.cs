// Stands in for the game server's social side: friends, mail between users, and the rankings.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Server
{
    public partial class User
    {
        /// <summary>User ids of this user's friends, in the order they were added.</summary>
        public readonly List<int> Friends = new List<int>();
        /// <summary>The scores this user posted (9202, the run's end).</summary>
        public readonly List<ScoreRecord> Scores = new List<ScoreRecord>();

        /// <summary>The best score of the user's runs, on the endless board.</summary>
        public int BestScore
        {
            get { return Scores.Where(s => s.RankingType == GameServer.EndlessRanking).Select(s => s.Score).DefaultIfEmpty().Max(); }
        }
    }

    /// <summary>A score posted to a ranking.</summary>
    public class ScoreRecord
    {
        public int RankingType;
        public int Score;
        public DateTime Time;
    }

    /// <summary>A mail between two users; each end can delete it from its own list.</summary>
    public class Mail
    {
        public int MailId;
        public int MailType;
        public User From;
        public User To;
        public string Title;
        public string Content;
        public DateTime SendDate;
        public bool IsRead;
        public bool DeletedByFrom, DeletedByTo;

        public bool SeenBy(User u)
        {
            return (From == u && !DeletedByFrom) || (To == u && !DeletedByTo);
        }
    }

    public partial class GameServer
    {
        public const int MaxFriendCount = 100;
        /// <summary>Players 2006 recommends at a time.</summary>
        public const int RecommendCount = 6;
        public const int MailPageSize = 20;
        /// <summary>The ranking type of the gold board, ranked by the users' gold rather than posted scores.</summary>
        public const int EndlessRanking = 1, GoldRanking = 3;

        public readonly List<Mail> Mails = new List<Mail>();
        private int nextMailId = 1;

        /// <summary>The player (an account with a role) of that user id, or null.</summary>
        public User Player(int userId)
        {
            return Users.Find(u => u.UserId == userId && u.HasRole);
        }

        public void RecordScore(User u, int rankingType, int score)
        {
            u.Scores.Add(new ScoreRecord { RankingType = rankingType, Score = score, Time = DateTime.Now });
        }

        private void AddSocialHandlers()
        {
            Handlers[9101] = FriendList;
            Handlers[2006] = RecommendPlayers;
            Handlers[9102] = FindPlayer;
            Handlers[9103] = AddFriend;
            Handlers[9104] = RemoveFriend;
            Handlers[2005] = MailViewed;
            Handlers[9110] = MailList;
            Handlers[9111] = SendMail;
            Handlers[9112] = DeleteMail;
            Handlers[9201] = Ranking;
            Handlers[9202] = (r, w) => RecordScore(UserOf(r), r.Int("RankingType"), r.Int("Score"));
        }

        // 9101: UserID, MaxFriendCount, FriendCount, [friendID, name, icon, gold, active cars, lv]
        private void FriendList(Request r, BodyWriter w)
        {
            User u = UserOf(r);
            List<User> friends = u.Friends.Select(Player).Where(f => f != null).ToList();
            w.Int(u.UserId).Int(MaxFriendCount).Int(friends.Count);
            foreach (User f in friends)
            {
                w.Record(x => x.String(f.UserId.ToString()).String(f.NickName).String(f.Icon).Int(f.Gold).Int(f.ActiveCars.Count).Int(f.Lv));
            }
        }

        private static void WritePlayers(BodyWriter w, List<User> players)
        {
            w.Int(players.Count);
            foreach (User p in players)
            {
                w.Record(x => x.String(p.UserId.ToString()).String(p.NickName).String(p.Icon));
            }
        }

        // 2006: FriendCount, then a random few other players who are not yet friends
        private void RecommendPlayers(Request r, BodyWriter w)
        {
            User u = UserOf(r);
            List<User> others = Users.Where(x => x.HasRole && x != u && !u.Friends.Contains(x.UserId)).ToList();
            w.Int(u.Friends.Count);
            WritePlayers(w, others.OrderBy(x => Random.Shared.Next()).Take(RecommendCount).ToList());
        }

        // 9102 {FriendID}: status "HAS" when already a friend, else "OK"/"NONE", then the player found
        private void FindPlayer(Request r, BodyWriter w)
        {
            User u = UserOf(r);
            int id = r.Int("FriendID");
            User found = Player(id);
            if (u.Friends.Contains(id)) w.String("HAS").Int(0);
            else if (found == null || found == u) w.String("NONE").Int(0);
            else
            {
                w.String("OK");
                WritePlayers(w, new List<User> { found });
            }
        }

        // 9103 {FriendID}: adds that player; a refusal is an error status
        private void AddFriend(Request r, BodyWriter w)
        {
            User u = UserOf(r);
            User friend = Player(r.Int("FriendID"));
            if (friend == null || friend == u) throw new ActionError(404, "no such player");
            if (u.Friends.Contains(friend.UserId)) throw new ActionError(409, "already a friend");
            if (u.Friends.Count >= MaxFriendCount) throw new ActionError(403, "friend list full");
            u.Friends.Add(friend.UserId);
        }

        // 9104 {FriendID}: removes that friend; a refusal is an error status
        private void RemoveFriend(Request r, BodyWriter w)
        {
            if (!UserOf(r).Friends.Remove(r.Int("FriendID"))) throw new ActionError(404, "not a friend");
        }

        // 2005: the user has looked at the mailbox: no new mail, received mail read
        private void MailViewed(Request r, BodyWriter w)
        {
            User u = UserOf(r);
            u.NewMailCount = 0;
            Mails.Where(m => m.To == u).ToList().ForEach(m => m.IsRead = true);
        }

        // 9110 {PageIndex}: Count, PageCount, n, [MailID, MailType, UserId, From, FromName, To, ToName, Title, Content, SendDate, IsRead], newest first
        private void MailList(Request r, BodyWriter w)
        {
            User u = UserOf(r);
            List<Mail> mails = Mails.Where(m => m.SeenBy(u)).OrderByDescending(m => m.MailId).ToList();
            List<Mail> page = mails.Skip(r.Int("PageIndex") * MailPageSize).Take(MailPageSize).ToList();
            w.Int(mails.Count).Int((mails.Count + MailPageSize - 1) / MailPageSize).Int(page.Count);
            foreach (Mail m in page)
            {
                w.Record(x => x.String(m.MailId.ToString()).Int(m.MailType).Int(u.UserId).Int(m.From.UserId).String(m.From.NickName)
                    .Int(m.To.UserId).String(m.To.NickName).String(m.Title).String(m.Content).Date(m.SendDate).Bool(m.IsRead));
            }
        }

        // 9111 {ToUserID, ToUserName, Content, MailType}: Result 1 sent, 0 no such player
        private void SendMail(Request r, BodyWriter w)
        {
            User u = UserOf(r);
            User to = Player(r.Int("ToUserID"));
            if (to == null)
            {
                w.Int(0);
                return;
            }
            string content = r.Str("Content") ?? string.Empty;
            Mails.Add(new Mail
            {
                MailId = nextMailId++, MailType = r.Int("MailType"), From = u, To = to,
                Title = content.Length > 10 ? content.Substring(0, 10) : content, Content = content, SendDate = DateTime.Now
            });
            to.NewMailCount++;
            w.Int(1);
        }

        // 9112 {MailID}: Result 1 when that mail of the user's is deleted from the user's list, else 0
        private void DeleteMail(Request r, BodyWriter w)
        {
            User u = UserOf(r);
            Mail mail = Mails.Find(m => m.MailId == r.Int("MailID") && m.SeenBy(u));
            if (mail == null)
            {
                w.Int(0);
                return;
            }
            if (mail.From == u) mail.DeletedByFrom = true;
            if (mail.To == u) mail.DeletedByTo = true;
            w.Int(1);
        }

        // 9201 {RankingType, PageIndex, PageSize, UserId, city, timeType}: count, the user's place (0 unranked),
        // [RankingType, UserId, NickName, Icon, Score, CarCount]; gold ranks the users' gold, other types their best posted score
        private void Ranking(Request r, BodyWriter w)
        {
            int type = r.Int("RankingType"), pageSize = r.Int("PageSize");
            string city = r.Str("city"), timeType = r.Str("timeType");
            DateTime since = timeType == "Week" ? DateTime.Today.AddDays(-(((int)DateTime.Today.DayOfWeek + 6) % 7))
                : timeType == "Month" ? new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1) : DateTime.MinValue;
            var board = Users.Where(u => u.HasRole && (city == "All" || u.City == city))
                .Select(u => new
                {
                    User = u,
                    Scores = u.Scores.Where(s => s.RankingType == type && s.Time >= since).Select(s => s.Score).ToList()
                })
                .Where(e => type == GoldRanking || e.Scores.Count > 0)
                .Select(e => new { e.User, Score = type == GoldRanking ? e.User.Gold : e.Scores.Max() })
                .OrderByDescending(e => e.Score).ThenBy(e => e.User.UserId).ToList();
            var page = board.Skip(r.Int("PageIndex") * pageSize).Take(pageSize).ToList();
            w.Int(page.Count).Int(board.FindIndex(e => e.User.UserId == r.Int("UserId")) + 1);
            foreach (var e in page)
            {
                w.Record(x => x.Int(type).String(e.User.UserId.ToString()).String(e.User.NickName).String(e.User.Icon).Int(e.Score).Int(e.User.ActiveCars.Count));
            }
        }
    }
}
