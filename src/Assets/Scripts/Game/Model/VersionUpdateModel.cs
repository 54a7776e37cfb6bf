using GameRanking.Pack;

namespace Assets.Scripts.Game.Model
{
    /// <summary>
    /// The server's update check result for this client channel.
    /// </summary>
    class VersionUpdateModel : BaseModel
    {
        public VersionUpdateModel()
        {

        }
        /// <summary>
        /// 序列
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 是否需要更新 0正常 1需要更新 2强制更新
        /// </summary>
        public int Result { get; set; }

        /// <summary>
        /// 渠道号
        /// </summary>
        public string Chanel { get; set; }

        /// <summary>
        /// 地址
        /// </summary>
        public string updateUrl { get; set; }

        /// <summary>
        /// 标题
        /// </summary>
        public string title { get; set; }

        /// <summary>
        /// 描述
        /// </summary>
        public string desc { get; set; }

        /// <summary>
        /// 版本号
        /// </summary>
        public string VersionCode { get; set; }

        /// <summary>
        /// The size of the update package.
        /// </summary>
        public long fileSize { get; set; }
    }
}
