/*
 * Checks the shop, the package screen, the exchange screen and their refusal tips through the game
 * host against the test server. Each test logs in with a set amount of gold and opens a screen
 * with the host's click commands. It then compares the labels against server-side user state, such
 * as gold, items and active cars, and the client's UserModel. Shop rows are looked up by index
 * under the ShopItems path, and the tabs are switched by clicking their buttons.
 */
using System.Linq;
using Server;
using UnityEngine;
using Xunit;

public class ShopTests : GameTest
{
    /// <summary>
    /// Rows are children named by index under this path, relative to UI Root/Scene.
    /// </summary>
    private const string ShopItems = "ShopScene/ShopScene(Clone)/Panel/ItemsPanel/Items/";

    private User LogInToMenu(int gold)
    {
        // The gold is set before login so that the menu and shop read it from the server.
        User user = UserWithRole();
        user.Gold = gold;
        LogInToMenu();
        return user;
    }

    private static GameObject Find(string path)
    {
        return GameObject.Find("UI Root/Scene/" + path);
    }

    private static string Label(string path)
    {
        return Find(path).GetComponent<UILabel>().text;
    }

    private static GameObject RowPart(string name)
    {
        // Always reads from row 1, the row the tests act on.
        return Find(ShopItems + "1").transform.Find(name).gameObject;
    }

    private void OpenShopTab(string tab)
    {
        host.Execute("click BtnShop");
        host.Wait(0.1f);
        // The list arrives after the shop scene loads, so the wait is for row 1 to appear before a
        // tab is clicked.
        Assert.True(host.WaitFor(() => Find(ShopItems + "1") != null));
        host.Execute("click " + tab);
        host.Wait(0.1f);
    }

    [Fact]
    public void ShopShowsTheTabsAndBuysAPowerup()
    {
        User user = LogInToMenu(250);
        int catalogueRequests = 0;
        // Counts only log lines for action 7001, so that opening the shop a second time can be
        // checked to reuse the catalogue.
        server.Log = line => { if (line.StartsWith("7001 ")) catalogueRequests++; };
        OpenShopTab("BtnTopSeq4");
        Assert.Equal("噬魂战虎", Label(ShopItems + "1/Name"));
        // The Seq4 tab has just one row, and its check mark is on while the Seq1 mark is off.
        Assert.Null(Find(ShopItems + "2"));
        Assert.Contains("BtnTopSeq4Check", host.Show());
        Assert.DoesNotContain("BtnTopSeq1Check", host.Show());

        host.Execute("click BtnTopPowerup");
        host.Wait(0.1f);
        Assert.Equal("加速冲撞", Label(ShopItems + "1/Name"));
        Assert.Equal("100", Label(ShopItems + "1/Price"));
        host.Execute("click 1/BtnDoBug");
        Assert.True(Tip("购买成功！"));
        // Buying at 100 from 250 leaves 150, in both the shop's total and the server's user, and
        // adds one item.
        Assert.True(host.WaitFor(() => Label("ShopScene/ShopScene(Clone)/Panel/TotalPanel/Gold") == "150"));
        Assert.Equal(150, user.Gold);
        Assert.Equal(1, user.Items[GameServer.SpeedUpHitPowerup]);
        // Single also asserts that the package list has exactly one entry after the purchase.
        Assert.True(ModelMgr.GetInstance().GetModel<UserModel>().PackageItemList.Single().IsSpeedUpHitPowerup);

        host.Execute("click BtnClose");
        Assert.True(host.WaitFor(() => Scene("MainScene")));
        Assert.Equal("150", Label("MainScene/MainScene(Clone)/Gold"));
        host.Execute("click BtnShop");
        host.Wait(0.1f);
        // Reopening the shop shows the first tab's row again and makes no second 7001 request.
        Assert.Equal("风暴猎鹰", Label(ShopItems + "1/Name"));
        Assert.Equal(1, catalogueRequests);
    }

    [Fact]
    public void ActivatingAnS4CarUnlocksItInTheShopAndTheCarBarn()
    {
        User user = LogInToMenu(1000);
        // The code is tied to car 5401, which is the car in the Seq4 row.
        server.ActivationCodes["TIGER-0001"] = 5401;
        OpenShopTab("BtnTopSeq4");
        host.Execute("click 1/BtnActive");
        Assert.True(host.WaitFor(() => host.Show().Contains("CarActivePanel")));
        host.Execute("type SNCodeInput TIGER-0001");
        host.Execute("click BtnActivate");
        Assert.True(Tip("恭喜您，激活成功！"));
        // Activating swaps the row's button for the active mark, saves the car on the server and
        // marks LAOHU active in the car barn.
        Assert.False(RowPart("BtnActive").activeSelf);
        Assert.True(RowPart("IsActive").activeSelf);
        Assert.Contains(5401, user.ActiveCars);
        Assert.True(CarBarnMgr.GetInstance().getCarByName("LAOHU").isActive);
        // The activation panel closes by itself within a limit of 3.
        Assert.True(host.WaitFor(() => !host.Show().Contains("CarActivePanel"), 3));

        host.Execute("click BtnTopSeq1");
        // Switching tabs away and back rebuilds the row, which must keep the active state.
        host.Execute("click BtnTopSeq4");
        host.Wait(0.1f);
        Assert.True(RowPart("IsActive").activeSelf);
        Assert.False(RowPart("BtnActive").activeSelf);
    }

    [Fact]
    public void PackageListsTheItemsWithTheirCounts()
    {
        User user = LogInToMenu(700);
        user.Items[GameServer.SpeedUpHitPowerup] = 2;
        user.Items[GameServer.PickupPowerup] = 1;
        host.Execute("click BtnPackage");
        const string items = "PackageScene/PackageScene(Clone)/Panel/ItemsPanel/Items/";
        Assert.True(host.WaitFor(() => Find(items + "1") != null));
        Assert.Equal("700", Label("PackageScene/PackageScene(Clone)/Panel/TotalPanel/Gold"));
        // Package rows start at 0, in the order speed-up then pickup, each with its count.
        Assert.Equal("加速冲撞", Label(items + "0/Name"));
        Assert.Equal("2", Label(items + "0/Num"));
        Assert.Equal("powerup_speedup", Find(items + "0/Icon").GetComponent<UISprite>().spriteName);
        Assert.Equal("能量吸附", Label(items + "1/Name"));
        Assert.Equal("1", Label(items + "1/Num"));
        Assert.Equal("自动吸附附近的能量", Label(items + "1/Desc"));
        host.Execute("click BtnClose");
        Assert.True(host.WaitFor(() => Scene("MainScene")));
    }

    [Fact]
    public void ExchangeShowsTheServersAnswers()
    {
        User user = LogInToMenu(300);
        // This gift code gives one speed-up and one pickup, named in that order in the success
        // tip.
        server.GiftCodes["NEWBIE-01"] = new[] { GameServer.SpeedUpHitPowerup, GameServer.PickupPowerup };
        host.Execute("click BtnExchange");
        Assert.True(host.WaitFor(() => Scene("ExchangeScene")));
        host.Execute("click BtnActiveGold");
        // With nothing to activate, the tip quotes the user's 300 gold.
        Assert.True(Tip("暂无可激活的晶钻，您当前有300晶钻"));
        host.Execute("click BtnNewPack");
        host.Execute("type SNCodeInput NEWBIE-01");
        host.Execute("click BtnActivate");
        Assert.True(Tip("兑换成功：加速冲撞、能量吸附"));
        Assert.Equal(1, user.Items[GameServer.PickupPowerup]);
        host.Execute("click BtnCancel");
        host.Wait(0.1f);
        // Cancel closes the gift panel.
        Assert.DoesNotContain("NewPackPanel", host.Show());
        host.Execute("click BtnClose");
        Assert.True(host.WaitFor(() => Scene("MainScene")));
    }

    [Fact]
    public void RefusalsShowTheirTips()
    {
        User user = LogInToMenu(50);
        server.ActivationCodes["TIGER-0001"] = 5401;
        OpenShopTab("BtnTopPowerup");
        host.Execute("click 1/BtnDoBug");
        // 50 gold is below the 100 price, so the buy is refused and the gold and items are
        // unchanged.
        Assert.True(Tip("晶钻不足！"));
        Assert.Equal(50, user.Gold);
        Assert.Empty(user.Items);

        host.Execute("click BtnTopSeq1");
        host.Wait(0.1f);
        host.Execute("click 1/BtnActive");
        // An empty code, an unknown code and a code for another car each get their own tip, and no
        // car becomes active.
        host.Execute("click BtnActivate");
        Assert.True(Tip("请您输入激活码"));
        host.Execute("type SNCodeInput MADE-UP-01");
        host.Execute("click BtnActivate");
        Assert.True(Tip("请您输入正确的激活码"));
        host.Execute("type SNCodeInput TIGER-0001");
        host.Execute("click BtnActivate");
        // The code is valid but tied to 5401, which is not the Seq1 car in row 1.
        Assert.True(Tip("不是该车的激活码"));
        Assert.Empty(user.ActiveCars);
        host.Execute("click BtnCancel");
        host.Execute("click BtnClose");
        Assert.True(host.WaitFor(() => Scene("MainScene")));

        host.Execute("click BtnExchange");
        Assert.True(host.WaitFor(() => Scene("ExchangeScene")));
        host.Execute("click BtnNewPack");
        host.Execute("click BtnActivate");
        // Empty and unknown gift codes are refused the same way, and no item is given.
        Assert.True(Tip("请您输入兑换码"));
        host.Execute("type SNCodeInput GIFT-MADE-UP");
        host.Execute("click BtnActivate");
        Assert.True(Tip("兑换码无效"));
        Assert.Empty(user.Items);
    }
}
