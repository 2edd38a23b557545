/*
 * Shop panel that steps the player's AgeAbility through a ring of ages and buys each age once.
 * Initialize finds the ability on Player.Instance by its stored type name and loads the selected
 * index and bought flags from PlayerPrefs. It then gives each preview item a mannequin whose
 * matching customize ability is posed at 0. UpgradeAge moves to the next age, wrapping to 0 after
 * the last and buying it first if needed, then saves and redraws the previews through OnOpen.
 */
using UnityEngine;
using UnityEngine.UI;

public class AgesShop : ShopPanel 
{
	//Опять паттерн Одиночка, хниии...
	static AgesShop instance;

	[HideInInspector]
	public string customizeName;
	public AgeAbility ageAbility;
	public AgesShopItem[] ageShopItems;

	public GameObject buttonBuy;
	public Text priceText;
	public GameObject buttonGrow;

	public AgeItem[] ageItems;

	[System.Serializable]
	public class AgeItem 
	{
		public Age age;
		public int price;
		public bool bought;

		public string description;
	}

	[HideInInspector]
	public int selectedAge;

	public static AgesShop Instance
	{
		get 
		{
			if (instance == null) {
				instance = GameObject.FindObjectOfType<AgesShop> ();
			}

			return instance;
		}
	}

	/// <summary>
	/// Stores the type name of the ability assigned in the editor so FindCustomize can match it at
	/// runtime.
	/// </summary>
	void OnValidate()
	{
		if (ageAbility != null) {
			customizeName = ageAbility.GetType ().FullName;
		}
	}

	public override void Initialize()
	{
		if (!initialized) {
			instance = this;

			FindCustomize ();
			LoadPlayerPrefs ();

			for (int i = 0; i < ageShopItems.Length; i++) {
				ageShopItems [i].shop = this;

				Mannequin.CreateMannequin (ageShopItems [i]);
		
				CustomizeAbillity[] customizeAbillities = ageShopItems [i].GetComponentsInChildren<CustomizeAbillity> (true);

				foreach (CustomizeAbillity customizeAbillity in customizeAbillities) {
					if ((customizeAbillity.GetType ()).ToString().Equals(customizeName)){
						ageShopItems [i].mannequin.mainCustomize = customizeAbillity;
						customizeAbillity.SetCustom (0);
					}
				}
			}

			ageAbility.SetCustom (selectedAge);

			initialized = true;
		}
	}

	public void UpgradeAge()
	{
		// Wrap-around: with 4 ages, selectedAge 3 gives -1 and then 0, while selectedAge 1 gives
		// 2.
		int nextAge = selectedAge;
		if (nextAge >= ageItems.Length - 1) {
			nextAge = -1;
		}
		nextAge++;

		// Grow is called only when the next age is owned or its purchase succeeds. A failed
		// purchase leaves selectedAge unchanged but still saves and redraws.
		if (ageItems [nextAge].bought) {
			ageAbility.Grow ();
			selectedAge = nextAge;
		} else {
			if (BuyCustom (nextAge)) {
				ageItems [nextAge].bought = true;
				ageAbility.Grow ();
				selectedAge = nextAge;
			}
		}

		SavePlayerPrefs ();

		OnOpen ();
	}

	public virtual bool BuyCustom(int index)
	{
		AgeItem ageItem = ageItems [index];

		// Buy is attempted only for an unowned item, so an owned item returns false without
		// spending anything.
		if (!ageItem.bought && LANRIDOR.GameManager.Instance.Buy(ageItem.price)) {
			LANRIDORFlurry.Instance.pSetEventNameKeyVal ("Buy Item", ageItem.age.name, "growing up");

			ageItem.bought = true;
			return true;
		}

		return false;
	}

	public override void OnOpen ()
	{
		base.OnOpen ();

		int i;
		int customizeIndex;
		// Each slot shows the age i steps after the selected one, wrapping around. With 4 ages and
		// selectedAge 2, the first three slots show ages 2, 3 and 0.
		for (i = 0; i < ageShopItems.Length; i++) {
			customizeIndex = selectedAge + i;
			if (customizeIndex >= ageItems.Length) {
				customizeIndex -= ageItems.Length;
			}

			ageShopItems [i].SetAge (ageItems [customizeIndex]);
		}

		int nextAge = selectedAge;
		if (nextAge >= ageItems.Length - 1) {
			nextAge = -1;
		}
		nextAge++;

		// Only one of the buy and grow buttons is active, chosen by whether the next age is owned.
		// The price shown is the next age's price.
		buttonBuy.SetActive (!ageItems [nextAge].bought);
		buttonGrow.SetActive (ageItems [nextAge].bought);

		priceText.text = ageItems [nextAge].price.ToString ();
	}

	void SavePlayerPrefs()
	{
		PlayerPrefs.SetInt ("Customizable_" + ageAbility.GetType () + "_selected", selectedAge);

		// Index 0 is never saved because LoadPlayerPrefs always marks it bought.
		for (int i = 1; i < ageItems.Length; i++) {
			PlayerPrefs.SetInt ("Customizable_" + ageAbility.GetType () + "_" + i + "_bought", (ageItems[i].bought ? 1 : 0));
		}
	}

	void LoadPlayerPrefs()
	{
		// A missing key reads as 0, so a fresh start begins at the first age.
		ageAbility.selected = PlayerPrefs.GetInt ("Customizable_" + ageAbility.GetType () + "_selected");
		selectedAge = ageAbility.selected;

		ageItems [0].bought = true;

		for (int i = 1; i < ageItems.Length; i++) {
			ageItems [i].bought = PlayerPrefs.GetInt ("Customizable_" + ageAbility.GetType () + "_" + i + "_bought") == 0 ? false : true;
		}
	}

	void FindCustomize()
	{
        // Null entries are skipped. If nothing matches, ageAbility keeps its Inspector value.
        foreach (Ability ability in Player.Instance.abilities)
        {
            if (ability)
            {
                string abilName = ability.GetType().FullName;
                if (string.Equals(abilName, customizeName))
                {
                    ageAbility = ability as AgeAbility;
                    break;
                }
            }
        }
	}
}
