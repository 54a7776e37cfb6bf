/*
 * Asks the server whether a client update exists, sending the version, mobile type, a fixed
 * newFlag of 1 and the version code, and copies the reply into the shared VersionUpdateModel. The
 * result code is always stored; the five strings after it are read only when it is non-zero.
 */
using UnityEngine;
using Assets.Scripts.Game.Model;

public class Action2007 : GameAction
{
    /// <summary>
    /// 0无可用更新,1有可用更新,2版本号已被使用,
	///		101渠道号错误, 102机型错误, 103CT号已被使用, 109apk路径错误
    /// </summary>
    private ActionResult actionResult;

    public Action2007() : base(2007)
    {
    }
    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        writer.writeString("version", GameSetting.Instance.ClientAppVersion);
        writer.writeInt32("MobileType", GameSetting.Instance.MobileType);
        writer.writeInt32("newFlag", 1);
        writer.writeInt32("versionCode", GameSetting.Instance.ClientAppVersionCode);
    }
    protected override void DecodePackage(NetReader reader)
    {
        Debug.Log("Action2007...DecodePackage");
        actionResult = new ActionResult();
        int result = reader.getInt();
        actionResult["result"] = result;
        Debug.Log("updateReuslt:"+result);
        // The model is fetched and given the result before the branch, so a zero result still
        // reaches it.
        VersionUpdateModel vm = ModelMgr.GetInstance().GetModel<VersionUpdateModel>();
        vm.Result = actionResult.Get<int>("result");
        // With a zero result nothing more is read, so the title, desc, VersionCode and updateUrl
        // keep whatever values the model already held.
        if (result != 0)
        {
            actionResult["Title"] = reader.readString();
            actionResult["Desc"] = reader.readString();
            //安卓
            actionResult["AndroidUpdateUrl"] = reader.readString();
            // The iOS URL must still be read to reach VersionCode, but it is kept only in the
            // result, never in the model.
            actionResult["IOSUpdateUrl"] = reader.readString();
            actionResult["VersionCode"] = reader.readString();
            Debug.Log("Title"+ actionResult["Title"]);
            Debug.Log("Desc" + actionResult["Desc"]);
            Debug.Log("AndroidUpdateUrl" + actionResult["AndroidUpdateUrl"]);
            Debug.Log("IOSUpdateUrl" + actionResult["IOSUpdateUrl"]);
            Debug.Log("VersionCode" + actionResult["VersionCode"]);
            vm.title = actionResult.Get<string>("Title");
            vm.desc = actionResult.Get<string>("Desc");
            vm.VersionCode = actionResult.Get<string>("VersionCode");

            // updateUrl is always taken from the Android URL.
            vm.updateUrl = actionResult.Get<string>("AndroidUpdateUrl");
            Debug.Log("android系统");
            vm.updateUrl = actionResult.Get<string>("AndroidUpdateUrl");

        }
        
    }

   

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
