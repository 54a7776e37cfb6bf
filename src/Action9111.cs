/*
 * Sends a mail to one user, with recipient ID, name and content taken from toUserID, toUserName
 * and content. The mail type is fixed to MailType.notice whatever the input, and the single
 * integer reply is stored under "Result".
 */
using UnityEngine;
using Assets.Scripts.Server;
public class Action9111 : GameAction
{
    private ActionResult actionResult;

    public Action9111()
        : base(9111)
    {
    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        writer.writeInt32("ToUserID", actionParam.Get<int>("toUserID"));
        writer.writeString("ToUserName", actionParam.Get<string>("toUserName"));
        writer.writeString("Content", actionParam.Get<string>("content"));
        writer.writeInt32("MailType", (int)MailType.notice);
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
