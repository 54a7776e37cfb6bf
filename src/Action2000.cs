/// <summary>
/// Sends the "codes" string from the ActionParam as request 2000, and decodes an int "result"
/// followed by a "desc" string, read in that order.
/// </summary>
public class Action2000 : GameAction
{
    private ActionResult actionResult;

    public Action2000() : base(2000) {
    }

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{        
        writer.writeString("codes", actionParam.Get<string>("codes"));
	}

	protected override void DecodePackage(NetReader reader)
	{
        actionResult = new ActionResult();
        actionResult["result"] = reader.getInt();
        actionResult["desc"] = reader.readString();
    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
