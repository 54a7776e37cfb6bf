/// <summary>
/// 注册账号: result 0 success, 1 account taken, 2 wrong captcha, 3 bad account or password
/// </summary>
public class Action1070 : GameAction
{
    private ActionResult actionResult;
    public Action1070() : base(1070)
    {
    }
    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        writer.writeString("PassportID", actionParam.Get<string>("PassportID"));
        // Only the password is DES-encoded. A missing Password is encoded as an empty string,
        // while a missing PassportID or Captcha is sent as null.
        writer.writeString("Password", new DESAlgorithmNew().EncodePwd(actionParam.Get<string>("Password"), "YOUR_KEY"));
        writer.writeString("Captcha", actionParam.Get<string>("Captcha"));
    }
    protected override void DecodePackage(NetReader reader)
    {
        // The result is null until a reply is decoded, and the single int read is the code the
        // summary lists.
        actionResult = new ActionResult();
        actionResult["result"] = reader.getInt();
    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
