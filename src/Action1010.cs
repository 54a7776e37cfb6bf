/*
 * Request 1010 sends the caller's "HeadIconID" string and decodes the reply as one integer under
 * "Result", which GetResponseData returns.
 */
using Assets.Scripts.Server.Game.VO;

public class Action1010 : GameAction
{
    private ActionResult actionResult;
    public Action1010()
        : base(1010)
    {

    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        writer.writeString("HeadIconID", actionParam.Get<string>("HeadIconID"));
    }

    protected override void DecodePackage(NetReader reader)
    {
        actionResult = new ActionResult();
        actionResult["Result"] = reader.getInt();
    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }

}
