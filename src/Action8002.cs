/// <summary>
/// 今日签到
/// </summary>
public class Action8002 : GameAction
{
    private ActionResult actionResult;

    public Action8002()
        : base(8002)
    {
    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
    }

    protected override void DecodePackage(NetReader reader)
    {
        actionResult = new ActionResult();
        // Stored under "Result" with a capital R, unlike the "result" key the other actions here
        // use, so callers must use this spelling.
        actionResult["Result"] = reader.getInt();
    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
