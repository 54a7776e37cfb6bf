/*
 * Loads the car hall list as request 7005, sending the SEQ string and Type int from the
 * ActionParam. It decodes one UserCarItem per record and builds an UltSkillEntity from each car's
 * item ID, ult lifetime and ult speed. The car list is stored in the result, assigned to
 * UserModel.CarItemList and passed to CarBarnMgr.SysData. The ult entities are passed to
 * UltSkillEntityMgr.SysData.
 */
using Assets.Scripts.Game.Model;
using Assets.Scripts.Server.Game.DTO;
using System;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 赛车大厅 
/// </summary>
public class Action7005 : GameAction
{
    private ActionResult actionResult;
    /// <summary>
    /// Created with the instance; DecodePackage hands this same list object to the result, the
    /// UserModel and CarBarnMgr.
    /// </summary>
    private List<UserCarItem> list = new List<UserCarItem>();

    public Action7005()
        : base(7005)
    {
    }
    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {        
        writer.writeString("SEQ", actionParam.Get<string>("sEQ"));
        writer.writeInt32("Type", actionParam.Get<int>("type"));
    }
    protected override void DecodePackage(NetReader reader)
    {
        actionResult = new ActionResult();
        int size = reader.getInt();
        UserCarItem vo = null;
        List<UltSkillEntity> utslist = new List<UltSkillEntity>();
        for (int i = 0; i < size; i++)
        {
            vo = new UserCarItem();
            reader.recordBegin();
            vo.ItemID = reader.getInt();
            vo.Name = reader.readString();
            vo.HeadID = reader.readString();
            vo.MaxHeadID = reader.readString();
            vo.Desc = reader.readString();
            vo.SeqNO = reader.getInt();
            vo.CarEnergyType = reader.readString();
            vo.CarIdentity = reader.readString();
            vo.CarMaterial = reader.readString();
            // These four speed, lifetime and raise values are floats here, unlike the int car
            // speeds in Action7001's reply.
            vo.CarUltSpeed = reader.getFloat();
            vo.CarMoveHorizontalSpeed = reader.getFloat();
            vo.CarUltSkillLifeTime = reader.getFloat();
            vo.RasieTotal = reader.getFloat();
            vo.CarOwnerHeadID = reader.readString();
            vo.CarOwnerName = reader.readString();
            // CarIsActive is the last field of a record; any nonzero byte counts as active.
            vo.CarIsActive = reader.getByte() == 0 ? false : true;
            if (vo.CarIsActive)
            {
                UnityEngine.Debug.Log("carIsActive:----" + vo.Name);
            }
            reader.recordEnd();
            list.Add(vo);     
            
            UltSkillEntity ult = new UltSkillEntity();
            ult.id = vo.ItemID;
            ult.lifeTime = vo.CarUltSkillLifeTime;
            ult.strongUltSpeed = vo.CarUltSpeed;
            utslist.Add(ult);
        }
        actionResult["list"] = list;
        ModelMgr.GetInstance().GetModel<UserModel>().CarItemList = list;
        CarBarnMgr.GetInstance().SysData(list);
        UltSkillEntityMgr.GetInstance().SysData(utslist);
        
    }
    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
