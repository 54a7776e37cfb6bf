/// <summary>
/// 退出登录: ends the session; the reply has no body
/// </summary>
public class Action1060 : GameAction
{
    private ActionResult actionResult;
    public Action1060() : base(1060)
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
