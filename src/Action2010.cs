/*
 * Reports a lottery draw as request 2010, sending the cached user ID with the LotteryType and
 * LotteryTimes taken from the ActionParam. It decodes the remaining-draw count followed by a list
 * of LotteryRecord entries.
 */
using Assets.Scripts.Game.Model;
using System.Collections.Generic;

/// <summary>
/// 抽奖活动数据上报
/// </summary>
public class Action2010 : GameAction
{
    private ActionResult actionResult;
    public Action2010() : base(2010)
    {
    }
    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        writer.writeInt32("UserId", UnityEngine.PlayerPrefs.GetInt("UserID"));
        writer.writeInt32("LotteryType", actionParam.Get<int>("LotteryType"));
        writer.writeInt32("LotteryTimes", actionParam.Get<int>("LotteryTimes"));
    }
    protected override void DecodePackage(NetReader reader)
    {
        actionResult = new ActionResult();
        List<LotteryRecord> LotteryInfos = new List<LotteryRecord>();
        int RemainTimes = reader.getInt();
        actionResult["RemainTimes"] = RemainTimes;
        // Overwrites the UserLotteryRemain value cached by Action2009, so later readers of that
        // key see the count after this draw.
        UnityEngine.PlayerPrefs.SetInt("UserLotteryRemain", RemainTimes);

        // Record count; each record holds two ints and then three strings, and zero leaves "list"
        // empty.
        int RecoredCount = reader.getInt();
        actionResult["RecoredCount"] = RecoredCount;
        for (int i = 0; i < RecoredCount; i++)
        {
            LotteryRecord LotteryInfo = new LotteryRecord();
            reader.recordBegin();
            LotteryInfo.LotteryTops = reader.getInt();
            LotteryInfo.LotteryType = reader.getInt();
            LotteryInfo.LotteryItemName = reader.readString();
            LotteryInfo.LotteryItemCodes = reader.readString();
            LotteryInfo.LotteryItemUrl = reader.readString();
            reader.recordEnd();
            LotteryInfos.Add(LotteryInfo);
        }
        actionResult["list"] = LotteryInfos;
    }
    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
