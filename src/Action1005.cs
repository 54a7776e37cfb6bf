/// <summary>
/// 创建角色: result 0 success, 1 nickname length, 2 nickname taken
/// </summary>
public class Action1005 : GameAction
{
    private ActionResult actionResult;
    public Action1005() : base(1005)
    {
    }
    /// <summary>
    /// Copies four values by case-sensitive key. A missing UserName, City or SSKey goes out as
    /// null, and a missing Sex goes out as 0.
    /// </summary>
    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        writer.writeString("UserName", actionParam.Get<string>("UserName"));
        writer.writeInt32("Sex", actionParam.Get<int>("Sex"));
        writer.writeString("City", actionParam.Get<string>("City"));
        writer.writeString("SSKey", actionParam.Get<string>("SSKey"));
    }
    protected override void DecodePackage(NetReader reader)
    {
        // A new result is made for each reply, so GetResponseData returns null until a reply has
        // been decoded.
        actionResult = new ActionResult();
        actionResult["result"] = reader.getInt();
    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
