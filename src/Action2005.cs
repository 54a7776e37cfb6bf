/// <summary>
/// 查看邮件: tells the server the mail has been viewed; the reply has no body.
/// </summary>
public class Action2005 : GameAction
{
    private ActionResult actionResult;
    public Action2005() : base(2005)
    {
    }
    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
    }
    protected override void DecodePackage(NetReader reader)
    {
        actionResult = new ActionResult();
    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
