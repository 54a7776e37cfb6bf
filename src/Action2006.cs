/*
 * Decodes the reply to request 2006, which sends no parameters, into a friend count and a list of
 * SNSItemData entries, one per record.
 */
using Assets.Scripts.Game.Model;
using System.Collections.Generic;
using UnityEngine;

public class Action2006 : GameAction
{
    private ActionResult actionResult;

    public Action2006()
        : base(2006)
    {
    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
    }

    protected override void DecodePackage(NetReader reader)
    {
        Debug.Log("Action2006...DecodePackage");
        actionResult = new ActionResult();
        actionResult["FriendCount"] = reader.getInt();

        // The second int is the number of records that follow; zero gives an empty list.
        actionResult["size"] = reader.getInt();
        List<SNSItemData> list = new List<SNSItemData>();
        for (int i = 0, len = actionResult.Get<int>("size"); i < len; i++)
        {
            SNSItemData info = new SNSItemData();
            // Each record carries three strings, read in order as friend ID, name and icon; lv is
            // not read and keeps its default.
            reader.recordBegin();
            info.friendID = reader.readString();
            info.name = reader.readString();
            info.icon = reader.readString();
            reader.recordEnd();
            list.Add(info);
            Debug.Log(info.name + ":" + info.friendID + ":" + info.lv);
        }
        Debug.Log("actionResult-UserID" + actionResult["UserID"] + "actionResult-Count" + actionResult["FriendCount"]);
        actionResult["list"] = list;
    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
