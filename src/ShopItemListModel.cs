/*
 * Holds the shop catalogue as four car lists and one powerup list, all filled from a single server
 * item list. Init sorts each item by its ItemType and, for cars, by its CarIdentity string. It
 * then raises the flag that IsInit reports, which the shop scene checks to decide whether to ask
 * the server again or reuse these lists. UpdateCarActive later sets CarIsActive on a car already
 * held here.
 */
using System.Collections.Generic;
using System;
using Assets.Scripts.Server.Game.DTO;

public class ShopItemListModel : BaseModel
{
    /// <summary>
    /// Becomes true only after Init runs on a non-null list, even when that list is empty or none
    /// of its items match a category.
    /// </summary>
    private bool mIsInit;

    //商店用 - 赛车列表1
    private List<ItemBaseInfo> mSeq1List = new List<ItemBaseInfo>();
    //商店用 - 赛车列表2
    private List<ItemBaseInfo> mSeq2List = new List<ItemBaseInfo>();
    //商店用 - 赛车列表3
    private List<ItemBaseInfo> mSeq3List = new List<ItemBaseInfo>();
    //商店用 - 赛车列表4
    private List<ItemBaseInfo> mSeq4List = new List<ItemBaseInfo>();
    //商店用 - 道具列表
    private List<ItemBaseInfo> mPowerupList = new List<ItemBaseInfo>();

    public bool IsInit() 
    {
        return mIsInit;
    }

    #region properties

    //商店用 - 赛车列表1
    public List<ItemBaseInfo> ShopItemSeq1List { get { return mSeq1List; } }
    //商店用 - 赛车列表2
    public List<ItemBaseInfo> ShopItemSeq2List { get { return mSeq2List; } }
    //商店用 - 赛车列表3
    public List<ItemBaseInfo> ShopItemSeq3List { get { return mSeq3List; } }
    //商店用 - 赛车列表4
    public List<ItemBaseInfo> ShopItemSeq4List { get { return mSeq4List; } }
    //商店用 - 道具列表
    public List<ItemBaseInfo> ShopItemPowerupList { get { return mPowerupList; } }

    #endregion

    #region 设值用
    /// <summary>
    /// 设值用
    /// </summary>
    public void Init(List<ItemBaseInfo> list)
    {
        // A null list returns before the flag is set, so IsInit keeps reporting false.
        if (list == null)
        {
            return;
        }
        foreach (var item in list)
        {
            // The lists are only appended to and never cleared, so a second Init call adds the
            // same items again. Cars whose CarIdentity is not exactly "S1" to "S4", and items of
            // any other type, are dropped.
            if (EnumShopItemType.Car.Equals(item.ItemType))
            {
                if ("S1".Equals(item.CarIdentity))
                {
                    mSeq1List.Add(item);
                }
                else if ("S2".Equals(item.CarIdentity))
                {
                    mSeq2List.Add(item);
                }
                else if ("S3".Equals(item.CarIdentity))
                {
                    mSeq3List.Add(item);
                }
                else if ("S4".Equals(item.CarIdentity))
                {
                    mSeq4List.Add(item);
                }
            }
            else if (EnumShopItemType.Powerup.Equals(item.ItemType))
            {
                mPowerupList.Add(item);
            }
        }
        mIsInit = true;
    }   //public void Init(List<ItemBaseInfo> list)

    /// <summary>
    /// Marks the first matching car in series 1 to 4 as active and stops there.
    /// </summary>
    public void UpdateCarActive(int itemID)
    {
        // Searches list 1 through list 4 in that order and changes only the first item with this
        // ID. If no item matches, nothing happens.
        foreach (ItemBaseInfo Info in ShopItemSeq1List)
        {
            if (Info.ItemID == itemID)
            {
                Info.CarIsActive = true;
                return;
            }
        }

        foreach (ItemBaseInfo Info in ShopItemSeq2List)
        {
            if (Info.ItemID == itemID)
            {
                Info.CarIsActive = true;
                return;
            }
        }

        foreach (ItemBaseInfo Info in ShopItemSeq3List)
        {
            if (Info.ItemID == itemID)
            {
                Info.CarIsActive = true;
                return;
            }
        }

        foreach (ItemBaseInfo Info in ShopItemSeq4List)
        {
            if (Info.ItemID == itemID)
            {
                Info.CarIsActive = true;
                return;
            }
        }
    }
    #endregion

}
