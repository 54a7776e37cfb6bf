/*
 * Repeats one block of seven properties for each of four task lines: Gold, ActiveCar, Score and
 * Sign. Each block holds the current level, a progress text, a level icon id and a status, then
 * the next level with its description and gold award. The Rate, IconID and Desc fields are strings
 * and the rest are ints, and nothing here computes or checks them. The Gold block's award is named
 * NGoldAward, while the other three blocks use GoldAward after their prefix.
 */
namespace Assets.Scripts.Server.Game.VO
{
    /// <summary>
    /// 四项任务的当前等级、进度与下一级（8100）
    /// </summary>
    public class UserTaskVO
    {
        public int GoldLv { get; set; }
        public string GoldRate { get; set; }
        public string GoldLvIconID { get; set; }
        public int GoldLvStatus { get; set; }
        public int NGoldLv { get; set; }
        public string NGoldDesc { get; set; }
        public int NGoldAward { get; set; }

        public int ActiveCarLv { get; set; }
        public string ActiveCarRate { get; set; }
        public string ActiveCarLvIconID { get; set; }
        public int ActiveCarLvStatus { get; set; }
        public int NActiveCarLv { get; set; }
        public string NActiveCarDesc { get; set; }
        public int NActiveCarGoldAward { get; set; }

        public int ScoreLv { get; set; }
        public string ScoreRate { get; set; }
        public string ScoreLvIconID { get; set; }
        public int ScoreLvStatus { get; set; }
        public int NScoreLv { get; set; }
        public string NScoreDesc { get; set; }
        public int NScoreGoldAward { get; set; }

        public int SignLv { get; set; }
        public string SignRate { get; set; }
        public string SignLvIconID { get; set; }
        public int SignLvStatus { get; set; }
        public int NSignLv { get; set; }
        public string NSignDesc { get; set; }
        public int NSignGoldAward { get; set; }
    }
}
