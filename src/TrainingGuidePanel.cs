/*
 * Pauses play to show one of five tip pictures, chosen by the GuideStep preference, and moves the
 * guide forward as the player presses OK. InitData silences the Player-tagged object, sets
 * Time.timeScale to 0, and shows the picture for the stored step. It then writes the next step
 * back. nowStep keeps the step that was read, so ButtonClick knows what the OK press means. Most
 * OK presses resume play and close the panel. Step 3 shows a second picture first, and step 4 ends
 * the guide and loads the guide end scene.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 游戏暂停面板
/// </summary>
public class TrainingGuidePanel : PanelBase
{
    /// <summary>
    /// Mirrors the GuideStep preference; it is incremented and written back as the guide advances.
    /// </summary>
    int step;

    UITexture TipsPic1;

    UITexture TipsPic2;

    UITexture TipsPic3;

    UITexture TipsPic4;

    UITexture TipsPic5;

    UISprite BtnOK;

    GameObject player;

    #region Public Method
    public TrainingGuidePanel()
    { }

    protected override void OnInitFront()
    {
        base.OnInitFront();
        _type = PanelName.TrainingGuidePanel;
        _maskStyle = PanelMgr.PanelMaskSytle.BlackAlpha;
        _showStyle = PanelMgr.PanelShowStyle.CenterScaleBigNomal;
    }

    protected override void OnInitSkinFront()
    {
        base.OnInitSkinFront();
        SetMainSkinPath("Game/Guide/TrainingGuidePanel");
    }

    protected override void OnInitDone()
    {
        base.OnInitDone();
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
        InitData(sceneArgs);
    }

    public override void OnShowed()
    {
        base.OnShowed();
    }
    #endregion

    #region Private Method

    /// <summary>
    /// 初始化数据
    /// </summary>
    private void InitData(params object[] sceneArgs)
    {
        player = GameObject.FindGameObjectWithTag("Player");
        player.SendMessage("StopAudio");
        // A timeScale of 0 pauses scaled-time game logic until a button press sets it back to 1.
        Time.timeScale = 0;

        TipsPic1 = skinTransform.Find("PanelContainer/TipsPic1").GetComponent<UITexture>();

        TipsPic2 = skinTransform.Find("PanelContainer/TipsPic2").GetComponent<UITexture>();

        TipsPic3 = skinTransform.Find("PanelContainer/TipsPic3").GetComponent<UITexture>();

        TipsPic4 = skinTransform.Find("PanelContainer/TipsPic4").GetComponent<UITexture>();

        TipsPic5 = skinTransform.Find("PanelContainer/TipsPic5").GetComponent<UITexture>();

        BtnOK = skinTransform.Find("BtnOK").GetComponent<UISprite>();

        // GuideStep must hold an integer string, or int.Parse throws before any listener is
        // attached.
        step = int.Parse(PlayerPrefs.GetString("GuideStep"));
        // nowStep keeps the value read here, because step may be incremented below.
        nowStep = step;

        
        Debug.Log("当前引导步骤：" + step);

		// Steps 0 and 1 advance the stored step at once, while steps 2 and 3 leave it for
		// ButtonClick. Any other value, such as 99, matches no case and leaves every picture as
		// the skin set it.
		switch(step)
		{
			case 0:
				TipsPic1.gameObject.SetActive(true);
				TipsPic2.gameObject.SetActive(false);
				TipsPic3.gameObject.SetActive(false);
				TipsPic4.gameObject.SetActive(false);
				TipsPic5.gameObject.SetActive(false);
				BtnOK.spriteName = "NN508_1";
				step++;

				PlayerPrefs.SetString("GuideStep", step.ToString());
				break;
			case 1:
				TipsPic1.gameObject.SetActive(false);
				TipsPic2.gameObject.SetActive(false);
				TipsPic3.gameObject.SetActive(true);
				TipsPic4.gameObject.SetActive(false);
				TipsPic5.gameObject.SetActive(false);
				BtnOK.spriteName = "NN508_3";
				step++;

				PlayerPrefs.SetString("GuideStep", step.ToString());
				break;
			case 2:
				TipsPic1.gameObject.SetActive(false);
				TipsPic2.gameObject.SetActive(false);
				TipsPic3.gameObject.SetActive(false);
				TipsPic4.gameObject.SetActive(false);
				TipsPic5.gameObject.SetActive(true);
				BtnOK.spriteName = "NN508_3";
				break;
			case 3:
				TipsPic1.gameObject.SetActive(false);
				TipsPic2.gameObject.SetActive(false);
				TipsPic3.gameObject.SetActive(false);
				TipsPic4.gameObject.SetActive(true);
				TipsPic5.gameObject.SetActive(false);
				BtnOK.spriteName = "NN508_3";
				break;
		}

        BoxCollider[] collider = skinTransform.GetComponentsInChildren<BoxCollider>();
        foreach (BoxCollider item in collider)
        {
            UIEventListener listener = UIEventListener.Get(item.gameObject);
            listener.onClick = ButtonClick;
        }
    }

    int nowStep;

    /// <summary>
    /// 恢复游戏界面操作
    /// </summary>
    /// <param name="click"></param>
    private void ButtonClick(GameObject click)
    {
        if (click.name.Equals("BtnOK"))
        {
            // At step 2 the advance to 3 happens only when OK is pressed, and then play resumes.
            if (nowStep == 2)
            {
                step++;
                PlayerPrefs.SetString("GuideStep", step.ToString());

                player.SendMessage("PlayAudio");    
                Time.timeScale = 1;
                Close();
            }
            else if (nowStep == 3)
            {
                // Step 3 takes two presses. The first swaps to TipsPic2 and stores step 4 while
                // the game stays paused.
                TipsPic1.gameObject.SetActive(false);
                TipsPic2.gameObject.SetActive(true);
                TipsPic3.gameObject.SetActive(false);
                TipsPic4.gameObject.SetActive(false);
                TipsPic5.gameObject.SetActive(false);

                step++;
                PlayerPrefs.SetString("GuideStep", step.ToString());
                nowStep = 4;
            }
            else if (nowStep == 4)
            {
                // Marks the whole guide as done: GuideFlag becomes 1 and GuideStep jumps to 99, a
                // value no case in InitData handles.
                PlayerPrefs.SetString("GuideFlag", "1");
                PlayerPrefs.SetString("GuideStep", "99");

                Time.timeScale = 1;
                player.SendMessage("GameOver");

                // Object.Destroy is deferred to the end of the frame, so the indices stay valid
                // while looping over childCount.
                GameObject uiRoot = GameObject.FindGameObjectWithTag("UI Root 3D");
                for (int i = 0; i < uiRoot.transform.childCount; i++)
                {
                    GameObject go = uiRoot.transform.GetChild(i).gameObject;
                    GameObject.Destroy(go);
                }

                Platform.ClearEnvGoCache();
                Close();

                SceneMgr.GetInstance().SwitchingScene(SceneType.TrainingGuideEndScene);

                
            }
            else
            {
                // Steps 0 and 1, and any unhandled step, just resume audio and time and close.
                // Their advance was already stored in InitData.
                player.SendMessage("PlayAudio");
                Time.timeScale = 1;
                Close();
            }
        }
    }

    /// <summary>
    /// 延迟关闭
    /// </summary>
    /// <param name="time"></param>
    /// <returns></returns>
    private IEnumerator DelayClose(float time)
    {
        yield return new WaitForSeconds(time);
        Close();
    }

    private IEnumerator SwitchGuideToNextStep(float time)
    {
        yield return new WaitForSeconds(time);
        // After a scaled-time wait, opens the stop-game panel with the current GuideStep string as
        // its argument.
        PanelMgr.GetInstance().ShowPanel(PanelName.StopGamePanel, PlayerPrefs.GetString("GuideStep"));

    }


    #endregion
}
