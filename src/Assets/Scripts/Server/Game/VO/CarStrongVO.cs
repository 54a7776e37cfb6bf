/*
 * Groups three upgradable car stats (ult time, ult speed and RasieTotal). Each stat has a current
 * level and value, plus the next level, the next value and that step's price. These are plain
 * properties, and nothing checks that a level matches its value.
 */
namespace Assets.Scripts.Server.Game.VO
{
    /// <summary>
    /// 赛车强化信息（7050）
    /// </summary>
    public class CarStrongVO
    {
        public int UltTimeLv { get; set; }
        public float UltTime { get; set; }
        public int NextUltTimeLv { get; set; }
        public float NextUltTime { get; set; }
        public int NextUltTimePrice { get; set; }
        public int UltSpeedLv { get; set; }
        public float UltSpeed { get; set; }
        public int NextUltSpeedLv { get; set; }
        public float NextUltSpeed { get; set; }
        public int NextUltSpeedPrice { get; set; }
        public int RasieTotalLv { get; set; }
        public float RasieTotal { get; set; }
        public int NextRasieTotalLv { get; set; }
        public float NextRasieTotal { get; set; }
        public int NextRasieTotalPrice { get; set; }
    }
}
