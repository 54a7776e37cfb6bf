/*
 * Carries one sign-in day as plain settable properties with no logic; any property not set keeps
 * its type default.
 */
namespace Assets.Scripts.Server.Game.DTO
{
    /// <summary>
    /// 一周签到中的一天（8001）
    /// </summary>
    public class SignInBaseInfo
    {
        public int ID { get; set; }
        public int Week { get; set; }
        public string ImgID { get; set; }
        public int SignInStatus { get; set; }
        public string PackItems { get; set; }
    }
}
