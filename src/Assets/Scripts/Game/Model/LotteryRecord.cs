using System;

namespace Assets.Scripts.Game.Model
{
    /// <summary>
    /// One draw result for one user. It copies the prize name, type, code and image link, so the
    /// record stands without the configuration.
    /// </summary>
    class LotteryRecord
    {
        public LotteryRecord()
        {

        }

        /// <summary>
        /// ID自增
        /// </summary>
        public string ID { get; set; }

        /// <summary>
        /// 用户ID
        /// </summary>
        public int UserId { get; set; }

        /// <summary>
        /// 抽奖日期
        /// </summary>
        public DateTime LotteryTime { get; set; }

        /// <summary>
        /// 抽奖次数
        /// </summary>
        public int LotteryTops { get; set; }

        /// <summary>
        /// 奖品名称
        /// </summary>
        public string LotteryItemName { get; set; }

        /// <summary>
        /// 奖品类型
        /// </summary>
        public int LotteryType { get; set; }

        /// <summary>
        /// 奖品编号
        /// </summary>
        public string LotteryItemCodes { get; set; }

        /// <summary>
        /// 奖品图片连接
        /// </summary>
        public string LotteryItemUrl { get; set; }

    }
}
