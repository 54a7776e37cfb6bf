/*
 * Requests one page of a ranking. Ranking type, page index, page size, city and time type come
 * from actionParam, and the user ID comes from PlayerPrefs. DecodePackage stores the caller's own
 * rank under "userRanking" and the list of RankingServerData rows under "list".
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Server;

public class Action9201 :GameAction
{
    private ActionResult actionResult;
    public Action9201()
        : base(9201)
    {

    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        writer.writeInt32("RankingType", actionParam.Get<int>("rankingType"));
        writer.writeInt32("PageIndex", actionParam.Get<int>("pageIndex"));
        writer.writeInt32("PageSize", actionParam.Get<int>("pageSize"));
        // If the UserID key was never saved, PlayerPrefs.GetInt returns 0 and that value is sent.
        writer.writeInt32("UserId", PlayerPrefs.GetInt("UserID"));
        writer.writeString("city", actionParam.Get<string>("city"));
        writer.writeString("timeType", actionParam.Get<string>("timeType"));
    }
     
    protected override void DecodePackage(NetReader reader)
    {
        actionResult = new ActionResult();

        List<RankingServerData> rankingInfo = new List<RankingServerData>();
        // count comes before userRanking on the wire and bounds the loop. Zero or less gives an
        // empty list.
        int count = reader.getInt();
        int userRanking = reader.getInt();
        actionResult["userRanking"] = userRanking;
        Debug.Log("记录数"+count);
        Debug.Log("用户排名"+userRanking);
        for (int i = 0; i < count; i++)
        {
            RankingServerData item = new RankingServerData();
            reader.recordBegin();
            item.RankingType = reader.getInt();
            item.UserId = reader.readString();
            item.NickName = reader.readString();
            item.Icon = reader.readString();
            item.Score = reader.getInt();
            item.CarCount = reader.getInt();
            // Index is the 1-based position within this reply, not a global rank. For example, the
            // third record of any page gets Index 3.
            item.Index = i+1;
            Debug.Log(item.NickName+"-"+item.Score);
            reader.recordEnd();
            rankingInfo.Add(item);
        }

        actionResult["list"] = rankingInfo;
    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}

public class RankingServerData
{
    public int Index;
    public string UserId;
    public string NickName;
    public int Score;
    public string Icon;
    public int RankingType;
    public int CarCount;
    public RankingServerData() { }
}
