/*
 * Sends a task type, read from the taskType parameter and written as TaskType, and stores the
 * reply's single integer under "Result".
 */
using UnityEngine;
using Assets.Scripts.Server;

public class Action8101 :GameAction
{
    private ActionResult actionResult;

    public Action8101()
        : base(8101)
    {
    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        writer.writeInt32("TaskType", actionParam.Get<int>("taskType"));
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
