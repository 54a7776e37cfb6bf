/*
 * Submits a score for a ranking type, taken from the rankingType and score parameters.
 * DecodePackage reads nothing from the reply and returns an empty result, so callers get no data
 * back.
 */
using UnityEngine;
using Assets.Scripts.Server;

public class Action9202 :GameAction
{
    private ActionResult actionResult;

    public Action9202()
        : base(9202)
    {
    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        writer.writeInt32("RankingType", actionParam.Get<int>("rankingType"));
        writer.writeInt32("Score", actionParam.Get<int>("score"));
        Debug.Log("Action9202 Request");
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
