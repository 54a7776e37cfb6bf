// Stands in for the game server's race results: 1030 checks the client's signature, enters the score in the ranking, adds exp and uses up the power-ups.
using System;
using System.Security.Cryptography;
using System.Text;

namespace Server
{
    public partial class GameServer
    {
        private void AddRunHandlers()
        {
            Handlers[1030] = RunResult;
        }

        // 1030 {Energy*, Distance, Exp, UserId, Use*PowerupCount, Score, startTime, endTime, CarId, Timestamp, signMD5}: Result 1 kept, 0 bad signature
        private void RunResult(Request r, BodyWriter w)
        {
            User u = UserOf(r);
            string signed = "Energy=" + r.Str("Energy") + "&EnergyWind=" + r.Str("EnergyWind") + "&EnergyFire=" + r.Str("EnergyFire")
                + "&EnergyThunder=" + r.Str("EnergyThunder") + "&EnergyIce=" + r.Str("EnergyIce") + "&Distance=" + r.Str("Distance")
                + "&Exp=" + r.Str("Exp") + "&UserId=" + r.Str("UserId") + "&UsePickupPowerupCount=" + r.Str("UsePickupPowerupCount")
                + "&UseSpeedUpHitPowerupCount=" + r.Str("UseSpeedUpHitPowerupCount") + "&Score=" + r.Str("Score")
                + "&startTime=" + r.Str("startTime") + "&endTime=" + r.Str("endTime") + "&CarId=" + r.Str("CarId") + "&timestamp=" + r.Str("Timestamp");
            string md5 = Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(signed))).ToLowerInvariant();
            if (md5 != r.Str("signMD5") || r.Int("UserId") != u.UserId)
            {
                w.Int(0);
                return;
            }
            RecordScore(u, EndlessRanking, r.Int("Score"));
            u.Exp += r.Int("Exp");
            UsePowerups(u, SpeedUpHitPowerup, r.Int("UseSpeedUpHitPowerupCount"));
            UsePowerups(u, PickupPowerup, r.Int("UsePickupPowerupCount"));
            w.Int(1);
        }

        private static void UsePowerups(User u, int itemId, int used)
        {
            int have;
            if (used > 0 && u.Items.TryGetValue(itemId, out have))
            {
                u.Items[itemId] = Math.Max(0, have - used);
            }
        }
    }
}
