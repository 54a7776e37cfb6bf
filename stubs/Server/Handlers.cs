// Stands in for the game server's logic: accounts, roles and the main-menu requests, in memory.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

namespace Server
{
    /// <summary>An account and its role; each area's file adds what it keeps of the user.</summary>
    public partial class User
    {
        public int UserId;
        public string PassportId;
        public string Password;
        public string SSKey;
        public string SessionId;
        public bool HasRole;
        public string NickName = string.Empty;
        public int Sex;
        public string City = string.Empty;
        public string Icon = "head_1";
        public int Gold = 1000;
        public int Exp;
        public int Lv = 1;
        public int EnergyWind, EnergyFire, EnergyThunder, EnergyIce;
        public int NewMailCount;
        /// <summary>0: that guide is still to do (the client keeps them as strings in PlayerPrefs).</summary>
        public int GuideFlag, GuideStep, ARGuideFlag;
        /// <summary>The package: item id to count.</summary>
        public readonly Dictionary<int, int> Items = new Dictionary<int, int>();
        /// <summary>Item ids of the cars this user has activated.</summary>
        public readonly HashSet<int> ActiveCars = new HashSet<int>();

        /// <summary>Puts that many of an item into the package.</summary>
        public void AddItem(int itemId, int count)
        {
            Items[itemId] = Items.GetValueOrDefault(itemId) + count;
        }
    }

    public partial class GameServer
    {
        /// <summary>The key the client DES-encodes passwords with.</summary>
        public const string DesKey = "YOUR_KEY";
        /// <summary>GuideID of 3002 while the account has no role (the client's GuideRoleProtocol.CreateRole).</summary>
        public const int GuideCreateRole = 1;

        public readonly List<User> Users = new List<User>();
        /// <summary>The last captcha 1080 gave; 1070 must bring it.</summary>
        public string LastCaptcha;
        /// <summary>The client version code under review: 1090 hides the shop, exchange and ranking from it.</summary>
        public int? ReviewCode;
        private int nextUserId = 10001;

        public User FindUser(string passportId)
        {
            return Users.Find(u => u.PassportId == passportId);
        }

        public User AddUser(string passportId, string password)
        {
            User u = new User { UserId = nextUserId++, PassportId = passportId, Password = password };
            Users.Add(u);
            return u;
        }

        /// <summary>The user of a request: by the head's session id, else the socket's binding.</summary>
        public User UserOf(Request r)
        {
            User u = r.Head.SessionId == null ? null : Users.Find(x => x.SessionId == r.Head.SessionId);
            u = u ?? r.Session?.User;
            if (u == null)
            {
                throw new ActionError(401, "not logged in");
            }
            return u;
        }

        public static string DecodePwd(string encoded)
        {
            try
            {
                byte[] k = Encoding.UTF8.GetBytes(DesKey);
                using (DES des = DES.Create())
                {
                    des.Key = k;
                    return Encoding.UTF8.GetString(des.DecryptCbc(Convert.FromBase64String(encoded), k, PaddingMode.PKCS7));
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        private static string NewCode(int length, string chars = "abcdefghjkmnpqrstuvwxyz23456789")
        {
            char[] c = new char[length];
            for (int i = 0; i < length; i++)
            {
                c[i] = chars[RandomNumberGenerator.GetInt32(chars.Length)];
            }
            return new string(c);
        }

        private void AddHandlers()
        {
            Handlers[1] = (r, w) => { };                 // heartbeat
            Handlers[1090] = (r, w) => w.Int(r.Int("versionCode") == ReviewCode ? 0 : 1); // show shop, exchange, ranking
            Handlers[1080] = (r, w) => w.String(LastCaptcha = NewCode(4));
            Handlers[1070] = Register;
            Handlers[3001] = PassportLogin;
            Handlers[3002] = AccessServer;
            Handlers[1005] = CreateRole;
            Handlers[1008] = UserInfo;
            Handlers[2008] = SaveGuideFlags;
            AddVersionHandlers();
            AddProfileHandlers();
            AddShopHandlers();
            AddCarBarnHandlers();
            AddSocialHandlers();
            AddRewardHandlers();
            AddRunHandlers();
        }

        // 1070 {PassportID, Password (DES), Captcha}: result 0 ok, 1 taken, 2 wrong captcha, 3 empty
        private void Register(Request r, BodyWriter w)
        {
            string id = r.Str("PassportID"), pwd = DecodePwd(r.Str("Password"));
            if (LastCaptcha == null || r.Str("Captcha") != LastCaptcha) w.Int(2);
            else if (string.IsNullOrEmpty(id) || string.IsNullOrEmpty(pwd)) w.Int(3);
            else if (FindUser(id) != null) w.Int(1);
            else
            {
                AddUser(id, pwd);
                LastCaptcha = null;
                w.Int(0);
            }
        }

        // 3001 {PassportId, Password (DES), ...}: loginflag, then the servers to use
        private void PassportLogin(Request r, BodyWriter w)
        {
            User u = FindUser(r.Str("PassportId"));
            if (u == null || u.Password != DecodePwd(r.Str("Password")))
            {
                w.Int(0);
                return;
            }
            u.SSKey = NewCode(16);
            w.Int(1).Int(u.UserId).String(u.SSKey).String("127.0.0.1").Int(1).Int(1)
                .String("127.0.0.1:" + SocketPort).Int(1).Int(1);
        }

        // 3002 {Pid, Pwd (DES), UserId, SSKey, ...}: loginflag, SessionID, UserID, GuideID, SSKey
        private void AccessServer(Request r, BodyWriter w)
        {
            User u = FindUser(r.Str("Pid"));
            int userId = r.Int("UserId");
            if (u == null || u.Password != DecodePwd(r.Str("Pwd")) || u.SSKey == null || u.SSKey != r.Str("SSKey") || (userId != 0 && userId != u.UserId))
            {
                w.Int(0);
                return;
            }
            u.SessionId = Guid.NewGuid().ToString("N");
            if (r.Session != null)
            {
                r.Session.User = u;
            }
            w.Int(1).String(u.SessionId).Int(u.UserId).Int(u.HasRole ? 0 : GuideCreateRole).String(u.SSKey);
        }

        // 1005 {UserName, Sex, City, SSKey}: result 0 ok, 1 name not 1..12 characters, 2 name taken
        private void CreateRole(Request r, BodyWriter w)
        {
            User u = UserOf(r);
            if (r.Str("SSKey") != u.SSKey)
            {
                throw new ActionError(403, "bad SSKey");
            }
            string name = (r.Str("UserName") ?? string.Empty).Trim();
            if (name.Length < 1 || name.Length > 12) w.Int(1);
            else if (Users.Exists(x => x != u && x.HasRole && x.NickName == name)) w.Int(2);
            else
            {
                u.HasRole = true;
                u.NickName = name;
                u.Sex = r.Int("Sex");
                u.City = r.Str("City") ?? string.Empty;
                w.Int(0);
            }
        }

        // 2008 {GuideFlag, GuideStep, ARGuideFlag}: the guide flags the client keeps, stored; empty reply
        private void SaveGuideFlags(Request r, BodyWriter w)
        {
            User u = UserOf(r);
            u.GuideFlag = r.Int("GuideFlag");
            u.GuideStep = r.Int("GuideStep");
            u.ARGuideFlag = r.Int("ARGuideFlag");
        }

        // 1008: the player's profile, in Action1008's order
        private void UserInfo(Request r, BodyWriter w)
        {
            User u = UserOf(r);
            w.Int(u.UserId).String(u.NickName).Int(u.Sex).String(u.City).String(u.Icon)
                .Int(u.Gold).Int(u.Exp).Int(u.Lv)
                .Int(u.EnergyWind).Int(u.EnergyFire).Int(u.EnergyThunder).Int(u.EnergyIce)
                .Int(u.NewMailCount).Int(u.GuideFlag).Int(u.GuideStep).Int(u.ARGuideFlag);
        }
    }
}
