// Stands in for the game server's shop: the catalogue, the user's package, buying, car activation codes and gift codes.
using System.Collections.Generic;
using System.Linq;

namespace Server
{
    public partial class GameServer
    {
        /// <summary>
        /// Activation codes (code to car item id) and gift-pack codes (code to the item ids it holds)
        /// are keys sold with a toy or a promotion: the stand-in holds none, so every code is refused
        /// unless a caller (a test) puts one here. Each code works once.
        /// </summary>
        public readonly Dictionary<string, int> ActivationCodes = new Dictionary<string, int>();
        public readonly Dictionary<string, int[]> GiftCodes = new Dictionary<string, int[]>();
        private readonly HashSet<string> usedCodes = new HashSet<string>();

        private void AddShopHandlers()
        {
            Handlers[7001] = ShopItemList;
            Handlers[7002] = PackageItemList;
            Handlers[7003] = BuyItem;
            Handlers[7004] = ActivateCar;
            Handlers[2000] = ExchangeGiftCode;
            Handlers[2001] = ActivateGold;
        }

        // 7001: PageCount, Exp, Gold, then the catalogue in Action7001's order
        private void ShopItemList(Request r, BodyWriter w)
        {
            User u = UserOf(r);
            w.Int(1).Int(u.Exp).Int(u.Gold).Int(Catalogue.Count);
            foreach (CatalogueItem item in Catalogue)
            {
                bool car = item.ItemType == 5;
                w.Record(x => x.Int(item.ItemID).Int(item.ItemType).String(item.Name).String(item.HeadID).String(item.HeadID).String(item.Desc)
                    .Int(1).Int(1).Float(item.Price).Bool(true).String(string.Empty).Int(item.ItemID).String(string.Empty)
                    .Bool(car).Bool(u.ActiveCars.Contains(item.ItemID)).String(item.CarEnergyType).String(item.CarIdentity).String(string.Empty)
                    .Int(0).Int(0).Int(0).String(string.Empty).String(string.Empty).Bool(false).String(string.Empty));
            }
        }

        // 7002: PageCount, Exp, Gold, then the user's package in Action7002's order
        private void PackageItemList(Request r, BodyWriter w)
        {
            User u = UserOf(r);
            List<KeyValuePair<int, int>> items = u.Items.Where(kv => kv.Value > 0).OrderBy(kv => kv.Key).ToList();
            w.Int(1).Int(u.Exp).Int(u.Gold).Int(items.Count);
            foreach (KeyValuePair<int, int> kv in items)
            {
                CatalogueItem item = Item(kv.Key);
                w.Record(x => x.String(u.UserId + "-" + item.ItemID).Int(item.ItemID).Int(kv.Value).Int(item.ItemType)
                    .String(item.Name).String(item.HeadID).String(item.HeadID).String(item.Desc).Int(1).String(string.Empty).Int(item.ItemID).String(string.Empty)
                    .Bool(item.IsSpeedUpHitPowerup).Bool(item.IsPickupPowerup));
            }
        }

        // 7003 {ItemID, ItemType, Num}: Result 1 bought (gold lowered, item in the package), 2 too little gold, 0 not for sale
        private void BuyItem(Request r, BodyWriter w)
        {
            User u = UserOf(r);
            CatalogueItem item = Item(r.Int("ItemID"));
            int num = r.Int("Num");
            if (item == null || item.ItemType == 5 || item.ItemType != r.Int("ItemType") || num <= 0) w.Int(0);
            else if (item.Price * num > u.Gold) w.Int(2);
            else
            {
                u.Gold -= item.Price * num;
                u.AddItem(item.ItemID, num);
                w.Int(1);
            }
        }

        // 7004 {ItemID, SNCode}: Result 1 activated, 2 wrong code, 3 code used, 4 car already active, 6 code of another car
        private void ActivateCar(Request r, BodyWriter w)
        {
            User u = UserOf(r);
            int carId = r.Int("ItemID");
            string code = r.Str("SNCode") ?? string.Empty;
            int codeCar;
            if (u.ActiveCars.Contains(carId)) w.Int(4);
            else if (usedCodes.Contains(code)) w.Int(3);
            else if (!ActivationCodes.TryGetValue(code, out codeCar)) w.Int(2);
            else if (codeCar != carId) w.Int(6);
            else
            {
                usedCodes.Add(code);
                u.ActiveCars.Add(carId);
                w.Int(1);
            }
        }

        // 2000 {codes}: result 1 and the items put into the package, else 0; desc tells which
        private void ExchangeGiftCode(Request r, BodyWriter w)
        {
            User u = UserOf(r);
            string code = r.Str("codes") ?? string.Empty;
            int[] items;
            if (usedCodes.Contains(code)) w.Int(0).String("兑换码已被使用");
            else if (!GiftCodes.TryGetValue(code, out items)) w.Int(0).String("兑换码无效");
            else
            {
                usedCodes.Add(code);
                foreach (int id in items)
                {
                    u.AddItem(id, 1);
                }
                w.Int(1).String("兑换成功：" + string.Join("、", items.Select(id => Item(id).Name)));
            }
        }

        // 2001: state 0 (the stand-in holds no gold to activate) and the user's gold in desc
        private void ActivateGold(Request r, BodyWriter w)
        {
            User u = UserOf(r);
            w.Int(0).String("暂无可激活的晶钻，您当前有" + u.Gold + "晶钻");
        }
    }
}
