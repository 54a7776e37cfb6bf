/// <summary>
/// 激活晶钻 (the exchange screen's BtnActiveGold): no parameters; the reply's state and desc (shown as a tip).
/// </summary>
public class Action2001 : GameAction
{
    private ActionResult actionResult;

    public Action2001() : base(2001)
    {
    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
    }

    protected override void DecodePackage(NetReader reader)
    {
        actionResult = new ActionResult();
        actionResult["state"] = reader.getInt();
        actionResult["desc"] = reader.readString();
    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
