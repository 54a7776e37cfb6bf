/// <summary>
/// 获取验证码
/// </summary>
public class Action1080 : GameAction
{
    private ActionResult actionResult;
    public Action1080() : base(1080)
    {
    }
    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
    }
    /// <summary>
    /// The request carries no fields. The reply's captcha string is stored under "Captcha", and the
    /// result is null until this runs.
    /// </summary>
    protected override void DecodePackage(NetReader reader)
    {
        actionResult = new ActionResult();
        actionResult["Captcha"] = reader.readString();
    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
