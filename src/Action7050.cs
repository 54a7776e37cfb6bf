/*
 * Requests upgrade data for one car item. SendParameter writes the carItemID parameter as
 * CarItemID. DecodePackage reads three groups of level, value, next level, next value and next
 * price into a CarStrongVO stored under "CarStrongVO". GetResponseData returns that result, which
 * is null until a response has been decoded.
 */
using UnityEngine;
using Assets.Scripts.Server;

using Assets.Scripts.Server.Game.VO;
/// <summary>
/// 获取改装车升级价格
/// </summary>
public class Action7050 : GameAction
{
    private ActionResult actionResult;

    public Action7050()
        : base(7050)
    {
    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        writer.writeInt32("CarItemID", actionParam.Get<int>("carItemID"));
    }

    protected override void DecodePackage(NetReader reader)
    {
        actionResult = new ActionResult();
        CarStrongVO carStrongVO = new CarStrongVO();
        // The reads follow a fixed wire order of int, float, int, float, int per group, so moving
        // or dropping any read shifts every later value.
        carStrongVO.UltTimeLv = reader.getInt();
        carStrongVO.UltTime = reader.getFloat();
        carStrongVO.NextUltTimeLv = reader.getInt();
        carStrongVO.NextUltTime = reader.getFloat();
        carStrongVO.NextUltTimePrice = reader.getInt();

        carStrongVO.UltSpeedLv = reader.getInt();
        carStrongVO.UltSpeed = reader.getFloat();
        carStrongVO.NextUltSpeedLv = reader.getInt();
        carStrongVO.NextUltSpeed = reader.getFloat();
        carStrongVO.NextUltSpeedPrice = reader.getInt();

        carStrongVO.RasieTotalLv = reader.getInt();
        carStrongVO.RasieTotal = reader.getFloat();
        carStrongVO.NextRasieTotalLv = reader.getInt();
        carStrongVO.NextRasieTotal = reader.getFloat();
        
        carStrongVO.NextRasieTotalPrice = reader.getInt();
  
        actionResult["CarStrongVO"] = carStrongVO;
        Debug.Log(carStrongVO.UltTimeLv + "-" + carStrongVO.UltSpeedLv + "-" + carStrongVO.RasieTotalLv);
    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
