/// <summary>
/// 修改密码: the old and the new password, DES-encoded as at login; result 0 wrong old password
/// </summary>
public class Action1040 : GameAction
{
    private ActionResult actionResult;
    public Action1040() : base(1040)
    {
    }
    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        writer.writeString("Pwd", new DESAlgorithmNew().EncodePwd(actionParam.Get<string>("Pwd"), "YOUR_KEY"));
        writer.writeString("NewPassword", new DESAlgorithmNew().EncodePwd(actionParam.Get<string>("NewPassword"), "YOUR_KEY"));
    }
    protected override void DecodePackage(NetReader reader)
    {
        actionResult = new ActionResult();
        actionResult["result"] = reader.getInt();
    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
