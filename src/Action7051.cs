/*
 * Asks the server to upgrade one car item, sending CarItemID and StrongType from the carItemID and
 * strongType parameters, and stores the single integer reply under "Result".
 */
using UnityEngine;
using Assets.Scripts.Server;
/// <summary>
/// 执行改装车升级
/// </summary>
public class Action7051 : GameAction
{
    private ActionResult actionResult;
    public Action7051()
        : base(7051)
    {
    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        writer.writeInt32("CarItemID", actionParam.Get<int>("carItemID"));
        writer.writeInt32("StrongType", actionParam.Get<int>("strongType"));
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
