/*
 * Sends one mail ID, taken from the mailID parameter and written as a 32-bit integer, and stores
 * the single integer reply under "Result".
 */
using UnityEngine;
using Assets.Scripts.Server;
public class Action9112: GameAction
{
    private ActionResult actionResult;

    public Action9112()
        : base(9112)
    {
    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        writer.writeInt32("MailID", actionParam.Get<int>("mailID"));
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
