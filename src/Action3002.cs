/*
 * Performs the second login step as request 3002. It sends the same device details as Action3001
 * under partly different keys (Pid, Pwd, ClientAppVersionCode, and no GameId), plus the user ID,
 * SSKey and server fields read from the ActionParam. On a loginflag of 1 it reads the session ID,
 * user ID, guide ID and a new SSKey, sets the user and session IDs on NetWriter, and then rebuilds
 * the heartbeat through Net.Instance.
 */
using System;
using UnityEngine;


public class Action3002 : GameAction
{
	private ActionResult actionResult;

	public Action3002() : base(3002)
	{
	}
	
	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
	{
		String pswencode = new DESAlgorithmNew().EncodePwd(GameSetting.Instance.Password, "YOUR_KEY");
        writer.writeInt32("MobileType", GameSetting.Instance.MobileType);
        writer.writeString("Pid", GameSetting.Instance.Pid);
        writer.writeString("Pwd", pswencode);

        writer.writeString("DeviceID", GameSetting.Instance.DeviceID);
        writer.writeInt32("ScreenX", GameSetting.Instance.ScreenX);
        writer.writeInt32("ScreenY", GameSetting.Instance.ScreenY);
        writer.writeString("RetailID", GameSetting.Instance.RetailID);
        writer.writeInt32("GameType", GameSetting.Instance.GameType);
        writer.writeInt32("ServerID", GameSetting.Instance.ServerID);
        writer.writeString("RetailUser", String.Empty);
        writer.writeString("ClientAppVersion", GameSetting.Instance.ClientAppVersion);
        writer.writeString("DeviceName", GameSetting.Instance.DeviceName);
        writer.writeInt32("ClientAppVersionCode", GameSetting.Instance.ClientAppVersionCode);
        // These server-side fields come from the ActionParam rather than GameSetting, so the
        // caller supplies all eight keys, using the names Action3001 gives its login reply.
        writer.writeInt32("UserId", actionParam.Get<int>("UserID"));
        writer.writeString("SSKey", actionParam.Get<string>("SSKey"));
        writer.writeString("ConnectServerIP", actionParam.Get<string>("ConnectServerIP"));
        writer.writeInt32("ConnectServerGameID", actionParam.Get<int>("ConnectServerGameID"));
        writer.writeInt32("ConnectServerID", actionParam.Get<int>("ConnectServerID"));
        writer.writeString("DataServerIP", actionParam.Get<string>("DataServerIP"));
        writer.writeInt32("DataServerGameID", actionParam.Get<int>("DataServerGameID"));
        writer.writeInt32("DataServerID", actionParam.Get<int>("DataServerID"));
        
	}
	
	protected override void DecodePackage(NetReader reader)
	{
        actionResult = new ActionResult();
		// Unlike Action3001, the session fields come first here: the SessionID string, then the
		// UserID and GuideID ints, then SSKey; any other flag reads nothing further.
		var loginflag = reader.getInt();
		actionResult["loginflag"] = loginflag;
		if(loginflag==1)
		{
			actionResult["SessionID"] = reader.readString();
            actionResult["UserID"] = reader.getInt();    
            actionResult["GuideID"] = reader.getInt();
            actionResult["SSKey"] = reader.readString();
            Debug.Log("UserID:"+actionResult["UserID"].ToString());
            Debug.Log("SessionID:" + actionResult["SessionID"]);
            // The int UserID is turned into a ulong through its string form; a negative ID would
            // make ulong.Parse throw OverflowException.
            NetWriter.setUserID(ulong.Parse(actionResult["UserID"].ToString()));
            NetWriter.setSessionID(actionResult.Get<string>("SessionID"));
            // Runs only after both the user ID and the session ID have been set on NetWriter.
            Net.Instance.ReBuildHearbeat();
		}
		else
		{
			Debug.Log("登陆失败");
		}
       
                
	}
	
	public override ActionResult GetResponseData()
	{
		return actionResult;
	}
}
