/*
 * Loads task progress with no request parameters and decodes one UserTaskVO, stored under
 * "UserTaskVO". The reply holds four blocks in fixed order: gold, active car, score and sign. Each
 * block is an int level, two strings, an int status, an int next level, a string description and
 * an int award.
 */
using UnityEngine;
using Assets.Scripts.Server;
using Assets.Scripts.Server.Game.VO;

public class Action8100 : GameAction
{
    private ActionResult actionResult;

    public Action8100()
        : base(8100)
    {
    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
    }

    protected override void DecodePackage(NetReader reader)
    {
        UserTaskVO userTaskVO = new UserTaskVO();
        // A fresh result is built on each decode, so GetResponseData reflects only the latest
        // response.
        actionResult = new ActionResult();

        // Ints and strings alternate on the wire, so one read out of place corrupts every field
        // after it.
        userTaskVO.GoldLv = reader.getInt();
        userTaskVO.GoldRate = reader.readString();
        userTaskVO.GoldLvIconID = reader.readString();
        userTaskVO.GoldLvStatus = reader.getInt();
        userTaskVO.NGoldLv = reader.getInt();
        userTaskVO.NGoldDesc =reader.readString();
        userTaskVO.NGoldAward = reader.getInt();

        userTaskVO.ActiveCarLv =reader.getInt();
        userTaskVO.ActiveCarRate = reader.readString();
        userTaskVO.ActiveCarLvIconID = reader.readString();
        userTaskVO.ActiveCarLvStatus = reader.getInt();
        userTaskVO.NActiveCarLv = reader.getInt();
        userTaskVO.NActiveCarDesc = reader.readString();
        userTaskVO.NActiveCarGoldAward = reader.getInt();

        userTaskVO.ScoreLv = reader.getInt();
        userTaskVO.ScoreRate = reader.readString();
        userTaskVO.ScoreLvIconID = reader.readString();
        userTaskVO.ScoreLvStatus = reader.getInt();
        userTaskVO.NScoreLv = reader.getInt();
        userTaskVO.NScoreDesc = reader.readString();
        userTaskVO.NScoreGoldAward = reader.getInt();

        userTaskVO.SignLv =reader.getInt();
        userTaskVO.SignRate =reader.readString();
        userTaskVO.SignLvIconID = reader.readString();
        userTaskVO.SignLvStatus =reader.getInt();
        userTaskVO.NSignLv = reader.getInt();
        userTaskVO.NSignDesc = reader.readString();
        userTaskVO.NSignGoldAward = reader.getInt();
        actionResult["UserTaskVO"] = userTaskVO;
    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
