/*
 * Skin shop panel for buying and selecting skins of a CustomizeAbillity, which it finds on
 * Player.Instance by type name. Initialize can overwrite skin data from a cloud sheet and loads
 * ownership from PlayerPrefs. It then clones the template item once per skin, gives each clone a
 * mannequin posed at its skin index, and selects the saved skin. Each selection is saved and
 * pushed to the matching customize ability on all other ShopItem mannequins under the game
 * manager.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// One row of the balance sheet. Rows map to skins by position, with bonusStats going to minValue
/// and maxStats to maxValue.
/// </summary>
[System.Serializable]
public class SkinCloudData {
	public string name;
	public int bonusStats;
	public int maxStats;
	public int price;
}

public class SkinsShop : ShopPanel 
{
	//Опять Singleton
	static SkinsShop instance;

	[HideInInspector]
	public string customizeName;
	public CustomizeAbillity customize;

	public SkinShopItem templateSkin;
	public List<ShopItem> otherItems;
	public List<CustomizeAbillity> otherCustomizeAbillities;

	[System.Serializable]
	public class Skin
	{
		public string name;
		public int price;
		public bool bought;
		public string description;

		public int minValue;
		public int maxValue;
	}

	public Skin[] skins;

	[HideInInspector]
	public int selectedSkin;

	SkinShopItem[] skinsItems;

	[Header("Подгружать значения из облака (лист по имени gameObject'а")]
	public bool useCloudData;

	public bool mainShop;


	public static SkinsShop Instance
	{
		get 
		{
			if (instance == null) {
				instance = GameObject.FindObjectOfType<SkinsShop> ();
			}

			return instance;
		}
	}

	void OnValidate()
	{
		if (customize != null) {
			customizeName = customize.GetType ().FullName;
		}
	}

	public override void Initialize()
	{
		if (!initialized) {
			// Only the panel flagged mainShop claims the static instance; other panels leave it as
			// it is.
			if (mainShop && instance!=this) {
				instance = this;
			}

			FindCustomize ();
			LoadCloudData ();
			LoadPlayerPrefs ();

			// Clones are parented next to the template so they appear in the same layout.
			Transform itemParent = templateSkin.transform.parent;

			// The template itself becomes item 0 and keeps index 0.
			templateSkin.skin = skins [0];
			templateSkin.price = skins [0].price;
			Mannequin.CreateMannequin (templateSkin);
			CustomizeAbillity[] customizeAbillities = templateSkin.GetComponentsInChildren<CustomizeAbillity> (true);

			foreach (CustomizeAbillity customizeAbillity in customizeAbillities) {
				if ((customizeAbillity.GetType ()).ToString().Equals(customizeName)){
					templateSkin.mannequin.mainCustomize = customizeAbillity;
					customizeAbillity.SetCustom (0);
				}
			}

			skinsItems = new SkinShopItem[skins.Length];

			skinsItems [0] = templateSkin;

			for (int i = 1; i < skins.Length; i++) {
				skinsItems [i] = Instantiate (templateSkin);
				skinsItems [i].transform.parent = itemParent;
				skinsItems [i].transform.localScale = templateSkin.transform.localScale;
				skinsItems [i].skin = skins [i];
				skinsItems [i].index = i;
				Mannequin.CreateMannequin (skinsItems [i]);
				// Each clone's mannequin is posed with the skin that matches its slot.
				skinsItems[i].mannequin.mainCustomize.SetCustom (i);
			}

			// customize.selected was loaded from PlayerPrefs just above, so this call reapplies
			// the saved skin.
			SelectSkin (customize.selected);

			// Every ShopItem under the game manager that is not a skin slot is collected, so
			// UpdateOtherItems can dress it in the selected skin.
			otherItems = new List<ShopItem>(LANRIDOR.GameManager.Instance.GetComponentsInChildren<ShopItem> (true));
			otherItems.RemoveAll (o => skinsItems.Contains(o));

			initialized = true;
		}
	}

	void LoadCloudData()
	{
		SkinCloudData[] data = null;

		// Cloud rows are applied only when their count equals the skin count. Otherwise the
		// Inspector values stay and an error is logged.
		if (useCloudData) {
			if(LANRIDOR.GameManager.balanceSheetId != null)
				data = LANRIDORCloud.ReadSheet<SkinCloudData> (LANRIDOR.GameManager.balanceSheetId, gameObject.name);
			
			if (data != null) {
				if (data.Length == skins.Length) {
					for (int i = 0; i< data.Length; i++) {
						skins [i].name = data [i].name;
						skins [i].minValue = data [i].bonusStats;
						skins [i].maxValue = data [i].maxStats;
						skins [i].price = data [i].price;
					}
				} else {
					Debug.LogError ("Количество скинов в магазине и в облаке не совпадает! " + skins.Length + " в магазине и " + data.Length + " в таблице");
				}
			}
		}
	}

	public void SelectSkin(int index)
	{
		// An owned skin is applied at once. An unowned skin goes through BuyCustom, and on success
		// the method calls itself again and takes the owned branch.
		if (skins [index].bought) {
			selectedSkin = index;
			customize.SetCustom (selectedSkin);
		} else {
			if (BuyCustom (index)) {
				skinsItems [index].Bought = true;
				skinsItems [index].priceText.gameObject.SetActive (false);
				selectedSkin = index;
				customize.SetCustom (selectedSkin);
				SelectSkin (index);
			}
		}

		// This runs even after a failed purchase, so the current selection is saved and applied
		// everywhere again.
		SavePlayerPrefs ();

		UpdateOtherItems (selectedSkin);
		Refresh ();
	}

	public override void OnOpen ()
	{
		UpdateOtherItems (selectedSkin);
	}

	public override void OnClose ()
	{
	}

	void UpdateOtherItems(int index)
	{
		// The list is built on first use and reused afterward. If it comes out empty, it is
		// rebuilt on the next call.
		if (otherCustomizeAbillities == null || otherCustomizeAbillities.Count == 0) {
			otherCustomizeAbillities = new List<CustomizeAbillity> ();

			foreach (ShopItem  item in otherItems) {
				if (item.mannequin == null) {
					Mannequin.CreateMannequin (item);
				}

				// Matches on the runtime type of the main customize ability and includes inactive
				// children.
				CustomizeAbillity itemCustomize = item.mannequin.GetComponentInChildren (customize.GetType(), true) as CustomizeAbillity;

				if (itemCustomize) {
					otherCustomizeAbillities.Add (itemCustomize);
				}
			}
		}

		foreach (CustomizeAbillity otherCustomize in otherCustomizeAbillities) {
			
			otherCustomize.SetCustom (index);
		}
	}

	public virtual bool BuyCustom(int index)
	{
		Skin skin = skins [index];

		// On success, the ability's selected index moves to the new skin and
		// GBNHZshow.Instance.Show is called with "buyitem". On failure, SetCustom is called with
		// no argument.
		if (!skin.bought && LANRIDOR.GameManager.Instance.Buy(skin.price)) {
            skin.bought = true;

            customize.selected = index;

            GBNHZshow.Instance.Show ("buyitem");
			LANRIDORFlurry.Instance.pSetEventNameKeyVal ("Buy Item", skin.name, "buy skin");
			return true;
		} else {
			customize.SetCustom ();
		}

		return false;
	}

	//Сохранение/Загрузка PlayerPrefs
	void SavePlayerPrefs()
	{
		PlayerPrefs.SetInt ("Customizable_" + customize.GetType () + "_selected", selectedSkin);

		// Skin 0 is not saved because loading always marks it owned. Keys include the ability's
		// type name, so shops for different ability types use separate keys.
		for (int i = 1; i < skins.Length; i++) {
			PlayerPrefs.SetInt ("Customizable_" + customize.GetType () + "_" + i + "_bought", (skins[i].bought ? 1 : 0));
		}
	}

	void LoadPlayerPrefs()
	{
		customize.selected = PlayerPrefs.GetInt ("Customizable_" + customize.GetType () + "_selected");
		skins [0].bought = true;

		for (int i = 1; i < skins.Length; i++) {
			skins [i].bought = PlayerPrefs.GetInt ("Customizable_" + customize.GetType () + "_" + i + "_bought") == 0 ? false : true;
		}
	}

	void FindCustomize()
	{
        foreach (Ability ability in Player.Instance.abilities)
        {
			if (ability) {
				string abilName = ability.GetType ().FullName;
	            if (string.Equals(abilName, customizeName))
	            {
	                customize = ability as CustomizeAbillity;
	                break;
	            }
			}
        }
	}

	/// <summary>
	/// Reloads the selection and ownership from PlayerPrefs without reposing any items.
	/// </summary>
	public override void OnChange()
	{
		LoadPlayerPrefs ();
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
		// Nothing is drawn before Initialize has built the items. Every item gets the localized
		// SELECT label except the selected one, which gets SELECTED.
		if (skinsItems != null) {
			foreach (SkinShopItem item in skinsItems) {
				item.stateText.text = "Select";	
			}

			skinsItems [selectedSkin].stateText.text = "Selected";

			foreach (SkinShopItem item in skinsItems) {
				item.stateText.text = LANRIDORLocalization.Instance.GetText("SELECT");	
			}

			skinsItems [selectedSkin].stateText.text = LANRIDORLocalization.Instance.GetText("SELECTED");	
		}
	}
}
