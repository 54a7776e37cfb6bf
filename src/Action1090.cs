/*
 * Sends the client version string, its version code and the mobile type as request 1090, and keeps
 * the single int reply under the lowercase key "result"; GetResponseData returns null until
 * DecodePackage has run.
 */
using UnityEngine;

/// <summary>
/// 手机客户端更新接口
/// </summary>
public class Action1090 : GameAction
{
    private ActionResult actionResult;
    public Action1090() : base(1090)
    {
    }
    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        writer.writeString("version", GameSetting.Instance.ClientAppVersion);
        writer.writeInt32("MobileType", GameSetting.Instance.MobileType);
		writer.writeInt32("versionCode", GameSetting.Instance.ClientAppVersionCode);
    }
    protected override void DecodePackage(NetReader reader)
    {
        actionResult = new ActionResult();
        actionResult["result"] = reader.getInt();
    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
