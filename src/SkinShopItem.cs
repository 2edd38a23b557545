/*
 * One skin entry in a SkinsShop. It shows either the price or a state label depending on
 * ownership, along with the skin's localized name and description. A Select click passes the
 * entry's index to the shop. The text is refreshed when the entry is enabled and on each
 * UPDATE_GUI event.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class SkinShopItem : ShopItem 
{
	public Text priceText;
	public Text stateText;

	public Text skinName;
	public Text descriptionText;

	public int price;

	public int index;
	public SkinsShop.Skin skin;

	public SkinsShop shop;

	/// <summary>
	/// Write-only: an owned item hides the price and shows the state label in its place.
	/// </summary>
	public bool Bought
	{
		set 
		{
			priceText.gameObject.SetActive (!value);
			stateText.gameObject.SetActive (value);
		}
	}

	void Start()
	{
		Initialize ();
	}

	public override void Initialize()
	{
		if (!initialized) {
			// base.Initialize sets initialized, so this whole body runs once.
			base.Initialize ();

			priceText.text = skin.price.ToString ();
			// Index 0 counts as owned whatever its stored flag says.
			Bought = (index == 0 || skin.bought ? true : false);

			skinName.text = skin.name;
			descriptionText.text = skin.description;

			// The localized strings replace the raw ones assigned just above.
			skinName.text = LANRIDORLocalization.Instance.GetText(skin.name);	
			descriptionText.text = LANRIDORLocalization.Instance.GetText(skin.description);	
		}
	}

	public void Select()
	{
		shop.SelectSkin (index);
	}

	void OnEnable()
	{
		LANRIDOREventManager.AddEventListener (LANRIDOREvent.UPDATE_GUI, Refresh);
		Refresh ();
	}

	void OnDisable()
	{
		LANRIDOREventManager.RemoveEventListener (LANRIDOREvent.UPDATE_GUI, Refresh);	
	}

	void Refresh()
	{
		if (skin != null) {
			skinName.text = skin.name;
			descriptionText.text = skin.description;

			skinName.text = LANRIDORLocalization.Instance.GetText(skin.name);	
			descriptionText.text = LANRIDORLocalization.Instance.GetText(skin.description);	
		}
	}
}
