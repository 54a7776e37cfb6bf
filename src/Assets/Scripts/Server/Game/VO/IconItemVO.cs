namespace Assets.Scripts.Server.Game.VO
{
    /// <summary>
    /// 头像（1009）: one head icon, the car it comes with, and whether it is unlocked and chosen
    /// </summary>
    public class IconItemVO
    {
        public int ItemID { get; set; }
        public string HeadID { get; set; }
        public string MaxHeadID { get; set; }
        public bool IsActive { get; set; }
        public bool IsCheck { get; set; }
        public string CarName { get; set; }
        public string CarMaxIconID { get; set; }
    }
}
