/*
 * Carries one owned car as plain properties with no behavior: identity and icon strings, three
 * float performance figures, owner details and an active flag. Values that are never set keep
 * their type defaults, so CarIsActive reads false and the strings read null.
 */
namespace Assets.Scripts.Server.Game.DTO
{
    /// <summary>
    /// 玩家拥有的赛车（7005）
    /// </summary>
    public class UserCarItem
    {
        public int ItemID { get; set; }
        public string Name { get; set; }
        public string HeadID { get; set; }
        public string MaxHeadID { get; set; }
        public string Desc { get; set; }
        public int SeqNO { get; set; }
        public string CarEnergyType { get; set; }
        public string CarIdentity { get; set; }
        public string CarMaterial { get; set; }
        public float CarUltSpeed { get; set; }
        public float CarMoveHorizontalSpeed { get; set; }
        public float CarUltSkillLifeTime { get; set; }
        public float RasieTotal { get; set; }
        public string CarOwnerHeadID { get; set; }
        public string CarOwnerName { get; set; }
        public bool CarIsActive { get; set; }
    }
}
