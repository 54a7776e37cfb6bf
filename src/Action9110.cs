/*
 * Fetches one page of mail. DecodePackage stores Count and PageCount, then reads a counted list in
 * which each record becomes a UserMail wrapped in a fresh SNSItemData, stored under "list".
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Server;
using Assets.Scripts.Server.Game.DTO;

public class Action9110 : GameAction
{
    private ActionResult actionResult;

    public Action9110()
        : base(9110)
    {
    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        // The page index is fixed at 0, so actionParam is ignored and only the first page is ever
        // requested.
        writer.writeInt32("PageIndex", 0);
    }

    protected override void DecodePackage(NetReader reader)
    {
        actionResult = new ActionResult();
        actionResult["Count"] = reader.getInt();
        actionResult["PageCount"] = reader.getInt();
        // listCount is the number of records in this reply and is kept apart from the Count stored
        // above. Zero yields an empty list.
        var listCount = reader.getInt();
        Debug.Log("actionResult[Count]" + actionResult["Count"] +" PageCount:" + actionResult["PageCount"] + "listCount " + listCount);
        List<SNSItemData> list = new List<SNSItemData>();
        for (int i = 0; i < listCount; i++)
        {
            SNSItemData item = new SNSItemData();
            UserMail userMail = new UserMail();
            reader.recordBegin();
            userMail.MailID = reader.readString();
            userMail.MailType = reader.getInt();
            userMail.UserId = reader.getInt();
            userMail.FromUserId = reader.getInt();
            userMail.FromUserName = reader.readString();
            userMail.ToUserID = reader.getInt();
            userMail.ToUserName = reader.readString();
            userMail.Title = reader.readString();
            userMail.Content = reader.readString();
            userMail.SendDate = reader.getDateTime();
            // Any nonzero byte marks the mail as read.
            userMail.IsRead = reader.getByte() == 0 ? false : true;
            // Only userMail is filled; the item's friend fields keep their defaults.
            item.userMail = userMail;
            reader.recordEnd();
            list.Add(item);
        }
        actionResult["list"] = list;
    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
