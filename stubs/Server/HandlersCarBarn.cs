// Stands in for the game server's car barn: the user's cars (7005) and their upgrades (7050, 7051).
using System.Collections.Generic;

namespace Server
{
    public partial class User
    {
        /// <summary>Upgrade levels by car item id: ult time, ult speed, raise total (each from 1).</summary>
        public readonly Dictionary<int, int[]> StrongLevels = new Dictionary<int, int[]>();

        public int[] StrongLevelsOf(int carItemId)
        {
            int[] levels;
            if (!StrongLevels.TryGetValue(carItemId, out levels))
            {
                levels = StrongLevels[carItemId] = new[] { 1, 1, 1 };
            }
            return levels;
        }
    }

    public partial class GameServer
    {
        /// <summary>
        /// Value by level (index level - 1) of each upgrade: seconds added to the ult skill, ult speed
        /// added in m/s, share added to the run's score.
        /// </summary>
        public static readonly float[][] StrongValues =
        {
            new[] { 0f, 1f, 2f, 3f, 4f },
            new[] { 0f, 5f, 10f, 15f, 20f },
            new[] { 0f, 0.05f, 0.1f, 0.15f, 0.2f },
        };
        /// <summary>Gold to go from level n to n + 1 (index n - 1), the same for the three upgrades.</summary>
        public static readonly int[] StrongPrices = { 300, 600, 1200, 2400 };

        private void AddCarBarnHandlers()
        {
            Handlers[7005] = UserCars;
            Handlers[7050] = CarStrongDetail;
            Handlers[7051] = CarStrong;
        }

        // 7005 {SEQ, Type}: every car of the catalogue, activated by this user or not, with its upgrade values
        private void UserCars(Request r, BodyWriter w)
        {
            User u = UserOf(r);
            List<CatalogueItem> cars = Catalogue.FindAll(i => i.ItemType == 5);
            w.Int(cars.Count);
            foreach (CatalogueItem car in cars)
            {
                int[] levels = u.StrongLevelsOf(car.ItemID);
                bool active = u.ActiveCars.Contains(car.ItemID);
                w.Record(x => x.Int(car.ItemID).String(car.Name).String(car.HeadID).String(car.HeadID).String(car.Desc)
                    .Int(car.CarIdentity[1] - '0').String(car.CarEnergyType).String(car.CarIdentity).String("DEFAULT")
                    .Float(StrongValues[1][levels[1] - 1]).Float(11).Float(StrongValues[0][levels[0] - 1]).Float(StrongValues[2][levels[2] - 1])
                    .String(active ? u.Icon : string.Empty).String(active ? u.NickName : string.Empty).Bool(active));
            }
        }

        // 7050 {CarItemID}: per upgrade its level and value, the next level (0 at the top), its value and price
        private void CarStrongDetail(Request r, BodyWriter w)
        {
            int[] levels = UserOf(r).StrongLevelsOf(r.Int("CarItemID"));
            for (int type = 0; type < 3; type++)
            {
                int lv = levels[type];
                bool top = lv >= StrongValues[type].Length;
                w.Int(lv).Float(StrongValues[type][lv - 1]).Int(top ? 0 : lv + 1)
                    .Float(top ? 0 : StrongValues[type][lv]).Int(top ? 0 : StrongPrices[lv - 1]);
            }
        }

        // 7051 {CarItemID, StrongType 1 time, 2 speed, 3 raise total}: result 1 raised (gold paid), 2 too little gold, 3 already at the top
        private void CarStrong(Request r, BodyWriter w)
        {
            User u = UserOf(r);
            int type = r.Int("StrongType") - 1;
            if (Item(r.Int("CarItemID")) == null || type < 0 || type > 2)
            {
                throw new ActionError(400, "no such car or upgrade");
            }
            int[] levels = u.StrongLevelsOf(r.Int("CarItemID"));
            if (levels[type] >= StrongValues[type].Length)
            {
                w.Int(3);
            }
            else if (u.Gold < StrongPrices[levels[type] - 1])
            {
                w.Int(2);
            }
            else
            {
                u.Gold -= StrongPrices[levels[type] - 1];
                levels[type]++;
                w.Int(1);
            }
        }
    }
}
