/*
 * Sign-in screen that logs in with an account and password, then joins the game server and moves
 * on to role creation or the main scene. InitData restores saved credentials from PlayerPrefs,
 * decoding the password with the device ID, and binds colliders to ButtonClick. BtnLogin treats a
 * ccc: prefixed account as a server IP setting and clear as a reset. Otherwise it stores the
 * credentials in GameSetting and sends a passport login. LoginReturn saves the credentials and
 * forwards the returned server values in an access request, and ServerLoginReturn uses that reply
 * to choose the next scene.
 */
using UnityEngine;

public class LoginScene : SceneBase
{
    private UIInput account;
    private UIInput password;

    protected override void OnInitFront()
    {
        base.OnInitFront();
        // Tags this scene as LoginScene for the base class.
        this._type = SceneType.LoginScene;
    }

    protected override void OnInitSkinFront()
    {
        base.OnInitSkinFront();
        SetMainSkinPath("Game/Login/LoginScene");
    }

    protected override void OnInitDone()
    {
        base.OnInitDone();
        this.InitData();
    }

    protected override void OnDestroyDone()
    {
        base.OnDestroyDone();
    }

    protected override void OnDestroyFront()
    {
        base.OnDestroyFront();
    }

    protected override void OnClick(GameObject target)
    {
        base.OnClick(target);
        ButtonClick(target);
    }

    public override void OnInit(params object[] sceneArgs)
    {
        base.OnInit(sceneArgs);
    }

    public override void OnShowed()
    {
        base.OnShowed();
    }

    private void InitData()
    {
        account = skinTransform.Find("AccountInput").GetComponent<UIInput>();
        password = skinTransform.Find("PasswordInput").GetComponent<UIInput>();

        // PlayerPrefs.GetString returns an empty string for a missing key, so only stored
        // non-empty values fill the inputs.
        if (PlayerPrefs.GetString("Account") != null
            && PlayerPrefs.GetString("Account") != string.Empty)
        {
            account.value = PlayerPrefs.GetString("Account"); 
        }
        if (PlayerPrefs.GetString("Password") != null
            && PlayerPrefs.GetString("Password") != string.Empty)
        {
            // Decoding with DESAlgorithmNew keyed by the device ID reverses the encoding applied
            // in LoginReturn.
            password.value = new DESAlgorithmNew().DecodePwd(PlayerPrefs.GetString("Password"), GameSetting.Instance.DeviceID);
        }

        BoxCollider[] colliders = skinTransform.GetComponentsInChildren<BoxCollider>();
        foreach (BoxCollider item in colliders)
        {
            UIEventListener listener = UIEventListener.Get(item.gameObject);
            listener.onClick = ButtonClick;
        }
    }

    private void ButtonClick(GameObject click)
    {
        if (click.name.Equals("BtnLogin"))
        {
            // An account starting with ccc: is not a login: everything after the prefix is saved
            // as Config_ServerIP, and a restart is requested.
            if (account.value.StartsWith("ccc:"))
            {
                string ip = account.value.Substring("ccc:".Length);
                PlayerPrefs.SetString("Config_ServerIP", ip);
                LogicMgr.GetInstance().GetLogic<LogicTips>().AddTips(ip +"设置IP成功，请重启游戏！");
                return;
            }
            else if (account.value.Equals("clear"))
            {
                // Empties the saved IP and resets Main.SERVER_IP to SERVER_IP_TMP, again asking
                // for a restart.
                PlayerPrefs.SetString("Config_ServerIP", string.Empty);
                Main.SERVER_IP = Main.SERVER_IP_TMP;
                LogicMgr.GetInstance().GetLogic<LogicTips>().AddTips("IP初始化完成，请重启游戏！");
                return;
            }
            else if (account.value == string.Empty)
            {
                LogicMgr.GetInstance().GetLogic<LogicTips>().AddTips("没有输入账号！");
            }
            else if (password.value == string.Empty)
            {
                LogicMgr.GetInstance().GetLogic<LogicTips>().AddTips("没有输入密码！");
            }
            else
            {
                // The credentials are stored in GameSetting before the request is sent without
                // parameters.
                GameSetting.Instance.Pid = account.value;
                GameSetting.Instance.Password = password.value;
                try
                {
                    Net.Instance.Send((int)ProtoIndexes.S_PassportLogin, this.LoginReturn, null,true,true);
                }
                catch (System.Exception e)
                {
                    // An exception thrown while sending is shown to the player as a tip.
                    LogicMgr.GetInstance().GetLogic<LogicTips>().AddTips(e.Message);
                }
            }
        }
        // A separate if rather than else-if, but the names differ, so at most one branch runs per
        // click.
        if (click.name.Equals("BtnRegister"))
        {
            SceneMgr.GetInstance().SwitchingScene(SceneType.RegisterScene);
        }
    }

    private void LoginReturn(ActionResult action)
    {
        // Success requires loginflag 1; a null reply also shows the wrong-credentials tip.
        if(action!=null&&action.Get<int>("loginflag")==1)
        {
            PlayerPrefs.SetString("Account", account.value);
            // The password is saved in encoded form keyed by the device ID, matching the decode in
            // InitData.
            PlayerPrefs.SetString("Password", new DESAlgorithmNew().EncodePwd(password.value, GameSetting.Instance.DeviceID));
            PlayerPrefs.SetString("UpdateTipsFlag", "0");
            PlayerPrefs.SetString("LotteryCheck", "0");

            //调用dc
            DCAccount.login( account.value);

            // The eight values from the passport reply are copied unchanged into the access-server
            // request.
            int userID = action.Get<int>("UserID");
            string SSKey = action.Get<string>("SSKey");
            string dataServerIP = action.Get<string>("DataServerIP");
            int dataServerGameID = action.Get<int>("DataServerGameID");
            int dataServerID = action.Get<int>("DataServerID");
            string connectServerIP = action.Get<string>("ConnectServerIP");
            int connectServerGameID = action.Get<int>("ConnectServerGameID");
            int connectServerID = action.Get<int>("ConnectServerID");
            Debug.Log("UserID=" + userID);
            ActionParam param = new ActionParam();
            param["UserID"] = userID;
            param["SSKey"] = SSKey;
            param["DataServerIP"] = dataServerIP;
            param["DataServerGameID"] = dataServerGameID;
            param["DataServerID"] = dataServerID;
            param["ConnectServerIP"] = connectServerIP;
            param["ConnectServerGameID"] = connectServerGameID;
            param["ConnectServerID"] = connectServerID;

            Net.Instance.Send((int)ProtoIndexes.S_AccessServer, this.ServerLoginReturn, param, true, false);
            
        }else
        {
            LogicMgr.GetInstance().GetLogic<LogicTips>().AddTips("您输入的账号或密码不正确！");
        }
    }

    private void ServerLoginReturn(ActionResult action)
    {
        // A GuideID equal to CreateRole leads to CreateRoleScene, passing the SSKey; any other
        // value, or a null reply, leads to MainScene.
        if (action!= null && action.Get<int>("GuideID")==(int)GuideRoleProtocol.CreateRole)
        {
            Debug.Log("Goto CreateRoleScene");
            SceneMgr.GetInstance().SwitchingScene(SceneType.CreateRoleScene, action.Get<string>("SSKey"));
        }
        else
        {
            SceneMgr.GetInstance().SwitchingScene(SceneType.MainScene);
        }
    }

    /// <summary>
    /// Fills the inputs with the passportID and password from a registration reply; a null reply
    /// changes nothing.
    /// </summary>
    private void RegisReturn(ActionResult action)
    {
        if (action == null) return;
        Debug.Log("一键注册成功：账号:" + action.Get<string>("passportID"));
        account.value = action.Get<string>("passportID");
        password.value = action.Get<string>("password");
    }
}
