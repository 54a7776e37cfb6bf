/*
 * Uploads three guide flags as request 2008. Each flag is read from PlayerPrefs as a string and
 * parsed to an int, so a missing or non-numeric value makes int.Parse throw. The reply body is not
 * read, and GetResponseData returns the empty result created while sending.
 */
using UnityEngine;

public class Action2008 : GameAction
{
    private ActionResult actionResult;

    public Action2008()
        : base(2008)
    {
    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        actionResult = new ActionResult();
        writer.writeInt32("GuideFlag", int.Parse(PlayerPrefs.GetString("GuideFlag")));
        writer.writeInt32("GuideStep", int.Parse(PlayerPrefs.GetString("GuideStep")));
        writer.writeInt32("ARGuideFlag", int.Parse(PlayerPrefs.GetString("ARGuideFlag")));
    }

    protected override void DecodePackage(NetReader reader)
    {

    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
