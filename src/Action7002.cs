/*
 * Decodes the user's backpack from request 7002, which sends no parameters: page count, experience
 * and gold, then a list of UserPackageItem records, each wrapping an ItemBaseInfo detail. The new
 * list replaces UserModel.PackageItemList and the gold value replaces UserModel.gold.
 */
using System.Collections.Generic;

using Assets.Scripts.Game.Model;
public class Action7002 : GameAction
{
    private ActionResult actionResult;

    public Action7002() : base(7002)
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
        int size = reader.getInt();
        //用户背包道具
        List<UserPackageItem> packItemList = new List<UserPackageItem>();
        for (int i = 0; i < size; i++)
        {
            UserPackageItem upItem = new UserPackageItem();
            reader.recordBegin();
            // The record ID arrives as a string, ahead of the int ItemID, Num and ItemType.
            upItem.ID = reader.readString();
            upItem.ItemID = reader.getInt();
            upItem.Num = reader.getInt();
            upItem.ItemType = reader.getInt();
            
           ItemBaseInfo bItem=new ItemBaseInfo();//子项
            // The detail's ItemID is copied from the outer record rather than read again. Only a
            // subset of ItemBaseInfo fields is on the wire, and the rest keep their defaults.
            bItem.ItemID=upItem.ItemID;
            bItem.Name = reader.readString();
            bItem.HeadID = reader.readString();
            bItem.MaxHeadID = reader.readString();
            bItem.Desc = reader.readString();
            bItem.Lv = reader.getInt();
            bItem.Evaluation = reader.readString();
            bItem.SeqNO = reader.getInt();
            bItem.AttrType = reader.readString();

            // A nonzero byte means true; these two flags follow the detail fields but belong to
            // the outer record.
            upItem.IsSpeedUpHitPowerup = reader.getByte() == 0 ? false : true;
            upItem.IsPickupPowerup = reader.getByte() == 0 ? false : true;

            upItem.ItemDetail = bItem;
            reader.recordEnd();
            packItemList.Add(upItem);
            UnityEngine.Debug.Log("item.ItemID:" + upItem.ItemID + "item.Name:" + upItem.ItemDetail.Name + "item.CarOwnerName:" + upItem.ItemDetail.CarOwnerName);
        }
        actionResult["list"] = packItemList;
        ModelMgr.GetInstance().GetModel<UserModel>().PackageItemList = packItemList;
        ModelMgr.GetInstance().GetModel<UserModel>().gold = actionResult.Get<int>("Gold");
    }
    
    public override ActionResult GetResponseData()
    {
        return actionResult;
    }


}
