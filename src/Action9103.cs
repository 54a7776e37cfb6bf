/// <summary>
/// 添加好友: the reply has no body; a refusal comes back as an error status.
/// </summary>
public class Action9103 : GameAction
{
    private ActionResult actionResult;
    public Action9103() : base(9103)
    {
    }
    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        writer.writeString("FriendID", actionParam.Get<string>("friendID"));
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
