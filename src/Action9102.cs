/*
 * Sends one player id and reads back a status string, then a counted list of players. Each record
 * is read as three strings between recordBegin and recordEnd, and the list is stored even when it
 * is empty.
 */
using System.Collections.Generic;

/// <summary>
/// 查找好友: status "HAS" when already a friend, then the players found (friendID, name, icon)
/// </summary>
public class Action9102 : GameAction
{
    private ActionResult actionResult;
    public Action9102() : base(9102)
    {
    }
    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        // The id is read as an int under the lowercase key friendID and sent as FriendID, so a
        // missing key sends 0.
        writer.writeInt32("FriendID", actionParam.Get<int>("friendID"));
    }
    protected override void DecodePackage(NetReader reader)
    {
        actionResult = new ActionResult();
        actionResult["status"] = reader.readString();
        List<SNSItemData> list = new List<SNSItemData>();
        // The count is read once before the loop, so a count of 0 gives an empty list.
        for (int i = 0, count = reader.getInt(); i < count; i++)
        {
            SNSItemData item = new SNSItemData();
            reader.recordBegin();
            item.friendID = reader.readString();
            item.name = reader.readString();
            item.icon = reader.readString();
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
