/*
 * Fills one shop row from an ItemBaseInfo. Name, ID, item type, description and icon are always
 * written. Type 2 (POWERUP) also shows the price, and type 1 (SEQ) shows the energy-type sprite
 * plus the active and for-sale state.
 */
using UnityEngine;
using Assets.Scripts.Server.Game.DTO;




public class ShopItem : MonoBehaviour
{
	private const int SEQ = 1;
	private const int POWERUP = 2;

	private int mType;

    public UISprite Icon;


    public UISprite BtnActive;


	public UILabel Name;
	public UILabel Desc;

	// if a shop item information;
	public UILabel ItemID;
	public UILabel ItemType;

	public UISprite EnergyType;
	public UISprite IsActive;
	public UISprite IsEnableSale;

	// IF b shop item information;
	public UILabel Price;
	
	
	public void InitData(ItemBaseInfo data , int type)
	{
		Name.text = data.Name;
		ItemID.text = data.ItemID.ToString();
		ItemType.text = data.ItemType.ToString();

		Desc.text = data.Desc;

		if (Price != null && type == POWERUP)
		{
			// The cast drops any fractional part, so 9.9 is shown as 9.
			Price.text = ((int)data.SalePrice).ToString();
		}

		// For items on sale, an active car hides the activate button and shows the active marker;
		// an inactive one only hides the marker. Items not on sale hide the button and show the
		// not-for-sale marker.
		if (BtnActive != null && type == SEQ)
		{
			EnergyType.spriteName = "ENERGY_" + data.CarEnergyType;

			if (data.EnableSale)
			{
				if (data.CarIsActive)
				{
                    BtnActive.gameObject.SetActive(false);
					IsActive.gameObject.SetActive(true);
				}else{
                    IsActive.gameObject.SetActive(false);
				}
			}else{
                BtnActive.gameObject.SetActive(false);
				IsEnableSale.gameObject.SetActive(true);
			}


		}
        Icon.spriteName = data.HeadID;


	}

    
}
