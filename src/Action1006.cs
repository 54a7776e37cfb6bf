/*
 * Builds request 1006 from three profile values in the caller's ActionParam, then adds the
 * device's mobile type and name from GameSetting, in this fixed order. The reply is decoded into
 * one integer stored under "Result".
 */
using Assets.Scripts.Server.Game.VO;

public class Action1006 : GameAction
{
    private ActionResult actionResult;
    public Action1006()
        : base(1006)
    {

    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        writer.writeString("NickName", actionParam.Get<string>("NickName"));
        writer.writeInt32("Sex", actionParam.Get<int>("Sex"));
        writer.writeString("City", actionParam.Get<string>("City"));
        writer.writeInt32("MobileType", GameSetting.Instance.MobileType);
        writer.writeString("DeviceName", GameSetting.Instance.DeviceName);
    }

    protected override void DecodePackage(NetReader reader)
    {
        // A fresh ActionResult on each decode means no value is carried over from an earlier
        // reply.
        actionResult = new ActionResult();
        actionResult["Result"] = reader.getInt();
    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }

}
