using System;
using GameRanking.Pack;


namespace Assets.Scripts.Game.Model
{
    /// <summary>
    /// Settings for one prize draw with five fixed prize slots. Each slot has a name, an image
    /// link, a code string and an integer weight.
    /// </summary>
    class LotteryConfigModel : BaseModel
    {
        public LotteryConfigModel()
        {

        }
        /// <summary>
        /// ID自增
        /// </summary>
        public string ID { get; set; }

        /// <summary>
        /// 抽奖名称
        /// </summary>
        public string Name { get; set; }


        /// <summary>
        /// 是否开启
        /// </summary>
        public int Enable { get; set; }

        /// <summary>
        /// 开始时间
        /// </summary>
        public DateTime StartTime { get; set; }

        /// <summary>
        /// 结束时间
        /// </summary>
        public DateTime EndTime { get; set; }

        /// <summary>
        /// 抽奖次数
        /// </summary>
        public int LotteryTimes { get; set; }

        /// <summary>
        /// 第一个奖品名称
        /// </summary>
        public string FirstItemName { get; set; }

        /// <summary>
        /// 第二个奖品名称
        /// </summary>
        public string SecondItemName { get; set; }

        /// <summary>
        /// 第三个奖品名称
        /// </summary>
        public string ThirdItemName { get; set; }

        /// <summary>
        /// 第四个奖品名称
        /// </summary>
        public string FourthItemName { get; set; }

        /// <summary>
        /// 第五个奖品名称
        /// </summary>
        public string FifthItemName { get; set; }

        /// <summary>
        /// 第一个奖品连接
        /// </summary>
        public string FirstItemUrl { get; set; }

        /// <summary>
        /// 第二个奖品连接
        /// </summary>
        public string SecondItemUrl { get; set; }

        /// <summary>
        /// 第三个奖品连接
        /// </summary>
        public string ThirdItemUrl { get; set; }

        /// <summary>
        /// 第四个奖品连接
        /// </summary>
        public string FourthItemUrl { get; set; }

        /// <summary>
        /// 第五个奖品连接
        /// </summary>
        public string FifthItemUrl { get; set; }

        /// <summary>
        /// 第一个奖品编号
        /// </summary>
        public string FirstItemCodes { get; set; }

        /// <summary>
        /// 第二个奖品编号
        /// </summary>
        public string SecondItemCodes { get; set; }

        /// <summary>
        /// 第三个奖品编号
        /// </summary>
        public string ThirdItemCodes { get; set; }

        /// <summary>
        /// 第四个奖品编号
        /// </summary>
        public string FourthItemCodes { get; set; }

        /// <summary>
        /// 第五个奖品编号
        /// </summary>
        public string FifthItemCodes { get; set; }

        /// <summary>
        /// 第一个奖品权重
        /// </summary>
        public int FirstItemWeight { get; set; }

        /// <summary>
        /// 第二个奖品权重
        /// </summary>
        public int SecondItemWeight { get; set; }

        /// <summary>
        /// 第三个奖品权重
        /// </summary>
        public int ThirdItemWeight { get; set; }

        /// <summary>
        /// 第四个奖品权重
        /// </summary>
        public int FourthItemWeight { get; set; }

        /// <summary>
        /// 第五个奖品权重
        /// </summary>
        public int FifthItemWeight { get; set; }
    }
}
