/*
 * Tests the sign-in calendar, task rewards and lottery wheel against GameServer's reward tables
 * (SignInRewards, LotteryPrizes, LotteryPrice, SpeedUpHitPowerup), checking the server's user
 * record, the client model and the UI. Where the weekday matters, server.Today is pinned to a
 * fixed Wednesday. Image files are removed from server.Files to check that a picture the server
 * lacks stays empty while the others load. Find adds "UI Root/Scene/" unless the path already
 * starts with "UI Root", so the scene constants and the Wheel panel path both work. The last wheel
 * test boots the standalone Turntable scene instead of logging in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Server;
using UnityEngine;
using Xunit;

public class RewardTests : GameTest
{
    private const string SignIn = "SignInScene/SignInScene(Clone)/";
    private const string Task = "TaskScene/TaskScene(Clone)/Panel/";
    private const string Wheel = "UI Root/Panel/LotteryPanel/LotteryPanel(Clone)/";

    /// <summary>A Wednesday: Monday and Tuesday are past, Thursday to Sunday to come.</summary>
    private static readonly DateTime Wednesday = new DateTime(2026, 12, 16);

    private User LogInWith2500Gold()
    {
        User user = UserWithRole();
        user.Gold = 2500;
        LogInToMenu();
        return user;
    }

    private static GameObject Find(string path)
    {
        return GameObject.Find(path.StartsWith("UI Root") ? path : "UI Root/Scene/" + path);
    }

    private static string Label(string path)
    {
        return Find(path).GetComponent<UILabel>().text;
    }

    private static string Sprite(string path)
    {
        return Find(path).GetComponent<UISprite>().spriteName;
    }

    private static bool Active(string path)
    {
        GameObject go = Find(path);
        // Gives false for a missing object as well as an inactive one, so it can be used in
        // WaitFor.
        return go != null && go.activeInHierarchy;
    }

    private void OpenSignIn()
    {
        host.Execute("click BtnSignIn");
        Assert.True(host.WaitFor(() => Active(SignIn + "Panel")));
    }

    [Fact]
    public void SigningInTodayMarksTheSlotAndAddsTheReward()
    {
        server.Today = () => Wednesday;
        User user = LogInWith2500Gold();
        // A sign-in two days before Wednesday (Monday) marks slot 1 as signed and past. Slot 2 is
        // past and unsigned, slot 3 is today, and slots 4 to 7 are future.
        user.SignInDays.Add(Wednesday.AddDays(-2));
        // SignInRewards[3] is the reward in slot 4, so that slot's icon must never load while slot
        // 3's does.
        server.Files.Remove("/images/" + GameServer.SignInRewards[3].Image + ".png");
        OpenSignIn();
        string week = SignIn + "Panel/ItemsPanel/Items/SignInItemWeek";
        Assert.Equal("今天是星期三啦，记得签到哦！", Label(SignIn + "Panel/TipsLabel"));
        Assert.True(Active(week + "1/IsSignIn") && Active(week + "1/BtnIsOutOfDay"));
        Assert.True(Active(week + "2/BtnIsOutOfDay") && !Active(week + "2/IsSignIn"));
        Assert.False(Active(week + "3/BtnIsOutOfDay") || Active(week + "3/IsSignIn"));
        Assert.True(Active(week + "4/BtnIsFuturaDay") && Active(week + "7/BtnIsFuturaDay"));
        Assert.True(host.WaitFor(() => Find(week + "3/IconLoading").GetComponent<UITexture>().mainTexture != null));
        // Gives slot 4 time to load if it were going to, before checking that it stayed empty.
        host.Wait(0.5f);
        Assert.Null(Find(week + "4/IconLoading").GetComponent<UITexture>().mainTexture);

        host.Execute("click BtnSignInBG");
        Assert.True(host.WaitFor(() => output.Contains("[tip] 签到成功！") && Active(week + "3/IsSignToday")));
        Assert.True(Active(week + "3/IsSignIn"));
        Assert.Equal("今天已经签到，以后再接再厉哦！", Label(SignIn + "Panel/TipsLabel"));
        // Signing in grants 2 of SpeedUpHitPowerup on the server, and the client's package list
        // holds just that one entry.
        Assert.Equal(2, user.Items[GameServer.SpeedUpHitPowerup]);
        UserPackageItem item = ModelMgr.GetInstance().GetModel<UserModel>().PackageItemList.Single();
        Assert.Equal(GameServer.SpeedUpHitPowerup, item.ItemID);
        Assert.Equal(2, item.Num);

        host.Execute("click BtnClose");
        Assert.True(host.WaitFor(() => Scene("MainScene")));
    }

    [Fact]
    public void ClaimingAMetTaskShowsTheNextLevel()
    {
        User user = LogInWith2500Gold();
        host.Execute("click BtnTask");
        // With 2500 gold the first goal of 2000 is met, so progress shows capped at 2000/2000 and
        // the button is claimable.
        Assert.True(host.WaitFor(() => Active("TaskScene") && Label(Task + "Gold/GoldRateDesc") == "2000/2000"));
        Assert.Equal("拥有2000晶钻", Label(Task + "Gold/GoldDesc"));
        Assert.Equal("100", Label(Task + "Gold/GoldAward"));
        Assert.Equal("AWARD0", Sprite(Task + "Gold/GoldHonor"));
        Assert.Equal("NN12_5", Sprite(Task + "Gold/BtnGold"));
        Assert.Equal("0/1", Label(Task + "ActiveCar/ActiveCarRateDesc"));
        Assert.Equal("NN12_6", Sprite(Task + "ActiveCar/BtnActiveCar"));
        Assert.Equal("累计签到1天", Label(Task + "Sign/SignDesc"));

        host.Execute("click BtnGold");
        Assert.True(Tip("领取成功！"));
        Assert.True(host.WaitFor(() => Sprite(Task + "Gold/GoldHonor") == "AWARD1"));
        Assert.Equal("拥有5000晶钻", Label(Task + "Gold/GoldDesc"));
        // Claiming adds 100, giving 2600, and the next goal is 5000; 2600/5000 = 0.52 on the
        // slider, and the button goes back to the unclaimable sprite.
        Assert.Equal("2600/5000", Label(Task + "Gold/GoldRateDesc"));
        Assert.Equal(0.52f, Find(Task + "Gold/GoldRate").GetComponent<UISlider>().value, 3);
        Assert.Equal("NN12_6", Sprite(Task + "Gold/BtnGold"));
        Assert.Equal(2600, user.Gold);
        Assert.Equal(1, user.TaskLevels[1]);

        host.Execute("click BtnClose");
        Assert.True(host.WaitFor(() => Scene("MainScene")));
    }

    [Fact]
    public void TheWheelDrawsFreeThenPaid()
    {
        // One free draw, and prize index 3's picture removed, so LotteryGift4 stays empty.
        server.LotteryFreeDraws = 1;
        server.Files.Remove("/images/" + GameServer.LotteryPrizes[3].Image + ".png");
        User user = LogInWith2500Gold();
        Assert.True(host.WaitFor(() => Active(Wheel + "LotteryPanel/Needle")));
        for (int i = 0; i < 5; i++)
        {
            // Gift slots 1 to 5 show LotteryPrizes in table order.
            Assert.Equal(GameServer.LotteryPrizes[i].Name, Label(Wheel + "LotteryPanel/LotteryGift" + (i + 1) + "/GiftLable"));
        }
        Assert.Equal("NN516_2", Sprite(Wheel + "LotteryPanel/RemainNum/Num1"));
        Assert.True(host.WaitFor(() => Find(Wheel + "LotteryPanel/LotteryGift5").GetComponent<UITexture>().mainTexture != null));
        // a picture the server does not serve is not shown
        host.Wait(0.5f);
        Assert.Null(Find(Wheel + "LotteryPanel/LotteryGift4").GetComponent<UITexture>().mainTexture);

        host.Execute("click BtnStart");
        Transform needle = Find(Wheel + "LotteryPanel/Needle").transform;
        // The draw ends once its tip shows and exactly one TweenRotation remains on the needle.
        Assert.True(host.WaitFor(() => Active(Wheel + "TipPanel/TipPanel1") && needle.GetComponents<TweenRotation>().Length == 1));
        string won = Label(Wheel + "TipPanel/TipPanel1/GiftLable1");
        int top = Array.FindIndex(GameServer.LotteryPrizes, p => p.Name == won);
        // The won prize's index selects its angle range, and the needle must stop inside that
        // range, with 0.01 of slack.
        AwardsData slot = XmlMgr.GetInstance().GetTopInfo(top);
        float angle = needle.localEulerAngles.z;
        Assert.InRange(angle, slot.min - 0.01f, slot.max + 0.01f);
        Assert.Equal(1, user.LotteryDrawsUsed);
        DailyReward prize = GameServer.LotteryPrizes[top];
        // The free draw costs nothing, so gold is 2500 plus the prize's gold, and any item prize
        // adds its count.
        Assert.Equal(2500 + prize.Gold, user.Gold);
        Assert.Equal(prize.Count, user.Items.GetValueOrDefault(prize.ItemId));

        host.Execute("click BtnOK1");
        // With the free draw used, the remaining-count and start sprites change, and a single
        // start now opens the paid confirmation (TipPanel4), which is cancelled.
        Assert.Equal("NN516_22", Sprite(Wheel + "LotteryPanel/RemainNum/Num1"));
        Assert.Equal("NN516_9", Sprite(Wheel + "LotteryPanel/BtnStart"));
        host.Execute("click BtnStart");
        Assert.True(Active(Wheel + "TipPanel/TipPanel4"));
        host.Execute("click BtnCancel4");

        int gold = user.Gold;
        host.Execute("click BtnStart10");
        Assert.True(Active(Wheel + "TipPanel/TipPanel3"));
        host.Execute("click BtnOK3");
        Assert.True(host.WaitFor(() => Active(Wheel + "TipPanel/TipPanel2")));
        // Ten draws cost 10 × LotteryPrice and add the gold of the ten prizes read back from the
        // result panel.
        Assert.Equal(gold - 10 * GameServer.LotteryPrice + GoldWonInTen(), user.Gold);

        gold = user.Gold;
        host.Execute("click BtnAgain");
        // BtnAgain hides the results at once and shows them again after the next ten draws.
        Assert.False(Active(Wheel + "TipPanel/TipPanel2"));
        Assert.True(host.WaitFor(() => Active(Wheel + "TipPanel/TipPanel2")));
        Assert.Equal(gold - 10 * GameServer.LotteryPrice + GoldWonInTen(), user.Gold);

        // a draw while the needle still turns takes the turn over
        user.Gold = 5000;
        // Counts the result lines logged so far, so that exactly two more can be expected from the
        // two overlapping ten-draws.
        int spins = output.Count(l => l.Contains("获得："));
        host.Execute("click BtnOK2");
        host.Execute("click BtnStart10");
        host.Execute("click BtnOK3");
        host.Wait(3.2f);
        host.Execute("click BtnStart10");
        host.Execute("click BtnOK3");
        Assert.True(host.WaitFor(() => output.Count(l => l.Contains("获得：")) == spins + 2 && needle.GetComponents<TweenRotation>().Length == 1));
        host.Execute("click BtnCancel");
        host.Wait(0.1f);
        // Cancel removes the whole LotteryPanel.
        Assert.False(Find("UI Root/Panel/LotteryPanel"));
    }

    private static int GoldWonInTen()
    {
        // Reads the ten result labels and sums their prizes' gold. Single throws if a label
        // matches no prize or more than one.
        return Enumerable.Range(1, 10).Sum(i => GameServer.LotteryPrizes.Single(p => p.Name == Label(Wheel + "TipPanel/TipPanel2/LotteryGift" + i + "/GiftLable")).Gold);
    }

    [Fact]
    public void TheTurntableSceneSpinsToAWeightedSlot()
    {
        // Boots the Turntable scene on its own, with no login or server data.
        host.Boot("Game/Lottery/Turntable");
        host.Wait(0.1f);
        host.Execute("click BtnStart");
        host.Wait(2f);
        host.Execute("click BtnStart");
        Transform needle = Find("UI Root/Turntable(Clone)/Needle").transform;
        Assert.True(host.WaitFor(() => needle.GetComponents<TweenRotation>().Length == 1 && output.Exists(l => l.Contains("获得："))));
        // The prize name is the text after the full-width colon in the last result line.
        string name = output.Last(l => l.Contains("获得：")).Split('：')[1];
        float angle = needle.localEulerAngles.z;
        // The needle's final angle must fall inside the range of the slot with that name.
        Assert.Contains(Enumerable.Range(0, 5).Select(i => XmlMgr.GetInstance().GetTopInfo(i)),
            a => a.name == name && angle >= a.min - 0.01f && angle <= a.max + 0.01f);
    }

    [Fact]
    public void RefusalsLeaveTheUserAsItWas()
    {
        server.Today = () => Wednesday;
        User user = LogInWith2500Gold();
        OpenSignIn();
        // A past slot and a future slot are each refused with their own tip.
        host.Execute("click SignInItemWeek2/BtnIsOutOfDay");
        Assert.True(Tip("签到已过期！"));
        host.Execute("click SignInItemWeek5/BtnIsFuturaDay");
        Assert.True(Tip("还未能签到！"));
        host.Execute("click BtnSignInBG");
        Assert.True(host.WaitFor(() => output.Contains("[tip] 签到成功！") && Active(SignIn + "Panel/ItemsPanel/Items/SignInItemWeek3/IsSignToday")));

        // Cleared so the next check sees only the line from this click.
        output.Clear();
        host.Execute("click BtnSignInBG");
        // Once today is signed, BtnSignInBG is gone, and the host reports that no such button
        // exists. The rewards and the single sign-in day stay as they were.
        Assert.Contains("no button BtnSignInBG", output);
        Assert.Equal(2, user.Items[GameServer.SpeedUpHitPowerup]);
        Assert.Single(user.SignInDays);
    }
}
