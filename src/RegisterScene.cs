/*
 * Runs the account registration screen. InitData looks up the input fields, clears the stored
 * captcha, routes every collider click to ButtonClick and asks the server for a captcha;
 * CaptchaReturn shows the code and stores it in PlayerPrefs under "CaptchaCodes". Pressing
 * BtnRegister runs the input checks in a fixed order and stops at the first failure with a tip.
 * When all checks pass, including a match against the stored captcha, it sends the registration
 * request. UserRegisterReturn then saves the account and the encoded password and moves to
 * RegisterOKScene.
 */
using Assets.Scripts.Server.Game.DTO;
using UnityEngine;

public class RegisterScene : SceneBase {

    /// <summary>
    /// Shows the captcha text that the server returned in CaptchaReturn.
    /// </summary>
    UILabel Captcha;

    UIInput account;
    UIInput password;
    UIInput captchaInput;

    public RegisterScene()
    {
       
    }

    protected override void OnInitFront()
    {
        base.OnInitFront();
        _type = SceneType.RegisterScene;
    }

    protected override void OnInitSkinFront()
    {
        base.OnInitSkinFront();

        SetMainSkinPath("Game/Register/RegisterScene");
    }

    protected override void OnInitDone()
    {
        base.OnInitDone();

        // InitData runs after the base class has finished initialising, and it reads nodes under
        // skinTransform.
        InitData();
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

    void InitData()
    {


        Captcha = skinTransform.Find("CodeInput/Captcha").GetComponent<UILabel>();

        account = skinTransform.Find("AccountInput").GetComponent<UIInput>();
        password = skinTransform.Find("PasswordInput").GetComponent<UIInput>();
        captchaInput = skinTransform.Find("CodeInput").GetComponent<UIInput>();


        // Until a captcha reply arrives the stored value is empty, and the empty-input check
        // rejects an empty entry first, so no captcha entry can pass the comparison yet.
        PlayerPrefs.SetString("CaptchaCodes", string.Empty);


        BoxCollider[] myBoxColider = skinTransform.GetComponentsInChildren<BoxCollider>();

        foreach (BoxCollider box in myBoxColider)
        {
            UIEventListener myListener = UIEventListener.Get(box.gameObject);
            // Assigning onClick replaces any earlier handler on that object, so each collider
            // calls ButtonClick once per click.
            myListener.onClick = ButtonClick;
        }

        // The reply goes to CaptchaReturn, which fills the label and the stored code.
        Net.Instance.Send(1080, CaptchaReturn, null, true, true);


    }

    /// <summary>
    /// Reads the "Captcha" string from the reply, shows it, and stores it as the value that the
    /// BtnRegister captcha check compares against. BtnCaptchaRefresh sends the same request, so a
    /// refresh replaces both the shown and the stored code.
    /// </summary>
    private void CaptchaReturn(ActionResult action)
    {
        string show = action.Get<string>("Captcha");

        Captcha.text = show;

        PlayerPrefs.SetString("CaptchaCodes", show);

    }

    void ButtonClick(GameObject click)
    {


        // BtnLogin and BtnCancel both return to LoginScene.
        if (click.name.Equals("BtnLogin"))
        {
            SceneMgr.GetInstance().SwitchingScene(SceneType.LoginScene);
        }

        if (click.name.Equals("BtnCancel"))
        {
            SceneMgr.GetInstance().SwitchingScene(SceneType.LoginScene);
        }

        // Each check shows a tip and returns on failure, so only the first problem is reported.
        // For example, "abc" fails the 6–12 length check, and "Abcdefg" passes it but fails the
        // lowercase-first check. Only the first character of the account is restricted.
        if (click.name.Equals("BtnRegister"))
        {
            if (string.IsNullOrEmpty(account.value)){
                LogicMgr.GetInstance().GetLogic<LogicTips>().AddTips("没有输入账号！");
                return;
            }

            if (account.value.Length < 6 || account.value.Length > 12)
            {
                LogicMgr.GetInstance().GetLogic<LogicTips>().AddTips("账号只能在6~12字符之间！");
                return;
            }
            // The length check above guarantees at least 6 characters here, so checkFirstLetter
            // can index the first character.
            if (!checkFirstLetter(account.value))
            {
                LogicMgr.GetInstance().GetLogic<LogicTips>().AddTips("账号必须以小写字母开头！");
                return;
            }

            if (string.IsNullOrEmpty(password.value))
            {
                LogicMgr.GetInstance().GetLogic<LogicTips>().AddTips("没有输入密码！");
                return;
            }

            if (password.value.Length < 6 || password.value.Length > 12)
            {
                LogicMgr.GetInstance().GetLogic<LogicTips>().AddTips("密码只能在6~12字符之间！");
                return;
            }

            if (string.IsNullOrEmpty(captchaInput.value))
            {
                LogicMgr.GetInstance().GetLogic<LogicTips>().AddTips("没有输入验证码！");
                return;
            }

            // The comparison is exact and case-sensitive against the code saved by the last
            // CaptchaReturn.
            if (!captchaInput.value.Equals(PlayerPrefs.GetString("CaptchaCodes")))
            {
                LogicMgr.GetInstance().GetLogic<LogicTips>().AddTips("验证码错误！");
                return;
            }

            ActionParam param = new ActionParam();
            param["PassportID"] = account.value;
            param["Password"] = password.value;
            param["Captcha"] = captchaInput.value;

            // The reply is handled by UserRegisterReturn.
            Net.Instance.Send(1070, UserRegisterReturn, param, true, true);

        }

        if (click.name.Equals("BtnCaptchaRefresh"))
        {

            Net.Instance.Send(1080, CaptchaReturn, null, true, true);

        }
    }

    /// <summary>
    /// Returns true only when the first character is an ASCII lowercase letter 'a' to 'z'. An empty
    /// string would throw IndexOutOfRangeException, so callers check the length first.
    /// </summary>
    bool checkFirstLetter(string str)
    {
        char[] tmp = str.ToCharArray();
        char first = tmp[0];
        if (first >= 'a' && first <= 'z')
        {
            return true;
        }
        
        return false;
        
    }

    /// <summary>
    /// A "result" of 0 means success. Any other value, including a missing one read as 0 only if
    /// Get returns the default, is treated as failure in the else branch.
    /// </summary>
    private void UserRegisterReturn(ActionResult action)
    {
        int result = action.Get<int>("result");


        if (result == 0)
        {
            Debug.Log("用户注册成功！");
            // The account and password are read from the input fields when the reply arrives, not
            // when the request was sent.
            PlayerPrefs.SetString("Account", account.value);
            // Stores the password encoded by DESAlgorithmNew.EncodePwd, with the device ID as the
            // second argument, rather than as plain text.
            PlayerPrefs.SetString("Password", new DESAlgorithmNew().EncodePwd(password.value, GameSetting.Instance.DeviceID));

            // Clears the stored captcha so an old code cannot match on a later visit.
            PlayerPrefs.SetString("CaptchaCodes", string.Empty);

            SceneMgr.GetInstance().SwitchingScene(SceneType.RegisterOKScene);               
        }
        else
        {
            // Every non-zero result shows the same generic failure tip.
            LogicMgr.GetInstance().GetLogic<LogicTips>().AddTips("注册失败，请您重试！");
        }
    }
}
