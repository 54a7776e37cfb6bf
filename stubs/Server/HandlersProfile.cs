// Stands in for the game server's profile requests: edit the role, change the password, head icons, log out.
using System.Collections.Generic;

namespace Server
{
    public partial class GameServer
    {
        private void AddProfileHandlers()
        {
            Handlers[1006] = EditRole;
            Handlers[1040] = ChangePassword;
            Handlers[1060] = Logout;
            Handlers[1009] = HeadIcons;
            Handlers[1010] = ModifyHeadIcon;
        }

        // 1006 {NickName, Sex, City, MobileType, DeviceName}: result 1 ok, 2 name taken, 0 name not 1..12 characters; no City keeps the city
        private void EditRole(Request r, BodyWriter w)
        {
            User u = UserOf(r);
            string name = (r.Str("NickName") ?? string.Empty).Trim();
            if (name.Length < 1 || name.Length > 12) w.Int(0);
            else if (Users.Exists(x => x != u && x.HasRole && x.NickName == name)) w.Int(2);
            else
            {
                u.NickName = name;
                u.Sex = r.Int("Sex");
                if (!string.IsNullOrEmpty(r.Str("City")))
                {
                    u.City = r.Str("City");
                }
                w.Int(1);
            }
        }

        // 1040 {Pwd, NewPassword (both DES)}: result 0 wrong old password, 1 changed
        private void ChangePassword(Request r, BodyWriter w)
        {
            User u = UserOf(r);
            string newPassword = DecodePwd(r.Str("NewPassword"));
            if (u.Password != DecodePwd(r.Str("Pwd")) || string.IsNullOrEmpty(newPassword)) w.Int(0);
            else
            {
                u.Password = newPassword;
                w.Int(1);
            }
        }

        // 1060: the session ends; empty reply
        private void Logout(Request r, BodyWriter w)
        {
            User u = UserOf(r);
            u.SessionId = null;
            if (r.Session != null)
            {
                r.Session.User = null;
            }
        }

        // 1009: the chosen icon and its car, then one record per car: its icon, unlocked when the user activated the car
        private void HeadIcons(Request r, BodyWriter w)
        {
            User u = UserOf(r);
            CatalogueItem chosen = Catalogue.Find(i => i.ItemType == 5 && i.HeadID == u.Icon);
            w.String(u.Icon).Int(chosen == null ? 0 : chosen.ItemID);
            List<CatalogueItem> cars = Catalogue.FindAll(i => i.ItemType == 5);
            w.Int(cars.Count);
            foreach (CatalogueItem car in cars)
            {
                w.Record(x => x.Int(car.ItemID).String(car.HeadID).String(car.ItemID + "C")
                    .Bool(u.ActiveCars.Contains(car.ItemID)).Bool(car == chosen)
                    .String(car.Name).String(car.ItemID + "C"));
            }
        }

        // 1010 {HeadIconID}: result 1 when it is the icon of a car the user activated (or the current one), else 0
        private void ModifyHeadIcon(Request r, BodyWriter w)
        {
            User u = UserOf(r);
            string icon = r.Str("HeadIconID");
            if (icon == u.Icon || Catalogue.Exists(i => i.ItemType == 5 && i.HeadID == icon && u.ActiveCars.Contains(i.ItemID)))
            {
                u.Icon = icon;
                w.Int(1);
            }
            else w.Int(0);
        }
    }
}
