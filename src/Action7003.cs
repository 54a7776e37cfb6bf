/// <summary>
/// 快捷使用道具/卡牌
/// </summary>
public class Action7003 : GameAction
{
    private ActionResult actionResult;

    public Action7003()
        : base(7003)
    {
    }
    /// <summary>
    /// Request 7003 sends three ints taken from the lowercase ActionParam keys itemID, itemType and
    /// num, under capitalized field names.
    /// </summary>
    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        writer.writeInt32("ItemID", actionParam.Get<int>("itemID"));
        writer.writeInt32("ItemType", actionParam.Get<int>("itemType"));
        writer.writeInt32("Num", actionParam.Get<int>("num"));
    }
    protected override void DecodePackage(NetReader reader)
    {
        // The reply is a single int kept under "Result"; GetResponseData returns null before this
        // runs.
        actionResult = new ActionResult();
        actionResult["Result"] = reader.getInt();        
    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
