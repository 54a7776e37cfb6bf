/*
 * Request 1009 sends no parameters. Its reply is read in a fixed order: a head ID string, an item
 * ID integer, then a count followed by that many IconItemVO records. These are stored under
 * "CheckHeadID", "CheckItemID" and "list".
 */
using Assets.Scripts.Server.Game.VO;
using System.Collections.Generic;

public class Action1009 : GameAction
{
    private ActionResult actionResult;
    public Action1009()
        : base(1009)
    {

    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {


    }

    protected override void DecodePackage(NetReader reader)
    {
        actionResult = new ActionResult();
        actionResult["CheckHeadID"] = reader.readString();
        actionResult["CheckItemID"] = reader.getInt();
        // The count sets how many records follow; zero or a negative value gives an empty list.
        int listCount = reader.getInt();
        List<IconItemVO> list = new List<IconItemVO>();
        for (int i = 0; i < listCount; i++)
        {
            IconItemVO itemInfo = new IconItemVO();
            reader.recordBegin();
            itemInfo.ItemID = reader.getInt();
            itemInfo.HeadID = reader.readString();
            itemInfo.MaxHeadID = reader.readString();
            // Any nonzero byte reads as true, and only 0 reads as false.
            itemInfo.IsActive = reader.getByte() == 0 ? false : true;
            itemInfo.IsCheck = reader.getByte() == 0 ? false : true;
            itemInfo.CarName = reader.readString();
            itemInfo.CarMaxIconID = reader.readString();
            reader.recordEnd();
            list.Add(itemInfo);
        }
        actionResult["list"] = list;
    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }

}
