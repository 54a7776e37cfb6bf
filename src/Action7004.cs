/// <summary>
///  快捷使用道具/卡牌
/// </summary>
public class Action7004 : GameAction
{
    private ActionResult actionResult;

    public Action7004() : base(7004)
    {
    }
    /// <summary>
    /// Request 7004 sends an int item ID from the itemID key and the SNCode string from the
    /// ActionParam.
    /// </summary>
    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        writer.writeInt32("ItemID", actionParam.Get<int>("itemID"));
        writer.writeString("SNCode", actionParam.Get<string>("SNCode"));
    }
    protected override void DecodePackage(NetReader reader)
    {
        // Only one int is read, and it is stored as "Result" with a capital R.
        actionResult = new ActionResult();
        actionResult["Result"] = reader.getInt();        
    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
