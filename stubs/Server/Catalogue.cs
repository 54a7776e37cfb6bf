// Stands in for the game server's item table: the cars and power-ups it sells and hands out.
using System.Collections.Generic;

namespace Server
{
    /// <summary>A catalogue entry, with the fields of the client's ItemBaseInfo that the server fills.</summary>
    public class CatalogueItem
    {
        public int ItemID;
        /// <summary>1 energy, 2 power-up, 5 car (the client's EnumShopItemType).</summary>
        public int ItemType;
        public string Name;
        /// <summary>The icon's sprite name; for a car its model name (the client's CarBarnMgr names).</summary>
        public string HeadID;
        public string Desc;
        public int Price;
        /// <summary>Cars: S1 to S4, and the energy type.</summary>
        public string CarIdentity = string.Empty;
        public string CarEnergyType = string.Empty;
        public bool IsSpeedUpHitPowerup, IsPickupPowerup;
    }

    public partial class GameServer
    {
        public const int SpeedUpHitPowerup = 2001, PickupPowerup = 2002;

        public static readonly List<CatalogueItem> Catalogue = new List<CatalogueItem>
        {
            Car(5101, "风暴猎鹰", "YING", "S1", "WIND"),
            Car(5102, "爆旋飞龙", "FEILONG", "S1", "FIRE"),
            Car(5105, "超音战蝠", "ZHANFU", "S1", "ICE"),
            Car(5106, "爆雷钢甲", "GANGJIA", "S1", "THUNDER"),
            Car(5104, "炼狱钢爪", "ZHIZHU", "S1", "ICE"),
            Car(5103, "魔蝎霸王", "XIE", "S1", "THUNDER"),
            Car(5201, "绝地雄狮", "XIONGSHI", "S2", "ICE"),
            Car(5202, "轰天爆龙", "BAOLONG", "S2", "THUNDER"),
            Car(5203, "金刚冥猩", "XINGXING", "S2", "FIRE"),
            Car(5204, "丛林潜伏者", "TANGLANG", "S2", "WIND"),
            Car(5205, "烈破炎龙", "YANLONG", "S2", "FIRE"),
            Car(5206, "深渊巨鳄", "JUE", "S2", "WIND"),
            Car(5301, "钢爪战熊", "ZHANXIONG", "S3", "THUNDER"),
            Car(5303, "烈火狂牛", "NIU", "S3", "FIRE"),
            Car(5302, "翡翠石龙", "SHILONG", "S3", "ICE"),
            Car(5304, "裂空飞马", "FEIMA", "S3", "WIND"),
            Car(5401, "噬魂战虎", "LAOHU", "S4", "ICE"),
            new CatalogueItem { ItemID = SpeedUpHitPowerup, ItemType = 2, Name = "加速冲撞", HeadID = "powerup_speedup", Desc = "冲刺并撞开前方的车辆", Price = 100, IsSpeedUpHitPowerup = true },
            new CatalogueItem { ItemID = PickupPowerup, ItemType = 2, Name = "能量吸附", HeadID = "powerup_pickup", Desc = "自动吸附附近的能量", Price = 100, IsPickupPowerup = true },
        };

        private static CatalogueItem Car(int id, string name, string model, string identity, string energy)
        {
            return new CatalogueItem { ItemID = id, ItemType = 5, Name = name, HeadID = model, Desc = "爆裂变身后召唤" + name + "，觉醒技能持续8秒", Price = 0, CarIdentity = identity, CarEnergyType = energy };
        }

        public static CatalogueItem Item(int itemId)
        {
            return Catalogue.Find(i => i.ItemID == itemId);
        }
    }
}
