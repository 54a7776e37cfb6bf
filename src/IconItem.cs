/*
 * Displays one icon entry from an IconItemVO: its number, its sprite, and two overlays whose
 * visibility follows the item's active and checked flags.
 */
using Assets.Scripts.Server.Game.VO;
using UnityEngine;

/// <summary>
/// 牌照组件
/// </summary>
public class IconItem : MonoBehaviour
{
    /// <summary>
    /// Icon
    /// </summary>
    public UISprite Icon;

    /// <summary>
    /// 牌照编号
    /// </summary>
    public UILabel ItemID;

    /// <summary>
    /// 不激活物件
    /// </summary>
    public GameObject BtnNoActive;

    /// <summary>
    /// 牌照组建状态Sprite
    /// </summary>
    public GameObject CheckedSprite;

    public IconItem()
    {
    }

    /// <summary>
    /// The caller must pass a non-null VO, and all four public references must be assigned.
    /// BtnNoActive is shown for inactive items and CheckedSprite for checked ones.
    /// </summary>
    public void InitData(IconItemVO data)
    {
        ItemID.text = data.ItemID.ToString();
        Icon.spriteName = data.HeadID;
        ItemID.text = data.ItemID.ToString();
        
        if (!data.IsActive)
        {
            BtnNoActive.SetActive(true);
        }
        else
        {
            BtnNoActive.SetActive(false);
        }
        if (data.IsCheck)
        {
            CheckedSprite.SetActive(true);
        }
        else
        {
            CheckedSprite.SetActive(false);
        }
    }
}
