/*
 * Fills one package grid cell's labels and icon from a UserPackageItem; data and its ItemDetail
 * must both be non-null, and HeadID names the sprite.
 */
using UnityEngine;
public class PackageItem : MonoBehaviour
{
    public void InitData(UserPackageItem data)
    {
        Name.text = data.ItemDetail.Name;
        ItemID.text = data.ItemID.ToString();
        Desc.text = data.ItemDetail.Desc;
        UserPackageItemID.text = data.ID.ToString();
        Num.text = data.Num.ToString();

        Icon.spriteName = data.ItemDetail.HeadID;

    }

    public UISprite Icon;
    public UILabel Name;
    public UILabel Desc;
    public UILabel ItemID;
    public UILabel Num;
    public UILabel UserPackageItemID;

}
