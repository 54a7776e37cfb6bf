/*
 * Uploads the result of a parkour run as request 1030. SendParameter takes the energy counts and
 * distance from UserParkourData, the user and current car from UserModel, and the score, powerup
 * counts and start/end times from the ActionParam. It writes them as named fields and adds an MD5
 * signature over a query-style string of the same values. DecodePackage reads a single int into
 * "Result", which GetResponseData returns; before a decode it returns null.
 */
using Assets.Scripts.Game.Model;
using System;
using UnityEngine;
/// <summary>
/// 跑酷数据上传
/// </summary>
public class Action1030 : GameAction
{
    private ActionResult actionResult;
    public Action1030() : base(1030)
    {
    }
    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        UserModel userModel = ModelMgr.GetInstance().GetModel<UserModel>();
        UserParkourData userParkData = ModelMgr.GetInstance().GetModel<UserParkourData>();
        // Computed once, so the Timestamp field and the signed string carry the same value.
        string timestamp = ConvertDateTimeInt(DateTime.Now).ToString();
        writer.writeInt32("Energy", userParkData.energy);
        writer.writeInt32("EnergyWind", userParkData.energyWind);
        writer.writeInt32("EnergyFire", userParkData.energyFire);
        writer.writeInt32("EnergyThunder", userParkData.energyThunder);
        writer.writeInt32("EnergyIce", userParkData.energyIce);
        writer.writeInt32("Distance", userParkData.distance);
        // Exp carries the same Score value that is also written under Score below.
        writer.writeInt32("Exp", actionParam.Get<int>("Score"));
        writer.writeInt32("UserId", userModel.userId);
        
        writer.writeInt32("PassportId", -1);
        writer.writeInt32("UsePickupPowerupCount", actionParam.Get<int>("UsePickupPowerupCount"));
        writer.writeInt32("UseSpeedUpHitPowerupCount", actionParam.Get<int>("UseSpeedUpHitPowerupCount"));
        writer.writeInt32("Score", actionParam.Get<int>("Score"));
        writer.writeString("startTime", actionParam.Get<string>("startTime"));
        writer.writeString("endTime", actionParam.Get<string>("endTime"));
        writer.writeInt32("CarId", userModel.currentCar.id);
        writer.writeString("Timestamp", timestamp);
        // Fields are joined as key=value pairs separated by & in a fixed order, so changing any
        // value, key or position changes the digest; PassportId is not part of it. Example: energy
        // 5 and distance 120 make the string start Energy=5&EnergyWind=... and contain
        // &Distance=120&Exp=...
        string signStr = "Energy=" + userParkData.energy
          + "&EnergyWind=" + userParkData.energyWind
          + "&EnergyFire=" + userParkData.energyFire
          + "&EnergyThunder=" + userParkData.energyThunder
          + "&EnergyIce=" + userParkData.energyIce
          + "&Distance=" + userParkData.distance
          + "&Exp=" + actionParam.Get<int>("Score")
          + "&UserId=" + userModel.userId
          + "&UsePickupPowerupCount=" +  actionParam.Get<int>("UsePickupPowerupCount")
          + "&UseSpeedUpHitPowerupCount=" + actionParam.Get<int>("UseSpeedUpHitPowerupCount")
          + "&Score=" + actionParam.Get<int>("Score")
          + "&startTime=" + actionParam.Get<string>("startTime")
          + "&endTime=" + actionParam.Get<string>("endTime")
          + "&CarId=" + userModel.currentCar.id
          + "&timestamp=" + timestamp;
        string sign = MD5Encrypt(signStr);
        Debug.Log("signStr:"+ signStr);
        Debug.Log("sign:"+ sign);
        writer.writeString("signMD5", sign);
    }
    protected override void DecodePackage(NetReader reader)
    {
        actionResult = new ActionResult();
        actionResult["Result"] = reader.getInt();
        Debug.Log("Action1030:Result" + actionResult["Result"]);
    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
