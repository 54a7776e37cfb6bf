/*
 * Decodes the reply to request 7001, which sends no parameters, into page count, experience, gold
 * and a list of ItemBaseInfo records. Each record carries both general item fields and
 * car-specific ones. Every record is read in one fixed positional order, so adding or reordering a
 * field on either side shifts all later values.
 */
using System.Collections.Generic;

public class Action7001 : GameAction
{
    private ActionResult actionResult;

    public Action7001() : base(7001)
    {

    }
    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
    }

    protected override void DecodePackage(NetReader reader)
    {
        actionResult = new ActionResult();
        actionResult["PageCount"] = reader.getInt();
        actionResult["Exp"] = reader.getInt();
        actionResult["Gold"] = reader.getInt();
        // Number of records that follow; zero gives an empty list and no further reads.
        int size = reader.getInt();

        //快捷方式 道具
        List<ItemBaseInfo> itemList = new List<ItemBaseInfo>();
        for (int i = 0; i < size; i++)
        {
            ItemBaseInfo item = new ItemBaseInfo();
            reader.recordBegin();
            item.ItemID = reader.getInt();
            item.ItemType = reader.getInt();
            item.Name = reader.readString();
            item.HeadID = reader.readString();
            item.MaxHeadID = reader.readString();
            item.Desc = reader.readString();
            item.Lv = reader.getInt();
            item.Num = reader.getInt();
            // SalePrice is the only float; the car speed values in this reply are read as ints.
            item.SalePrice = reader.getFloat();
            // Flags arrive as single bytes: 0 is false and any other value, for example 1 or 2, is
            // true. The same rule applies to IsCar, CarIsActive and IsPack.
            item.EnableSale = reader.getByte() == 0 ? false : true;
            item.Evaluation = reader.readString();
            item.SeqNO = reader.getInt();
            item.AttrType = reader.readString();
            item.IsCar = reader.getByte() == 0 ? false : true;
            item.CarIsActive = reader.getByte() == 0 ? false : true;
            item.CarEnergyType = reader.readString();
            item.CarIdentity = reader.readString();
            item.CarMaterial = reader.readString();
            item.CarSpeed = reader.getInt();
            item.CarMoveHorizontalSpeed = reader.getInt();
            item.CarUltSkillLifeTime = reader.getInt();
            item.CarOwnerHeadID = reader.readString();
            item.CarOwnerName = reader.readString();
            item.IsPack = reader.getByte() == 0 ? false : true;
            item.PackItems = reader.readString();
            reader.recordEnd();
            itemList.Add(item);
            UnityEngine.Debug.Log("item.ItemID:" + item.ItemID + "item.Name:" + item.Name + "item.CarOwnerName:" + item.CarOwnerName);
        }
        actionResult["list"] = itemList;
    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
