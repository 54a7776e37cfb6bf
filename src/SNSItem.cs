/*
 * Fills one cloned list row in the social scene from an SNSItemData. The type code picks which
 * labels are written. Friend rows (types 1, 3 and 4) get name, ID and icon, and type 1 also gets
 * car count and gold. Mail rows (type 2) get title, date, content, mail ID and the other party.
 * For any other type code nothing is written.
 */
using UnityEngine;
using Assets.Scripts.Server.Game.DTO;

public class SNSItem : MonoBehaviour {


	/// <summary>
	/// These codes must match the constants in SNSScene, which passes them into InitData.
	/// </summary>
	const int MY_FRIEND = 1;
	const int MY_MSG = 2;
	const int FIND_FRIEND = 3;
	const int SYSTEM_FRIEND = 4;

	private SNSItemData mData;
	private int mType;

    //common
    public UILabel name;
    public UILabel friendID;
    public UISprite Icon;

	// Mail;
	public UILabel Title;
	public UILabel SendDate;
	public UILabel FromUserName;
	public UILabel FromUserID;
	public UILabel MailID;
	public UILabel Content;



    public UILabel CarCount;
    public UILabel Gold;
	
	public void InitData(SNSItemData data, int type)
	{
        if (type == MY_FRIEND || type == FIND_FRIEND || type == SYSTEM_FRIEND)
		{
			mData = data;
			mType = type;
			name.text = mData.name;
            friendID.text = data.friendID;
            // Icon may be unassigned on a friend template; it is skipped then.
            if (Icon != null)
            {
                Icon.spriteName = data.icon;
            }

            // Only MY_FRIEND rows fill CarCount and Gold, so the other friend templates need not
            // assign those labels.
            if (type == MY_FRIEND)
			{
				CarCount.text = data.activeCar.ToString();
				Gold.text = data.gold.ToString();
			}
		}


		// MyMail;
		if (type == MY_MSG)
		{
			mData = data;
			mType = type;

			UserMail myUserMail = data.userMail;

            UnityEngine.Debug.Log("data.userMail.Title:" + data.userMail.Title + " MAILID:" + data.userMail.MailID);

			Title.text = data.userMail.Title;
			SendDate.text = myUserMail.SendDate.ToShortDateString();

			// A sent mail shows its recipient and a different icon sprite; a received mail shows
			// its sender.
			if (myUserMail.IsSend())
			{
				FromUserName.text = myUserMail.ToUserName;
				FromUserID.text = myUserMail.ToUserID.ToString();
				Icon.spriteName = "N31_53";
			}else{
				FromUserName.text = myUserMail.FromUserName;
				FromUserID.text = myUserMail.FromUserId.ToString();
				Icon.spriteName = "N31_NEWS1";
			}

			MailID.text =  myUserMail.MailID.ToString();
			Content.text = myUserMail.Content.ToString();

		}

	}




}
