/*
 * Drives the shop screen. It finds its buttons and item templates in the loaded skin, shows the
 * player's gold, and renders one category of ShopItemListModel at a time. On first open it either
 * requests the item list from the server or reuses the model if it is already filled, and either
 * way shows car list 1. Clicking a category tab moves the check mark and rebuilds the item grid,
 * while clicks inside an item buy a powerup or open the car activation panel. Gold stays current
 * through the user model's ValueUpdateEvent, which InitData subscribes to and OnDestroyFront
 * removes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Server.Game.DTO;

public class ShopScene : SceneBase
{
    /// <summary>
    /// Passed to ShowItemList and on to ShopItem.InitData to choose the car template (SEQ) or the
    /// powerup template (POWERUP).
    /// </summary>
    private const int SEQ = 1;
    private const int POWERUP = 2;

    //赛车Sequence1
    private GameObject BtnTopSeq1;
    private GameObject BtnTopSeq1Check;
    //赛车Sequence2
    private GameObject BtnTopSeq2;
    private GameObject BtnTopSeq2Check;
    //赛车Sequence3
    private GameObject BtnTopSeq3;
    private GameObject BtnTopSeq3Check;
    //赛车Sequence4
    private GameObject BtnTopSeq4;
    private GameObject BtnTopSeq4Check;
    //道具
    private GameObject BtnTopPowerup;
    private GameObject BtnTopPowerupCheck;
    //数据加载Text
    private UILabel TipsLabel;
    //数据列表缓存
    private List<ItemBaseInfo> itemListCache;

    /// <summary>
    /// Holds the clones made by the last ShowItemList call, which DestroyMoveList destroys before
    /// the next list is drawn.
    /// </summary>
    private List<GameObject> mNowMoveListItem; //当前显示的列表

    private GameObject ShopItemClone;
    private GameObject ShopPowerupItemClone;
    
    private UILabel Gold;

    private UserModel userModel;
    private ShopItemListModel shopItemListModel;
    /// <summary>
    /// Per-instance guard that lets the first list load or display in InitData run only once for
    /// this scene object.
    /// </summary>
    private bool IsInit;
    #region 必要的过程

    protected override void OnInitFront()
    {
        base.OnInitFront();
        _type = SceneType.ShopScene;
    }

    protected override void OnInitSkinFront()
    {
        base.OnInitSkinFront();
        SetMainSkinPath("Game/Shop/ShopScene");
    }

    protected override void OnInitDone()
    {
        base.OnInitDone();
    }

    protected override void OnDestroyDone()
    {
        base.OnDestroyDone();
    }

    protected override void OnDestroyFront()
    {
        // Pairs with the subscription in InitData. Without it, the user model would keep calling
        // into a destroyed scene.
        if (userModel != null)
        {
            userModel.ValueUpdateEvent -= OnValueUpdateEventArgs;
            userModel = null;
        }
        base.OnDestroyFront();
    }

    protected override void OnClick(GameObject target)
    {
        base.OnClick(target);
        ButtonClick(target);
    }

    public override void OnInit(params object[] sceneArgs)
    {
        base.OnInit(sceneArgs);
        InitData(sceneArgs);
    }

    public override void OnShowed()
    {
        base.OnShowed();
    }
    #endregion

    #region private

    /// <summary>
    /// 初始化相关数据内容
    /// </summary>
    private void InitData(params object[] sceneArgs)
    {
        // Buttons and templates must be found before any list is shown, because ShowItemList and
        // ButtonClick read them.
        InitBtn();
        mNowMoveListItem = new List<GameObject>();

        ShopItemClone = skinTransform.Find("Panel/ItemsPanel/Items/ShopItemClone").gameObject;
        ShopPowerupItemClone = skinTransform.Find("Panel/ItemsPanel/Items/ShopPowerupItemClone").gameObject;
        Gold = skinTransform.Find("Panel/TotalPanel/Gold").GetComponent<UILabel>();
        userModel = ModelMgr.GetInstance().GetModel<UserModel>();
        userModel.ValueUpdateEvent += OnValueUpdateEventArgs;
        // Shows the value once. Later changes arrive through OnValueUpdateEventArgs.
        Gold.text = userModel.gold.ToString();
        TipsLabel = skinTransform.Find("PanelContainer/TipsLabel").GetComponent<UILabel>();

        // Every collider in the skin gets ButtonClick, so one handler dispatches all clicks by
        // object name.
        BoxCollider[] BoxColliders = skinTransform.GetComponentsInChildren<BoxCollider>(); 

        foreach (BoxCollider BoxCollider in BoxColliders)
            { 
            UIEventListener listener = UIEventListener.Get(BoxCollider.gameObject);
                    listener.onClick = ButtonClick;
            }

            shopItemListModel = ModelMgr.GetInstance().GetModel<ShopItemListModel>();
            if (!IsInit)
            {
                // A filled model means the list was already fetched, for example on an earlier
                // visit, so no request is sent.
                if (!shopItemListModel.IsInit())
                {
                    ShopItemListRequest();
                }
                else
                {
                    ShowItemList(shopItemListModel.ShopItemSeq1List, SEQ);
                }

                IsInit = true;
            }
        }

    private void InitBtn()
    {
        BtnTopSeq1 = FindBtn("BtnTopSeq1");
        BtnTopSeq1Check = FindBtn("BtnTopSeq1Check");
        
        BtnTopSeq2 = FindBtn("BtnTopSeq2");
        BtnTopSeq2Check = FindBtn("BtnTopSeq2Check");

        BtnTopSeq3 = FindBtn("BtnTopSeq3");
        BtnTopSeq3Check = FindBtn("BtnTopSeq3Check");

        BtnTopSeq4 = FindBtn("BtnTopSeq4");
        BtnTopSeq4Check = FindBtn("BtnTopSeq4Check");

        BtnTopPowerup = FindBtn("BtnTopPowerup");
        BtnTopPowerupCheck = FindBtn("BtnTopPowerupCheck");
    }

    private GameObject FindBtn(string name)
    {
        return skinTransform.Find("Panel/Btns/" + name).gameObject;
    }

    private void ButtonClick(GameObject click)
    {

        // Dispatch uses the GameObject name alone, so any object carrying a tab or item button
        // name triggers that branch.
        if (click.name.Equals("BtnClose"))
        {
            //去主页面
            SceneMgr.GetInstance().SwitchingScene(SceneType.MainScene);
        } 
        else if (click.name.Equals("BtnTopSeq1"))
        {
            // HideAllBtns first resets all five tabs to unchecked, so exactly one check mark is
            // visible after the next line.
            HideAllBtns();
            ShowGameObject(BtnTopSeq1Check);
            ShowItemList(shopItemListModel.ShopItemSeq1List, SEQ);
        }
        else if (click.name.Equals("BtnTopSeq2"))
        {
            HideAllBtns();
            ShowGameObject(BtnTopSeq2Check);
            ShowItemList(shopItemListModel.ShopItemSeq2List, SEQ);
        }
        else if (click.name.Equals("BtnTopSeq3"))
        {
            HideAllBtns();
            ShowGameObject(BtnTopSeq3Check);
            ShowItemList(shopItemListModel.ShopItemSeq3List, SEQ);
        }
        else if (click.name.Equals("BtnTopSeq4"))
        {
            HideAllBtns();
            ShowGameObject(BtnTopSeq4Check);
            ShowItemList(shopItemListModel.ShopItemSeq4List,SEQ);
        } 
        else if (click.name.Equals("BtnTopPowerup"))
        {
            HideAllBtns();
            ShowGameObject(BtnTopPowerupCheck);
            ShowItemList(shopItemListModel.ShopItemPowerupList, POWERUP);
        } 
        else if (click.name.Equals("BtnDoBug"))
        {
            //btnDoBug
            string ItemID = GetSiblingsText(click, "ItemID");
            // ItemID and ItemType are read from sibling labels in the clicked item. If either
            // label is missing, the null text makes int.Parse throw. The quantity is always 1.
            string ItemType = GetSiblingsText(click, "ItemType");
            BuyPowerupItemRequest(int.Parse(ItemID), int.Parse(ItemType), 1);
        } 
        else if (click.name.Equals("BtnActive"))
        {
            string ItemID = GetSiblingsText(click, "ItemID");
            string ItemType = GetSiblingsText(click, "ItemType");
            // The panel receives the car ID, the clicked button and the item's sibling object
            // named "IsActive".
            PanelMgr.GetInstance().ShowPanel(PanelName.CarActivePanel, int.Parse(ItemID), click, click.transform.parent.Find("IsActive").gameObject);
        }
    }

    private void OnValueUpdateEventArgs(object obj, ValueUpdateEventArgs v)
    {
        // Only the "gold" key updates the label; all other keys are ignored.
        switch (v.key)
        {
            case "gold":
                Gold.text = v.newValue.ToString();
                break;
        }
    }

    #region 请求数据
    /// <summary>
    /// 请求并初始化商店面板物品列表数据
    /// </summary>
    private void ShopItemListRequest()
    {
        ActionParam param = new ActionParam();
        // Sent as action 7001, with ShopItemListResponse handling the reply.
        param["mallType"] = 1;
        Net.Instance.Send(7001, ShopItemListResponse, param);
    }

    private void ShopItemListResponse(ActionResult action)
    {
        // A null result leaves the model unfilled, so its IsInit stays false.
        if (action == null)
        {
            return;
        }
        //返回道具
        itemListCache = action.Get<List<ItemBaseInfo>>("list");
        shopItemListModel.Init(itemListCache);
        ShowItemList(shopItemListModel.ShopItemSeq1List, SEQ);
    }

    private void BuyPowerupItemRequest(int itemID, int itemType, int num)
    {
        ActionParam param = new ActionParam();
        param["itemID"] = itemID;
        param["itemType"] = itemType;
        param["num"] = num;
        Net.Instance.Send(7003, BuyPowerupItemResponse, param);
    }

    private void BuyPowerupItemResponse(ActionResult action)
    {
        if (action == null)
        {
            return;
        }
        int result = action.Get<int>("Result");
        // Result 1 counts as a successful purchase; any other value shows the second tip.
        if (result == 1)
        {
            LogicMgr.GetInstance().GetLogic<LogicTips>().AddTips("购买成功！");
            StartCoroutine(DelayRefresh());
        } 
        else
        {
            LogicMgr.GetInstance().GetLogic<LogicTips>().AddTips("晶钻不足！");
        }
    }

    //延迟刷新
    IEnumerator DelayRefresh()
    {
        // Waits 0.2 s, then sends action 7002 to request the player's items again.
        yield return new WaitForSeconds(0.2f);
        PackageItemListRequest();
    }

    /// <summary>
    /// 请求并初始化玩家物品列表数据
    /// </summary>
    private void PackageItemListRequest()
    {
        // Passes no callback and no parameters.
        Net.Instance.Send(7002);
    }

    #endregion //请求数据

    private void DestroyMoveList()
    {
        foreach (GameObject item in mNowMoveListItem)
        {
            GameObject.Destroy(item);
        }
        // Clearing is needed because this same list is reused for every redraw.
        mNowMoveListItem.Clear();
    }

    /// <summary>
    /// type == SEQ 为赛车商店界面
    /// type == POWERUP 为道具商店界面
    /// </summary>
    /// <param name="list"></param>
    /// <param name="type"></param>
    private void ShowItemList(List<ItemBaseInfo> list, int type)
    {
        DestroyMoveList();
        TipsLabel.gameObject.SetActive(false);
        // An empty list shows TipsLabel instead of a grid. The label was hidden just above, so a
        // non-empty list never shows it.
        if (list.Count <= 0)
        {
            TipsLabel.gameObject.SetActive(true);
            return;
        }
        // Starts at 1 and gives each clone both its name and its grid slot.
        int index = 1;

        foreach (ItemBaseInfo item in list)
        {
            GameObject newItem = null;
            if (type == SEQ)
            {
                newItem = (GameObject)Instantiate(ShopItemClone);
            }
            if (type == POWERUP)
            {
                newItem = (GameObject)Instantiate(ShopPowerupItemClone);
            }
            newItem.name = index.ToString();
            // Clones of both templates are placed under the car template's parent.
            newItem.transform.parent = ShopItemClone.transform.parent;
            newItem.transform.localEulerAngles = Vector3.zero;
            newItem.transform.localScale = Vector3.one;

            Vector3 vector3;
            // Lays items out in two columns with 150 units per row, using integer division. Index
            // 1 goes to (-270, -40), index 2 to (295, -40), index 3 to (-270, -190) and index 4 to
            // (295, -190).
            if ((index % 2) == 1)
            {
                vector3 = new Vector3(-270, -40 - index / 2 * 150, 0);
            }
            else
            {
                vector3 = new Vector3(295, -40 - (index / 2 - 1) * 150, 0);
            }
            newItem.transform.localPosition = vector3;

            ShopItem shopItem = newItem.GetComponent<ShopItem>();
            shopItem.InitData(item, type);

            newItem.SetActive(true);
            index++;
            mNowMoveListItem.Add(newItem);
        }

        // Rebinding is needed because the new clones carry colliders without a handler. Assigning
        // onClick replaces any earlier delegate, so repeated calls do not stack handlers.
        BoxCollider[] BoxColliders = skinTransform.GetComponentsInChildren<BoxCollider>();
        foreach (BoxCollider BoxCollider in BoxColliders)
        {
            UIEventListener listener = UIEventListener.Get(BoxCollider.gameObject);
            listener.onClick = ButtonClick;
        }
    }

    private void HideAllBtns()
    {
        ShowGameObject(BtnTopSeq1);
        HideGameObject(BtnTopSeq1Check);

        ShowGameObject(BtnTopSeq2);
        HideGameObject(BtnTopSeq2Check);

        ShowGameObject(BtnTopSeq3);
        HideGameObject(BtnTopSeq3Check);

        ShowGameObject(BtnTopSeq4);
        HideGameObject(BtnTopSeq4Check);

        ShowGameObject(BtnTopPowerup);
        HideGameObject(BtnTopPowerupCheck);
    }

    private string GetSiblingsText(GameObject MyNode, string siblingsName)
    {
        // Looks only among the direct children of MyNode's parent and returns null when no child
        // has that name.
        Transform trans = MyNode.transform.parent.FindChild(siblingsName);
        if (trans == null)
        {
            return null;
        }
        UILabel label = trans.GetComponent<UILabel>();

        return label.text;
    }

    private void HideGameObject(GameObject c)
    {
        c.SetActive(false);
    }

    private void ShowGameObject(GameObject c)
    {
        c.SetActive(true);
    }

    private ItemBaseInfo GetShopItemData(string ItemID)
    {
        if (itemListCache == null || ItemID == null)
        {
            return null;
        }
        foreach (ItemBaseInfo item in itemListCache)
        {
            if (item == null)
            {
                continue;
            }
            if (ItemID.Equals(item.ItemID))
            {
                return item;
            }
        }
        return null;
    }

    #endregion   //private
}
