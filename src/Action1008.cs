/*
 * Reads the player profile from the reply straight into the shared UserModel, field by field, and
 * copies the three guide values into PlayerPrefs as strings. The returned result stays empty, so
 * callers read the model instead of the result.
 */
using UnityEngine;

/// <summary>
/// 玩家信息: fills UserModel and keeps the guide flags in PlayerPrefs
/// </summary>
public class Action1008 : GameAction
{
    private ActionResult actionResult;
    public Action1008() : base(1008)
    {
    }
    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
    }
    protected override void DecodePackage(NetReader reader)
    {
        actionResult = new ActionResult();
        // The model is filled in place, so nothing else needs to run after the reply for other
        // code to see the new values.
        UserModel user = ModelMgr.GetInstance().GetModel<UserModel>();
        // Each read consumes the next value, so reordering or dropping a line shifts every field
        // after it.
        user.userId = reader.getInt();
        user.nickName = reader.readString();
        user.sex = reader.getInt();
        user.city = reader.readString();
        user.icon = reader.readString();
        user.gold = reader.getInt();
        user.exp = reader.getInt();
        user.lv = reader.getInt();
        user.energyWind = reader.getInt();
        user.energyFire = reader.getInt();
        user.energyThunder = reader.getInt();
        user.energyIce = reader.getInt();
        user.newMailCount = reader.getInt();
        user.GuideFlag = reader.getInt();
        user.GuideStep = reader.getInt();
        user.ARGuideFlag = reader.getInt();
        // Stored as text: a GuideStep of 3 is written as "3", so readers must parse it back.
        PlayerPrefs.SetString("GuideFlag", user.GuideFlag.ToString());
        PlayerPrefs.SetString("GuideStep", user.GuideStep.ToString());
        PlayerPrefs.SetString("ARGuideFlag", user.ARGuideFlag.ToString());
    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
