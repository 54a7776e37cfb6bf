/*
 * Fetches the lottery activity for the user ID cached in PlayerPrefs as request 2009. On a result
 * of 1 it reads the remaining-draw count and the setup of five prizes. The remaining count is
 * cached in PlayerPrefs under UserLotteryRemain, the same key Action2010 overwrites after a draw,
 * and the rest is copied into the shared LotteryConfigModel. Any other result stores only "result"
 * and leaves the model untouched.
 */
using Assets.Scripts.Game.Model;

/// <summary>
/// 读取抽奖活动信息
/// </summary>
public class Action2009 : GameAction
{
    private ActionResult actionResult;

    public Action2009() : base(2009)
    {
    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
        // UserID is stored in PlayerPrefs by Action3001 on a successful login; before that, GetInt
        // returns its default of 0.
        writer.writeInt32("UserId", UnityEngine.PlayerPrefs.GetInt("UserID"));
    }

    protected override void DecodePackage(NetReader reader)
    {
        actionResult = new ActionResult();
        int result = reader.getInt();
        actionResult["result"] = result;
        if (result == 1)
        {
            // Reads are positional, so the order below must match the reply layout exactly.
            actionResult["UserLotteryRemain"] = reader.getInt();
            //缓存剩余抽奖次数
            UnityEngine.PlayerPrefs.SetInt("UserLotteryRemain", actionResult.Get<int>("UserLotteryRemain"));
            actionResult["Name"] = reader.readString();
            actionResult["LotteryTimes"] = reader.getInt();
            // Prize fields come grouped by attribute rather than by prize: five names, then five
            // URLs, five code strings and five int weights, each group in first-to-fifth order.
            actionResult["FirstItemName"] = reader.readString();
            actionResult["SecondItemName"] = reader.readString();
            actionResult["ThirdItemName"] = reader.readString();
            actionResult["FourthItemName"] = reader.readString();
            actionResult["FifthItemName"] = reader.readString();
            actionResult["FirstItemUrl"] = reader.readString();
            actionResult["SecondItemUrl"] = reader.readString();
            actionResult["ThirdItemUrl"] = reader.readString();
            actionResult["FourthItemUrl"] = reader.readString();
            actionResult["FifthItemUrl"] = reader.readString();
            actionResult["FirstItemCodes"] = reader.readString();
            actionResult["SecondItemCodes"] = reader.readString();
            actionResult["ThirdItemCodes"] = reader.readString();
            actionResult["FourthItemCodes"] = reader.readString();
            actionResult["FifthItemCodes"] = reader.readString();
            // The weights are the only ints in the prize block; reading one as a string, or the
            // other way round, would shift every later field.
            actionResult["FirstItemWeight"] = reader.getInt();
            actionResult["SecondItemWeight"] = reader.getInt();
            actionResult["ThirdItemWeight"] = reader.getInt();
            actionResult["FourthItemWeight"] = reader.getInt();
            actionResult["FifthItemWeight"] = reader.getInt();
            // Copying starts only after all twenty-three values have been read into the result.
            // UserLotteryRemain is not copied into the model; it lives only in PlayerPrefs and the
            // result.
            LotteryConfigModel lotteryInfo = ModelMgr.GetInstance().GetModel<LotteryConfigModel>();
            lotteryInfo.Name = actionResult.Get<string>("Name");
            lotteryInfo.LotteryTimes = actionResult.Get<int>("LotteryTimes");
            lotteryInfo.FirstItemName = actionResult.Get<string>("FirstItemName");
            lotteryInfo.SecondItemName = actionResult.Get<string>("SecondItemName");
            lotteryInfo.ThirdItemName = actionResult.Get<string>("ThirdItemName");
            lotteryInfo.FourthItemName = actionResult.Get<string>("FourthItemName");
            lotteryInfo.FifthItemName = actionResult.Get<string>("FifthItemName");

            lotteryInfo.FirstItemUrl = actionResult.Get<string>("FirstItemUrl");
            lotteryInfo.SecondItemUrl = actionResult.Get<string>("SecondItemUrl");
            lotteryInfo.ThirdItemUrl = actionResult.Get<string>("ThirdItemUrl");
            lotteryInfo.FourthItemUrl = actionResult.Get<string>("FourthItemUrl");
            lotteryInfo.FifthItemUrl = actionResult.Get<string>("FifthItemUrl");

            lotteryInfo.FirstItemCodes = actionResult.Get<string>("FirstItemCodes");
            lotteryInfo.SecondItemCodes = actionResult.Get<string>("SecondItemCodes");
            lotteryInfo.ThirdItemCodes = actionResult.Get<string>("ThirdItemCodes");
            lotteryInfo.FourthItemCodes = actionResult.Get<string>("FourthItemCodes");
            lotteryInfo.FifthItemCodes = actionResult.Get<string>("FifthItemCodes");

            lotteryInfo.FirstItemWeight = actionResult.Get<int>("FirstItemWeight");
            lotteryInfo.SecondItemWeight = actionResult.Get<int>("SecondItemWeight");
            lotteryInfo.ThirdItemWeight = actionResult.Get<int>("ThirdItemWeight");
            lotteryInfo.FourthItemWeight = actionResult.Get<int>("FourthItemWeight");
            lotteryInfo.FifthItemWeight = actionResult.Get<int>("FifthItemWeight");
        }
    }
    public override ActionResult GetResponseData()
    {
        return actionResult;
    }
}
