/*
 * Shows a grid of head icons fetched from the server and lets the player pick one and save it.
 * OnInit calls InitData, which caches skin nodes, binds colliders to ButtonClick and requests the
 * icon list. The list response fills itemListCache and headIconID, then ShowItemList clones the
 * template row once per entry. ButtonClick dispatches on the clicked object's name. An inactive
 * button opens a detail panel for the row's ItemID, a check button marks that row and records its
 * sprite name, and the save button sends headIconID. headIconID is shared by the list response,
 * the check handler and the save request.
 */
using Assets.Scripts.Server.Game.VO;
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// 头像设计
/// </summary>
public class IconScene : SceneBase
{
    #region Property: private
    private UILabel TipsLabel;//提示
    private List<IconItemVO> itemListCache;//缓存头像列表
    /// <summary>
    /// Clones made by ShowItemList; DoCheckedIcon scans them and DestroyMoveList destroys and
    /// empties them before each rebuild.
    /// </summary>
    private List<GameObject> mNowMoveListItem;//item物体
    /// <summary>
    /// Template row; each clone is parented beside it under the same Items node.
    /// </summary>
    private GameObject IconItemClone;//头像item复制
    private UserModel userModel;//用户模型
    private GameObject detailEditPanel;//详情面板
    /// <summary>
    /// Sprite name of the chosen icon, first set from CheckHeadID in the list response and replaced
    /// by each BtnDoCheck click; SaveIconRequest sends nothing while it is null or empty.
    /// </summary>
    private string headIconID; //现在面板上的头像ID
    #endregion

    #region Event Respond:
    protected override void OnInitFront()
    {
        base.OnInitFront();
        // Tags this scene as IconScene for the base class.
        _type = SceneType.IconScene;
    }

    protected override void OnInitSkinFront()
    {
        base.OnInitSkinFront();
        SetMainSkinPath("Game/Icon/IconScene");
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
        base.OnDestroyFront();
    }

    protected override void OnClick(GameObject target)
    {
        base.OnClick(target);
        // Routes base-class clicks to the same dispatcher that the UIEventListener bindings use.
        ButtonClick(target);
    }

    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="sceneArgs"></param>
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

    #region Field Method:
    //初始化数据
    private void InitData(params object[] sceneArgs)
    {
        // Created before the list request goes out, so ShowItemList's call to DestroyMoveList
        // always has a list to walk.
        mNowMoveListItem = new List<GameObject>();
        IconItemClone = skinTransform.Find("Panel/ItemsPanel/Items/IconItemClone").gameObject;
        TipsLabel = skinTransform.Find("PanelContainer/TipsLabel").GetComponent<UILabel>();
        detailEditPanel = skinTransform.Find("DetailEditPanel").gameObject;
        UserModel userModel = ModelMgr.GetInstance().GetModel<UserModel>();
        //点击事件初始化
        BoxCollider[] colliders = skinTransform.GetComponentsInChildren<BoxCollider>();
        // Binds the colliders present at this point; the item rows do not exist yet, so
        // ShowItemList repeats this binding after building them.
        foreach (var item in colliders)
        {
            UIEventListener listener = UIEventListener.Get(item.gameObject);
            listener.onClick = ButtonClick;
        }
        //初始化头像列表
        IconItemListRequest();
    }
    //点击事件
    private void ButtonClick(GameObject click)
    {
        #region 点击关闭按钮
        // Buttons are told apart only by GameObject name, so renaming a button in the skin
        // silently disables its branch.
        if (click.name.Equals("BtnClose"))
        {
            SceneMgr.GetInstance().SwitchingScene(SceneType.MainScene);
        }
        #endregion
        #region 点击未激活按钮
        else if (click.name.Equals("BtnNoActive"))//获取结点兄弟结点值
        {
            // The row's ItemID label is a sibling of the button under the same parent.
            string itemID = GetSiblingsText(click, "ItemID");//根据兄弟结点获取文本值
            ShowDetailEditPanel(itemID);
        }
        #endregion
        #region 使用此头像按钮
        else if (click.name.Equals("BtnDoCheck"))
        {
            string itemID = GetSiblingsText(click, "ItemID");//根据兄弟结点获取文本值
            // The Icon sprite beside the check button supplies the value that is saved; the item
            // ID only picks which row gets marked.
            UISprite icon = click.transform.parent.FindChild("Icon").GetComponent<UISprite>();
            headIconID = icon.spriteName;
            DoCheckedIcon(itemID);
        }
        #endregion
        #region 保存头像按钮
        else if (click.name.Equals("BtnSave"))
        {
            SaveIconRequest();
        }
        #endregion
        else if (click.name.Equals("BtnDetailEditPanelClose"))//关闭详细编辑列表
        {
            CloseDetailEditPanel();
        }
    }
    //关闭编辑详情列表
    private void CloseDetailEditPanel()
    {
        detailEditPanel.SetActive(false);
    }
    //获取兄弟结点值
    private string GetSiblingsText(GameObject MyNode, string siblingsName)
    {
        Transform mySibling = MyNode.transform.parent.FindChild(siblingsName);
        // Returns null when the parent has no child of that name; GetIconItemData then returns
        // null as well.
        if (null == mySibling) return null;
        UILabel siblingLabel = mySibling.GetComponent<UILabel>();
        return siblingLabel.text;
    }
    //显示详情面板
    private void ShowDetailEditPanel(string itemID)
    {
        Transform innerPanelTransform = detailEditPanel.transform.FindChild("Panel");
        UILabel detailTips = innerPanelTransform.FindChild("TipsLabel").GetComponent<UILabel>();
        UISprite headIcon = innerPanelTransform.FindChild("CarMaxIconID").GetComponent<UISprite>();
        IconItemVO iconItemVO = GetIconItemData(itemID);
        // The tip text takes CarName from the cached entry and the large sprite takes
        // CarMaxIconID.
        detailTips.text = "您还未激活“" + iconItemVO.CarName + "”";
        headIcon.spriteName = iconItemVO.CarMaxIconID;
        //显示面板
        detailEditPanel.SetActive(true);
    }
    /// <summary>
    /// Linear search of itemListCache by numeric ID, skipping null entries; e.g. "12" is parsed to
    /// 12 and matches the entry whose ItemID is 12. Returns null if the cache or the string is null
    /// or nothing matches, and int.Parse throws on non-integer text.
    /// </summary>
    private IconItemVO GetIconItemData(string ItemIDStr)
    {
        if ((null == itemListCache) || (null == ItemIDStr)) return null;
        int ItemIDInt = int.Parse(ItemIDStr);
        foreach (IconItemVO item in itemListCache)
        {
            if (null == item)
            {
                continue;
            }
            if (ItemIDInt == item.ItemID)
            {
                return item;
            }
        }
        return null;
    }
    //确认更改头像
    private void DoCheckedIcon(string itemID)
    {
        // Every row's CheckedSprite is hidden first, then shown again only where the ItemID label
        // text equals itemID, so just the matching rows end up marked.
        foreach (var item in mNowMoveListItem)
        {
            GameObject checkedSprite = item.transform.Find("CheckedSprite").gameObject;//是否选中头像框
            checkedSprite.SetActive(false);
            UILabel ItemIDLabel = item.transform.Find("ItemID").GetComponent<UILabel>();
            string ItemIDStr = ItemIDLabel.text;
            if (itemID.Equals(ItemIDStr))//选中当前的头像
            {
                checkedSprite.SetActive(true);
            }
        }
    }
    //发送更改保存头像协议
    private void SaveIconRequest()
    {
        if (string.IsNullOrEmpty(headIconID))
        {
            return;
        }
        ActionParam argv = new ActionParam();
        argv["HeadIconID"] = this.headIconID;
        // The reply is delivered to SaveIconResponse.
        Net.Instance.Send((int)ProtoIndexes.S_ModifyHeadIconRequest, this.SaveIconResponse, argv, true, false);
    }
    //保存头像协议
    private void SaveIconResponse(ActionResult action)
    {
        if (null == action) return;//服务端数据为空
        int result = action.Get<int>("Result");
        // Only Result 1 counts as success; any other value shows no tip and leaves the local icon
        // unchanged.
        if(result==1)
        {
            LogicTips logTip = LogicMgr.GetInstance().GetLogic<LogicTips>();
            logTip.AddTips("头像设置成功！");
            UserModel userModel = ModelMgr.GetInstance().GetModel<UserModel>();
            // Keeps the local user model in step with what the server accepted.
            userModel.icon = this.headIconID;//修改本地头像
        }
    }
    //发送头像列表请求
    private void IconItemListRequest()
    {
        // The list request carries no parameters; the reply goes to IconItemListResponse.
        Net.Instance.Send((int)ProtoIndexes.S_GetPlayerHeadIconRequest, this.IconItemListResponse, null, true, false);
    }
    //头像列表返回消息
    private void IconItemListResponse(ActionResult action)
    {
        if (null == action) return;//服务端数据为空
        itemListCache = action.Get<List<IconItemVO>>("list");
        // The icon currently in use on the server, so Save works without a new selection.
        headIconID = action.Get<string>("CheckHeadID");
        ShowItemList(itemListCache);
    }
    //销毁移动列表
    private void DestroyMoveList()
    {
        foreach (var item in mNowMoveListItem)
        {
            GameObject.Destroy(item);
        }
        mNowMoveListItem.Clear();
    }
    //显示item列表
    private void ShowItemList(List<IconItemVO> list)
    {
        // Old clones are removed first so a repeated response does not stack rows.
        DestroyMoveList();
        TipsLabel.gameObject.SetActive(false);
        // An empty list shows TipsLabel instead of rows.
        if (list.Count <= 0)
        {
            TipsLabel.gameObject.SetActive(true);
            return;
        }
        int i = 0;
        foreach (var iconItemVO in list)
        {
            GameObject itemClone = GameObject.Instantiate(IconItemClone) as GameObject;
            // Clones are named by their index in the list.
            itemClone.name = i.ToString();
            itemClone.transform.parent = IconItemClone.transform.parent;
            itemClone.transform.localEulerAngles = Vector3.zero;
            itemClone.transform.localScale = Vector3.one;
            Vector3 cloneLocalPosition = Vector3.zero;
            // Five columns 220 units apart starting at x -440, and rows 230 units apart starting
            // at y -40; e.g. index 7 gives row 1, column 2, so its position is (0, -270).
            int rowShift = i / 5;//行偏移
            int columnShift = i % 5;//列偏移
            cloneLocalPosition = new Vector3(-440 + columnShift * 220, -40 - rowShift * 230, 0);//位调
            itemClone.transform.localPosition = cloneLocalPosition;
            IconItem icon = itemClone.GetComponent<IconItem>();
            icon.InitData(iconItemVO);
            itemClone.SetActive(true);//显示item
            ++i;
            mNowMoveListItem.Add(itemClone);//保存当前的item列表            
        }
        //点击事件初始化
        BoxCollider[] colliders = skinTransform.GetComponentsInChildren<BoxCollider>();
        // Binds the colliders again now that the clones exist; onClick is assigned, not added to,
        // so earlier bindings are not doubled.
        foreach (var item in colliders)
        {
            UIEventListener listener = UIEventListener.Get(item.gameObject);
            listener.onClick = ButtonClick;
        }
    }
    #endregion
}
