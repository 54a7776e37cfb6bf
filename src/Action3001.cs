/*
 * Performs the first login step as request 3001. It sends device, screen, retail, server and
 * version details, with the password encoded by DESAlgorithmNew.EncodePwd. On a loginflag of 1 it
 * reads the user ID, the SSKey and the data and connect server addresses. The user ID is cached in
 * PlayerPrefs for later requests such as Action2009 and Action2010, the connect server IP becomes
 * the socket URL through NetWriter.setSocketUrl, and the result keys match the names Action3002
 * reads from its ActionParam.
 */
using System;
using UnityEngine;


public class Action3001 : GameAction
{
    private ActionResult actionResult;

    public Action3001() : base(3001)
    {
    }

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
        String pswencode = new DESAlgorithmNew().EncodePwd(GameSetting.Instance.Password, "YOUR_KEY");
        writer.writeInt32("MobileType", GameSetting.Instance.MobileType);
        writer.writeString("PassportId", GameSetting.Instance.Pid);
        writer.writeString("Password", pswencode);

        writer.writeString("DeviceID", GameSetting.Instance.DeviceID);
        writer.writeInt32("ScreenX", GameSetting.Instance.ScreenX);
        writer.writeInt32("ScreenY", GameSetting.Instance.ScreenY);
        writer.writeString("RetailID", GameSetting.Instance.RetailID);
        writer.writeInt32("GameType", GameSetting.Instance.GameType);
        writer.writeInt32("ServerID", GameSetting.Instance.ServerID);
        writer.writeString("RetailUser", String.Empty);
        writer.writeString("ClientAppVersion", GameSetting.Instance.ClientAppVersion);
        writer.writeString("DeviceName", GameSetting.Instance.DeviceName);        
        writer.writeInt32("VersionCode", GameSetting.Instance.ClientAppVersionCode);
        writer.writeInt32("GameId", GameSetting.Instance.GameID);
	}
	
	protected override void DecodePackage(NetReader reader)
	{
        actionResult = new ActionResult();
        // Any flag other than 1 stores only "loginflag" and reads nothing further, so no server
        // address or user ID is kept.
        var loginflag = reader.getInt();
        actionResult["loginflag"] = loginflag;
        if (loginflag==1)
        {
            // Eight values are read in fixed order: the int user ID and the SSKey string, then the
            // IP string, game ID and server ID for the data server, then the same three for the
            // connect server.
            actionResult["UserID"] = reader.getInt();
            actionResult["SSKey"] = reader.readString();
            actionResult["DataServerIP"] = reader.readString();
            actionResult["DataServerGameID"] = reader.getInt();
            actionResult["DataServerID"] = reader.getInt();
            actionResult["ConnectServerIP"] = reader.readString();
            actionResult["ConnectServerGameID"] = reader.getInt();
            actionResult["ConnectServerID"] = reader.getInt();
            Debug.Log("userid:"+ actionResult["UserID"]);
            PlayerPrefs.SetInt("UserID", actionResult.Get<int>("UserID"));
            //设置连接服务器地址
            NetWriter.setSocketUrl(actionResult.Get<string>("ConnectServerIP"));
        }else {
			Debug.Log("登陆失败");
		}
	}
	
	public override ActionResult GetResponseData()
	{
		return actionResult;
	}
}
