/*
 * Requests the friend list and sends no parameters. DecodePackage stores UserID, MaxFriendCount
 * and FriendCount, then reads that many records into SNSItemData items stored under "list".
 * SNSItemData is a plain holder, also used by the mail decoder, which fills only its userMail
 * field.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Server;
using Assets.Scripts.Server.Game.DTO;
 

public class Action9101 : GameAction
{
    private ActionResult actionResult;

    public Action9101()
        : base(9101)
    {
    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        
    }

    protected override void DecodePackage(NetReader reader)
    {
        Debug.Log("Action9101...DecodePackage");
        actionResult = new ActionResult();
        actionResult["UserID"] = reader.getInt();
        actionResult["MaxFriendCount"] = reader.getInt();
        actionResult["FriendCount"] = reader.getInt();
        List<SNSItemData> list = new List<SNSItemData>();
        // Bound is the FriendCount just stored; zero yields an empty list.
        for (int index = 0, length = actionResult.Get<int>("FriendCount"); index < length; index++)
        {
            SNSItemData item = new SNSItemData();
            reader.recordBegin();
           
            item.friendID = reader.readString();
            item.name = reader.readString();
            // Icon comes third on the wire, between name and gold. The read order, not the order
            // of assignment, must match the server.
            string icon = reader.readString();
            item.gold = reader.getInt();
            item.activeCar = reader.getInt();
            item.lv = reader.getInt();
            item.icon = icon;
            reader.recordEnd();
            list.Add(item);
            Debug.Log(item.name+":" +item.friendID + ":"+item.lv);
        }
        Debug.Log("actionResult-UserID"+actionResult["UserID"]+"actionResult-Count"+actionResult["FriendCount"]);
        actionResult["list"] = list;
    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}

/// <summary>
/// Neither decoder here sets sex, so it stays 0. The reference fields stay null until assigned.
/// </summary>
public class SNSItemData
{
    public string friendID;
    public string name;
    public int sex;
    public int lv;
    public string icon;
    public int gold;
    public int activeCar;
    public UserMail userMail;
    public SNSItemData()
    {
    }
}
