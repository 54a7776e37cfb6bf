/*
 * Splits a flat list of shop item infos into four lists: cars by CarIdentity S1, S2 or S3, and
 * powerups. Items of any other type, or cars with another identity, go into no list. The getters
 * hand out the live lists, so callers see and share whatever Init has added.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Server.Game.DTO;
using GameRanking.Pack;
using UnityEngine;

public class PackageItemListModel : BaseModel
{
    private bool mIsInit = false;

    private List<ItemBaseInfo> mSeq1List = new List<ItemBaseInfo>();
    private List<ItemBaseInfo> mSeq2List = new List<ItemBaseInfo>();
    private List<ItemBaseInfo> mSeq3List = new List<ItemBaseInfo>();
    private List<ItemBaseInfo> mPowerupList = new List<ItemBaseInfo>();



    public PackageItemListModel()
    { }

    /// <summary>
    /// True only once Init has run with a non-null list; a null list leaves it false.
    /// </summary>
    public bool IsInit()
    {
        return mIsInit;
    }

    /// <summary>
    /// Returns the stored list itself, not a copy, so changes made by a caller stay in the model.
    /// </summary>
    public List<ItemBaseInfo> ShopItemSeq1List
    {
        get { return mSeq1List; }
    }

    public List<ItemBaseInfo> ShopItemSeq2List
    {
        get { return mSeq2List; }
    }

    public List<ItemBaseInfo> ShopItemSeq3List
    {
        get { return mSeq3List; }
    }

    public List<ItemBaseInfo> ShopItemPowerupList
    {
        get { return mPowerupList; }
    }


    /// <summary>
    /// Lists are only appended to and never cleared, so a second call adds every matching item
    /// again; CarIdentity compares case-sensitively, so "s1" matches nothing.
    /// </summary>
    public void Init(List<ItemBaseInfo> list)
    {
        if (list == null)
        {
            return;
        }

        foreach (ItemBaseInfo info in list)
        {
            if (EnumShopItemType.Car.Equals(info.ItemType))
            {
                if ("S1".Equals(info.CarIdentity))
                {
                    mSeq1List.Add(info);
                }
                else if ("S2".Equals(info.CarIdentity))
                {
                    mSeq2List.Add(info);
                }
                else if ("S3".Equals(info.CarIdentity))
                {
                    mSeq3List.Add(info);
                }
            }
            else if (EnumShopItemType.Powerup.Equals(info.ItemType))
            {
                mPowerupList.Add(info);
            }


        }
        // Set after the loop, so IsInit reports true only once sorting is complete.
        mIsInit = true;
    }



}
