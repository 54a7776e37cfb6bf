/*
 * Package screen that lists the player's items in a four-column grid and keeps a gold label
 * current. OnInit runs InitData, which finds the template cell and labels, subscribes to UserModel
 * value updates and sends request 7002. The reply, handled in PackageItemListResponse, is cached
 * and handed to ShowItemList, which throws away the previous clones and builds one cell per item.
 * OnDestroyFront removes the subscription again, so the model holds no handler into a destroyed
 * scene.
 */
using System.Collections.Generic;
using Assets.Scripts.Server.Game.DTO;
using GameRanking.Pack;
using UnityEngine;

public class PackageScene : SceneBase
{

    private static Dictionary<string, int> dv;

    UILabel TipsLabel;
    List<UserPackageItem> itemListCache;

    /// <summary>
    /// Clones made by the last ShowItemList; they are destroyed before each rebuild so cells never
    /// pile up.
    /// </summary>
    List<GameObject> mNowMoveListItem;
    /// <summary>
    /// Template cell found under the skin; every clone is parented next to it.
    /// </summary>
    GameObject PackageItemClone;


    UserModel userModel;
    UILabel Gold;


    PackageItemListModel PackageItemListModel = null;

    public PackageScene()
    {
    }

    protected override void OnInitFront()
    {
        base.OnInitFront();
        _type = SceneType.PackageScene;
    }

    protected override void OnInitSkinFront()
    {
        base.OnInitSkinFront();
        SetMainSkinPath("Game/Package/PackageScene");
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
        if (userModel != null)
        {
            // Unsubscribes before the base teardown, so later gold changes no longer write to a
            // label that is going away.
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
    private void InitData(params object[] sceneArgs)
    {
        mNowMoveListItem = new List<GameObject>();
        PackageItemClone = skinTransform.Find("Panel/ItemsPanel/Items/PackageItemClone").gameObject;
        TipsLabel = skinTransform.Find("PanelContainer/TipsLabel").GetComponent<UILabel>();
        Gold = skinTransform.Find("Panel/TotalPanel/Gold").GetComponent<UILabel>();


        // Gold is shown once now and then kept current by OnValueUpdateEventArgs through this
        // subscription.
        userModel = ModelMgr.GetInstance().GetModel<UserModel>();
        userModel.ValueUpdateEvent += OnValueUpdateEventArgs;

        Gold.text = userModel.gold.ToString();

        // This first pass covers only the colliders already in the skin; item cells get their
        // handlers after they are built.
        BoxCollider[] mColliders = skinTransform.GetComponentsInChildren<BoxCollider>();

        foreach (BoxCollider mBoxCollider in mColliders)
        {
            UIEventListener mEventListener = UIEventListener.Get(mBoxCollider.gameObject);
            mEventListener.onClick = ButtonClick;

        }

        // Sent last, after the labels and template are found, since the reply builds on them.
        PackageItemListRequest();

    }


    private void ButtonClick(GameObject click)
    {

        if (click.name.Equals("BtnClose"))
        {
            SceneMgr.GetInstance().SwitchingScene(SceneType.MainScene);
        }
        else if (click.name.Equals("BtnTopSeq1"))
        {
        }


    }


    private void PackageItemListRequest()
    {
        // The reply arrives later in PackageItemListResponse, not before this method returns.
        Net.Instance.Send(7002, PackageItemListResponse, null, true, false);
    }

    private void PackageItemListResponse(ActionResult action)
    {

        // A null reply is ignored, leaving the cache and the shown cells as they were.
        if (action == null)
        {
            return;
        }


        // Kept so GetPackageItemData can search the last list without another request.
        itemListCache = action.Get<List<UserPackageItem>>("list");

        ShowItemList(itemListCache);
    }



    private void DestroyMoveList()
    {
        foreach (GameObject g in mNowMoveListItem)
        {
            GameObject.Destroy(g);
        }
        mNowMoveListItem.Clear();
    }

    private void ShowItemList(List<UserPackageItem> list)
    {
        // Old cells go first, so a shorter new list leaves no leftover cells behind.
        DestroyMoveList();

        TipsLabel.gameObject.SetActive(false);

        // An empty list shows the tips label in place of a grid.
        if (list.Count <= 0)
        {
            TipsLabel.gameObject.SetActive(true);
            return;
        }


        int i = 0;

        foreach (UserPackageItem item in list)
        {
            GameObject itemClone = GameObject.Instantiate(PackageItemClone) as GameObject;
            // Clones are named by their index (0, 1, 2...), so their names are not button names.
            itemClone.name = i.ToString();
            itemClone.transform.parent = PackageItemClone.transform.parent;
            itemClone.transform.localEulerAngles = Vector3.zero;
            itemClone.transform.localScale = Vector3.one;
            Vector3 pos = Vector3.zero;

            // Four cells per row: item 5 gives row 1, col 1, so its position is (-240 + 270, -20 -
            // 260) = (30, -280).
            int row = (i / 4);
            int col = i % 4;

            pos = new Vector3(-240 + col * 270, -20 - row * 260, 0);

            itemClone.transform.localPosition = pos;

            PackageItem packageItem = itemClone.GetComponent<PackageItem>();

            packageItem.InitData(item);
            // Instantiate copies the template's active state, so each clone is switched on here.
            itemClone.SetActive(true);

            i++;
            mNowMoveListItem.Add(itemClone);
        }


        // Runs again after the cells exist so colliders inside the new clones also route to
        // ButtonClick; existing handlers are just assigned again.
        BoxCollider[] mComponents = skinTransform.GetComponentsInChildren<BoxCollider>();
        foreach (var mComponent in mComponents)
        {
            UIEventListener mEventListener = UIEventListener.Get(mComponent.gameObject);
            mEventListener.onClick = ButtonClick;
        }



    }

    /// <summary>
    /// Only the "gold" key is handled; the new value is shown as text, and every other key is
    /// ignored.
    /// </summary>
    void OnValueUpdateEventArgs(object obj, ValueUpdateEventArgs v)
    {
        switch (v.key)
        {
            case "gold":
                Gold.text = v.newValue.ToString();
                break;
        }
    }

    /// <summary>
    /// Looks up a child of MyNode's parent by name and returns its UILabel text, or null when no
    /// child has that name.
    /// </summary>
    private string GetSiblingsText(GameObject MyNode, string siblingsName)
    {
        Transform trans = MyNode.transform.parent.FindChild(siblingsName);
        if (trans == null)
        {
            return null;
        }

        UILabel label = trans.GetComponent<UILabel>();
        return label.text;
    }
    /**
         * 获取UserPackageItemData
         */
    private UserPackageItem GetPackageItemData(string ItemID)
    {
        // Searches the cached reply in order and returns the first entry whose ItemID equals the
        // given one; with no cache or a null id, it returns null at once.
        if (itemListCache == null || ItemID == null)
        {
            return null;
        }

        foreach (UserPackageItem item in itemListCache)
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


}
