/*
 * Checks friends, mail and rankings with several accounts on one test server. Player sets up each
 * account's name, city and gold. LogIn resets the network layer and the client models before each
 * login, so one test can switch between accounts. Some steps click through the SNS scene or
 * ranking panel and read their labels. Others call actions straight through Send and check the
 * Result field. Server-side lists such as Friends, Mails and Scores are then compared with what
 * the screens show.
 */
using System;
using System.Linq;
using Assets.Scripts.Server;
using Server;
using UnityEngine;
using Xunit;

public class SocialTests : GameTest
{
    private const string Sns = "UI Root/Scene/SNSScene/SNSScene(Clone)/";
    private const string Ranking = "UI Root/Panel/RankingPanel/RankingPanel(Clone)/";

    private User Player(string account, string name, string city, int gold = 1000)
    {
        User user = UserWithRole(account, name);
        user.City = city;
        user.Gold = gold;
        return user;
    }

    /// <summary>Starts the game afresh and logs in to the menu with the user's data, as a second player on the same phone would.</summary>
    private void LogIn(string account)
    {
        // Both resets are needed before a second login; otherwise the previous account's session
        // and cached models would carry over.
        Net.Reset();
        ModelMgr.GetInstance().Clear();
        LogInToMenu(account);
    }

    private static string Text(string path)
    {
        GameObject go = GameObject.Find(path);
        // Returns null when the object is not found, so waits can run before a list is built.
        return go == null ? null : go.GetComponent<UILabel>().text;
    }

    private static bool Active(string path)
    {
        GameObject go = GameObject.Find(path);
        // Counts a found object as shown only if it and all its parents are active.
        return go != null && go.activeInHierarchy;
    }

    private bool Row(string root, int index, string field, string text)
    {
        // Row names are indices under root, so index 0 is the first row.
        return host.WaitFor(() => Text(root + index + "/" + field) == text);
    }

    private void OpenSns(string tab)
    {
        host.Execute("click BtnSNS");
        Assert.True(host.WaitFor(() => Scene("SNSScene")));
        host.Execute("click " + tab);
    }

    private ActionResult Send(int actionId, ActionParam param)
    {
        ActionResult result = null;
        // The callback stores the reply; the wait then ends once it arrives, and the test fails if
        // it never does.
        Net.Instance.Send(actionId, r => result = r, param, true, false);
        Assert.True(host.WaitFor(() => result != null));
        return result;
    }

    [Fact]
    public void FriendIsFoundAddedMailedAndRemoved()
    {
        User alice = Player("alice01", "阿丽", "广东");
        User bob = Player("bobby01", "小波", "北京");
        LogIn("alice01");
        OpenSns("BtnFindFriend");
        Assert.True(Row(Sns + "Panel/ItemsPanel/Items/", 0, "FriendUserName", "小波"));
        host.Execute("type IDInput " + bob.UserId);
        host.Execute("click BtnDoFind");
        // A search by ID hides ChangeBtn, which shows the list has become the search result.
        Assert.True(host.WaitFor(() => !Active(Sns + "Panel/TopFindFriend/ChangeBtn")));
        host.Execute("click Items/0/BtnDoAddFriend");
        Assert.True(Tip("成功添加用户！"));
        // Assert.Single both checks that one friend was added and returns it for the comparison
        // with bob.
        Assert.Equal(bob.UserId, Assert.Single(alice.Friends));
        host.Execute("click BtnDoFind");
        // Searching again for someone already added gives the already-a-friend tip instead of a
        // second add.
        Assert.True(host.WaitFor(() => Text(Sns + "Panel/TopFindFriend/TipsLabel") == "该用户已是您的好友！"));

        host.Execute("click BtnMyFriends");
        Assert.True(Row(Sns + "Panel/ItemsPanel/Items/", 0, "FriendUserName", "小波"));
        Assert.Equal("1", Text(Sns + "Panel/TopMyFriend/OwnCountLabel"));
        Assert.Equal(alice.UserId.ToString(), Text(Sns + "Panel/TopMyFriend/ID"));
        host.Execute("click BtnDoEditMail");
        Assert.Equal("小波", Text(Sns + "MailEditPanel/Panel/ToUserName"));
        host.Execute("type Content 周末一起跑一圈吧");
        host.Execute("click BtnDoSendMail");
        Assert.True(Tip("发送成功！"));
        Assert.False(Active(Sns + "MailEditPanel"));
        // Sending the mail raises bob's unread count, and deleting the friend then empties alice's
        // list.
        Assert.Equal(1, bob.NewMailCount);
        host.Execute("click BtnDelFriend");
        Assert.True(Tip("成功删除用户！"));
        Assert.True(host.WaitFor(() => Text(Sns + "Panel/TopMyFriend/OwnCountLabel") == "0"));
        Assert.Empty(alice.Friends);

        LogIn("bobby01");
        // Logging in as bob with unread mail shows NewMailTips, and reading the mail brings the
        // count back to 0.
        Assert.Contains("NewMailTips", host.Show());
        OpenSns("BtnMyMail");
        Assert.True(Row(Sns + "Panel/ItemsPanel/Items/", 0, "FromUserName", "阿丽"));
        host.Execute("click BtnShowMailDetail");
        Assert.Equal("FROM:", Text(Sns + "MailDetailPanel/Panel/ToOrFrom"));
        Assert.Equal("阿丽", Text(Sns + "MailDetailPanel/Panel/FromUserName"));
        Assert.Equal("周末一起跑一圈吧", Text(Sns + "MailDetailPanel/Panel/Content"));
        Assert.Equal(0, bob.NewMailCount);
        host.Execute("click BtnMailDetailPanelClose");
        Assert.False(Active(Sns + "MailDetailPanel"));
        host.Execute("click BtnClose");
        Assert.True(host.WaitFor(() => Scene("MainScene")));
    }

    [Fact]
    public void MailboxTellsSentFromReceivedAndAnswersTheSender()
    {
        User alice = Player("alice01", "阿丽", "广东");
        User bob = Player("bobby01", "小波", "北京");
        // The older mail is alice to bob and the newer one bob to alice; alice's list puts the
        // newer one first, at row 0.
        server.Mails.Add(new Mail { MailId = 1, From = alice, To = bob, Title = "去跑吗", Content = "去跑吗", SendDate = DateTime.Now.AddHours(-1) });
        server.Mails.Add(new Mail { MailId = 2, From = bob, To = alice, Title = "好的", Content = "好的，周六", SendDate = DateTime.Now });
        alice.NewMailCount = 1;
        LogIn("alice01");
        OpenSns("BtnMyMail");
        // Row 1 is alice's own sent mail, and it shows bob's name.
        Assert.True(Row(Sns + "Panel/ItemsPanel/Items/", 1, "FromUserName", "小波"));
        Assert.False(Active(Sns + "NewMailTips"));
        Assert.Equal(0, alice.NewMailCount);
        // Opening the mailbox clears alice's unread count and marks the mail sent to her as read.
        Assert.True(server.Mails[1].IsRead);

        host.Execute("click Items/1/BtnShowMailDetail");
        Assert.Equal("TO:", Text(Sns + "MailDetailPanel/Panel/ToOrFrom"));
        // A sent mail shows TO: and has no reply button; a received one shows FROM: and its reply
        // fills in the sender's ID.
        Assert.False(Active(Sns + "MailDetailPanel/Panel/BtnToEditMail"));
        host.Execute("click Items/0/BtnShowMailDetail");
        Assert.Equal("FROM:", Text(Sns + "MailDetailPanel/Panel/ToOrFrom"));
        Assert.Equal("好的，周六", Text(Sns + "MailDetailPanel/Panel/Content"));
        host.Execute("click BtnToEditMail");
        Assert.Equal(bob.UserId.ToString(), Text(Sns + "MailEditPanel/Panel/ToUserID"));
        host.Execute("type Content 不见不散");
        host.Execute("click BtnDoSendMail");
        Assert.True(Tip("发送成功！"));
        Mail reply = server.Mails.Last();
        Assert.Equal(new object[] { alice, bob, "不见不散" }, new object[] { reply.From, reply.To, reply.Content });
    }

    [Fact]
    public void FindFriendRecommendsOnlyOthersAndTellsWhenNoneFound()
    {
        User alice = Player("alice01", "阿丽", "广东");
        User bob = Player("bobby01", "小波", "北京");
        // Of carol and nobody01, only carol is recommended; nobody01 is made with AddUser alone.
        Player("carol01", "小红", "上海");
        server.AddUser("nobody01", "secret1");
        // bob is already a friend, so he must not be recommended.
        alice.Friends.Add(bob.UserId);
        LogIn("alice01");
        OpenSns("BtnFindFriend");
        Assert.True(Row(Sns + "Panel/ItemsPanel/Items/", 0, "FriendUserName", "小红"));
        int asked = 0;
        // Counts action 2006 requests, so the test can check that one ChangeBtn click sends
        // exactly one.
        server.Log = line => asked += line.StartsWith("2006 ") ? 1 : 0;
        host.Execute("click ChangeBtn");
        Assert.True(host.WaitFor(() => asked == 1));
        host.Wait(0.2f);
        Assert.Equal("小红", Text(Sns + "Panel/ItemsPanel/Items/0/FriendUserName"));
        // After the new request the list still holds carol alone.
        Assert.Null(GameObject.Find(Sns + "Panel/ItemsPanel/Items/1"));
        host.Execute("type IDInput " + server.FindUser("nobody01").UserId);
        host.Execute("click BtnDoFind");
        Assert.True(host.WaitFor(() => Text(Sns + "Panel/TopFindFriend/TipsLabel") == "没有查找到好友信息！"));
    }

    [Fact]
    public void DeletingAMailTakesItFromThatUsersListOnly()
    {
        User alice = Player("alice01", "阿丽", "广东");
        User bob = Player("bobby01", "小波", "北京");
        User carol = Player("carol01", "小红", "上海");
        server.Mails.Add(new Mail { MailId = 7, From = alice, To = bob, Title = "嗨", Content = "嗨", SendDate = DateTime.Now });
        server.Mails.Add(new Mail { MailId = 8, From = bob, To = carol, Title = "嗨", Content = "嗨", SendDate = DateTime.Now });
        LogIn("alice01");
        ActionParam param = new ActionParam();
        param["mailID"] = 8;
        // Mail 8 is between bob and carol, so alice cannot delete it (Result 0); her own mail 7
        // gives 1 the first time and 0 the second time.
        Assert.Equal(0, Send(9112, param).Get<int>("Result"));
        param["mailID"] = 7;
        Assert.Equal(1, Send(9112, param).Get<int>("Result"));
        Assert.Equal(0, Send(9112, param).Get<int>("Result"));
        OpenSns("BtnMyMail");
        host.Wait(0.5f);
        Assert.Null(GameObject.Find(Sns + "Panel/ItemsPanel/Items/0"));
        // The deleted mail leaves alice's list but stays on the server, and bob still sees it.
        Assert.True(server.Mails[0].SeenBy(bob));
    }

    [Fact]
    public void RankingListsBothAccountsInOrderAndFiltersByCity()
    {
        Player("alice01", "阿丽", "广东", 3000);
        User bob = Player("bobby01", "小波", "北京");
        server.RecordScore(bob, 1, 800);
        LogIn("alice01");
        ActionParam param = new ActionParam();
        param["rankingType"] = 1;
        // Alice submits 500 and bob has 800, so by score bob is row 0 and alice is second.
        param["score"] = 500;
        Send(9202, param);
        host.Execute("click BtnSort");
        Assert.True(Row(Ranking + "ItemsPanel/Items/", 1, "Name", "阿丽"));
        Assert.Equal("小波", Text(Ranking + "ItemsPanel/Items/0/Name"));
        Assert.Equal("500", Text(Ranking + "ItemsPanel/Items/1/Total"));
        Assert.Equal("您的排名：第 2 位", Text(Ranking + "youRankingTipLabel"));

        host.Execute("click BtnGoldSort");
        // By gold, alice's 3000 is ahead of bob's 1000, so she ranks first.
        Assert.True(Row(Ranking + "ItemsPanel/Items/", 0, "Total", "3000"));
        Assert.Equal("阿丽", Text(Ranking + "ItemsPanel/Items/0/Name"));
        Assert.Equal("您的排名：第 1 位", Text(Ranking + "youRankingTipLabel"));
        host.Execute("click BtnOther");
        host.Execute("click 北京");
        // Filtering to bob's city leaves only bob, so alice gets the not-ranked tip.
        Assert.True(host.WaitFor(() => Text(Ranking + "youRankingTipLabel") == "您未上榜！"));
        Assert.Equal("小波", Text(Ranking + "ItemsPanel/Items/0/Name"));
        Assert.Null(GameObject.Find(Ranking + "ItemsPanel/Items/1"));
        host.Execute("click BtnProvince");
        Assert.True(Row(Ranking + "ItemsPanel/Items/", 0, "Name", "阿丽"));
        host.Execute("click BtnClose");
        // Closing removes the ranking panel.
        Assert.True(host.WaitFor(() => GameObject.Find("UI Root/Panel/RankingPanel") == null));
    }

    [Fact]
    public void RankingByMonthOrWeekLeavesOutOlderScores()
    {
        User alice = Player("alice01", "阿丽", "广东");
        User bob = Player("bobby01", "小波", "北京");
        // Both 700 and 900 are 40 days old; alice's 100 is recent.
        alice.Scores.Add(new ScoreRecord { RankingType = 1, Score = 900, Time = DateTime.Now.AddDays(-40) });
        server.RecordScore(alice, 1, 100);
        bob.Scores.Add(new ScoreRecord { RankingType = 1, Score = 700, Time = DateTime.Now.AddDays(-40) });
        LogIn("alice01");
        host.Execute("click BtnSort");
        // With no period chosen, the 900 counts and is first.
        Assert.True(Row(Ranking + "ItemsPanel/Items/", 0, "Total", "900"));
        host.Execute("click BtnMonth");
        // By month only alice's recent 100 counts, and bob, with no recent score, drops out.
        Assert.True(Row(Ranking + "ItemsPanel/Items/", 0, "Total", "100"));
        Assert.Null(GameObject.Find(Ranking + "ItemsPanel/Items/1"));
        host.Execute("click BtnWeek");
        host.Wait(0.3f);
        // By week the same 100 is first, with alice ranked first.
        Assert.Equal("100", Text(Ranking + "ItemsPanel/Items/0/Total"));
        Assert.Equal("您的排名：第 1 位", Text(Ranking + "youRankingTipLabel"));
    }
}
