/*
 * Fetches the sign-in state and sends no request parameters. DecodePackage reads a flag for
 * whether today is signed in, today's day of the week and a counted list of SignInBaseInfo
 * records. It stores them under TodayIsSignIn, nowDayOfWeek and list.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Server;
using Assets.Scripts.Server.Game.DTO;
/// <summary>
/// 签到
/// </summary>
public class Action8001 : GameAction
{
    private ActionResult actionResult;
    public Action8001()
        : base(8001)
    {
    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
      
    }

    protected override void DecodePackage(NetReader reader)
    {
        actionResult = new ActionResult();
        bool todayIsSignIn;
        // Any nonzero byte counts as signed in; only 0 gives false.
        if (reader.getByte() == 0)
        {
            todayIsSignIn = false;
        }
        else
        {
            todayIsSignIn = true;
        }
        int nowDayOfWeek = reader.getInt();//今天是星期几
       
        int listCount = reader.getInt();
        List<SignInBaseInfo> signInBaseInfoList = new List<SignInBaseInfo>();
        // A count of zero or less yields an empty list. Each record's five reads are bracketed by
        // recordBegin and recordEnd, and their order must match the wire layout.
        for (int i = 0; i < listCount; i++)
        {
            SignInBaseInfo item = new SignInBaseInfo();
            reader.recordBegin();
            item.ID = reader.getInt();
            item.Week = reader.getInt();
            item.ImgID = reader.readString();
            item.SignInStatus = reader.getInt();
            item.PackItems = reader.readString();
            reader.recordEnd();
            signInBaseInfoList.Add(item);
            Debug.Log("item.ID=:" + item.ID + " item.Week:" + item.Week + " item.SignInStatus:" + item.SignInStatus);
        }
        actionResult["TodayIsSignIn"] = todayIsSignIn;
        actionResult["nowDayOfWeek"] = nowDayOfWeek;
        actionResult["list"] = signInBaseInfoList;

    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
