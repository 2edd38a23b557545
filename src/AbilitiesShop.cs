/*
 * Runs an ability shop panel whose state is kept per selected skin. Each child UpgradableAbility
 * has a level and each BuyableAbility a bought flag, and both are read from and written to
 * PlayerPrefs under keys built by AbilityName. Initialize must run once before OnOpen does
 * anything: it gathers the child components, can read a cloud sheet of names and prices, wires
 * each upgradable to this shop with its index, and loads the saved state. Upgrade charges
 * GameManager.Buy for the next level, saves, and redraws through UpdateScreen. With baseUpgrade
 * set, levels are offset by the skin's minValue and capped by its maxValue instead of by the price
 * count.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using LANRIDOR;
using System.Collections.Generic;

public class AbilitiesShop : ShopPanel
{

	static AbilitiesShop instance;
	/// <summary>
	/// Looks the shop up in the scene on first access and caches it; the result stays null if no
	/// AbilitiesShop exists.
	/// </summary>
	public static AbilitiesShop Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<AbilitiesShop>();
			}

			return instance;
		}
	}

	UpgradableAbility[] upgradableAbilities;
	BuyableAbility[] buyableAbilities;
	/// <summary>
	/// When true, the skin's minValue is added on load and subtracted on save, and the skin's
	/// maxValue becomes the level cap.
	/// </summary>
	public bool baseUpgrade;

	/// <summary>
	/// The selected skin is read again on every open, so levels load from that skin's keys. If
	/// SkinsShop is missing, the previous skin stays in use.
	/// </summary>
	public override void OnOpen()
    {
		if (!initialized)
			return;
		SkinsShop skins = SkinsShop.Instance;
		if (skins == null)
		{
			Debug.LogError("Магазин скинов не инициализировался!");
		}
		else
		{
			selectedSkin = skins.selectedSkin;
			skin = skins.skins[selectedSkin];
		}

        LoadPlayerPrefs();

		UpdateScreen();
    }

    SkinsShop.Skin skin;
	int selectedSkin;

	[Header("Подгружать значения из облака (лист по имени gameObject'а"), SerializeField]
	public bool useCloudData;
	UpgradableCloudData[] cloudData;
	/// <summary>
	/// Sets initialized before doing any work, so a second call returns at once. Refresh runs
	/// before the loop so cloud prices are already in place when each upgradable is wired and
	/// woken. Cloud rows are matched to the children by their order.
	/// </summary>
	public override void Initialize()
	{
		if (initialized)
			return;
		initialized = true;
		upgradableAbilities = GetComponentsInChildren<UpgradableAbility>(true);
		if (useCloudData)
			cloudData = LANRIDORCloud.ReadSheet<UpgradableCloudData>(GameManager.balanceSheetId, name);
		Refresh();

		for (int i = 0; i < upgradableAbilities.Length; i++)
		{
			upgradableAbilities[i].shop = this;
			upgradableAbilities[i].index = i;
            upgradableAbilities[i].Awake();
		}
		buyableAbilities = GetComponentsInChildren<BuyableAbility>(true);

        SkinsShop skins = SkinsShop.Instance;

        selectedSkin = skins.selectedSkin;
        skin = skins.skins[selectedSkin];
		LoadPlayerPrefs();
		if (upgradableAbilities != null)
		{
			CheckUpgradableAbilities(true);
		}
	}

	/// <summary>
	/// Builds the PlayerPrefs key prefix from the ability's runtime type and the skin index. For
	/// example, an Endurance ability on skin 2 gives Ability_Endurance_skin2. The load and save
	/// methods append _level or _bought to it.
	/// </summary>
	string AbilityName(Ability ability, int skin)
	{
		if(ability == null)
		{
			return null;
		}
		string abilityName = "Ability_" + ability.GetType().FullName + "_skin" + skin;
		return abilityName;
	}

	/// <summary>
	/// Can run before Initialize because it collects the children itself. Any nonzero stored int
	/// counts as bought. Unbought abilities get the shop as a deactivator and bought ones have it
	/// removed, so loading another skin switches them on or off.
	/// </summary>
	public void LoadPlayerPrefs()
	{
		if (upgradableAbilities == null)
		{
			upgradableAbilities = GetComponentsInChildren<UpgradableAbility>(true);
		}
		if (upgradableAbilities != null)
		{
			CheckUpgradableAbilities(false);
		}


		if (buyableAbilities == null)
		{
			buyableAbilities = GetComponentsInChildren<BuyableAbility>(true);
		}

		if (buyableAbilities != null)
		{
			foreach (BuyableAbility ability in buyableAbilities)
			{
				ability.bought = PlayerPrefs.GetInt(AbilityName(ability.ability, selectedSkin) + "_bought") != 0;

				if (!ability.bought)
				{
					ability.ability.AddDeactivator(this);
				}
				else
				{
					ability.ability.RemoveDeactivator(this);
				}
			}
		}
	}

	/// <summary>
	/// Applies the stored levels plus the baseUpgrade offset; for example, minValue 3 and a stored
	/// 2 give level 5. An ability that is not resolved yet is woken with Awake first.
	/// UpdateToMaxValue on stat abilities is called only when isInit is true, not on every reload.
	/// </summary>
	void CheckUpgradableAbilities(bool isInit)
	{
		int addLevels = baseUpgrade ? skin.minValue : 0;

		foreach (UpgradableAbility ability in upgradableAbilities)
		{
			if(ability.ability == null)
			{
				ability.Awake();
			}
			int prefsLevel = PlayerPrefs.GetInt(AbilityName(ability.ability, selectedSkin) + "_level", 0);
			if (ability.ability)
			{
				ability.ability.level = prefsLevel + addLevels;
				ability.ability.UpdateLevel();
			}

			if (isInit)
			{
				StatAbility statAbility = ability.ability as StatAbility;
				if (statAbility != null)
				{
					statAbility.UpdateToMaxValue();
				}
			}
		}
    }

    /// <summary>
    /// Stores each level minus the same offset that CheckUpgradableAbilities adds. For example,
    /// level 5 with minValue 3 is saved as 2 and loads back as 5.
    /// </summary>
    void SavePlayerPrefs()
	{
		int addLevels = baseUpgrade ? skin.minValue : 0;

		foreach (UpgradableAbility ability in upgradableAbilities)
		{
			PlayerPrefs.SetInt(AbilityName(ability.ability, selectedSkin) + "_level", ability.ability.level - addLevels);
		}
		foreach (BuyableAbility ability in buyableAbilities)
		{
			PlayerPrefs.SetInt(AbilityName(ability.ability, selectedSkin) + "_bought", ability.bought ? 1 : 0);
		}
	}


	

	/// <summary>
	/// levelsPrices is indexed by the current level, so each entry is the price of moving from that
	/// level to the next. With prices {100, 200, 300} at level 1, the cost is 200 and the level
	/// becomes 2. The level change, stat update, analytics event and save happen only when Buy
	/// returns true, but the screen is redrawn either way.
	/// </summary>
	public void Upgrade(int index)
	{
		UpgradableAbility upgradableAbility = upgradableAbilities[index];

		Ability ability = upgradableAbility.ability;

		if (ability.level < (baseUpgrade ? skin.maxValue : upgradableAbility.levelsPrices.Length))
		{
			int level = ability.level;

			if (GameManager.Instance.Buy(upgradableAbility.levelsPrices[level]))
			{
				GBNHZshow.Instance.Show("upgrade");

				ability.level++;
				ability.UpdateLevel();
				StatAbility statAbility = ability as StatAbility;
				if (statAbility != null)
				{
					statAbility.UpdateToMaxValue();
				}
				if (LANRIDORFlurry.Instance)
				{
					LANRIDORFlurry.Instance.pSetEventNameKeyVal("Buy Upgrade", ability.name, ability.level.ToString());
				}
				SavePlayerPrefs();
			}
		}

		UpdateScreen();
	}

	
	/// <summary>
	/// Skips destroyed entries. The bar shows the level out of the cap. At or past the cap, the buy
	/// button and price are hidden; otherwise the price shown is levelsPrices[level], the cost of
	/// the next level.
	/// </summary>
	void UpdateScreen()
	{
		foreach (UpgradableAbility upgradableAbility in upgradableAbilities)
		{
			if (upgradableAbility)
			{
				Ability ability = upgradableAbility.ability;

				upgradableAbility.bar.Fill = ability.level;
				upgradableAbility.bar.MaxValue = baseUpgrade ? skin.maxValue : upgradableAbility.levelsPrices.Length;

				if (ability.level >= (baseUpgrade ? skin.maxValue : upgradableAbility.levelsPrices.Length))
				{
					upgradableAbility.buyButton.SetActive(false);
					upgradableAbility.priceText.gameObject.SetActive(false);
				}
				else
				{
					upgradableAbility.buyButton.SetActive(true);
					upgradableAbility.priceText.gameObject.SetActive(true);
					upgradableAbility.priceText.text = upgradableAbility.levelsPrices[ability.level].ToString();
				}

			}
		}
	}


	/// <summary>
	/// Reloads stored levels and bought flags for the current skin but does not redraw the screen.
	/// </summary>
	public override void OnChange()
	{
		LoadPlayerPrefs();
	}


	/// <summary>
	/// Subscribes to UPDATE_GUI while enabled and refreshes once. OnDisable removes the same
	/// handler, so a disabled panel gets no GUI updates.
	/// </summary>
	void OnEnable()
	{
		LANRIDOREventManager.AddEventListener(LANRIDOREvent.UPDATE_GUI, Refresh);
		Refresh();
	}
	void OnDisable()
	{
		LANRIDOREventManager.RemoveEventListener(LANRIDOREvent.UPDATE_GUI, Refresh);
	}
	/// <summary>
	/// Does nothing until cloud rows exist, which happens only after Initialize with useCloudData
	/// set. Row i sets the localized name and the prices of upgradable i. A missing or null row
	/// logs an error and leaves that ability's prices unchanged.
	/// </summary>
	void Refresh()
	{

		if (upgradableAbilities != null && cloudData != null && upgradableAbilities.Length > 0 && cloudData.Length > 0)
		{
			for (int i = 0; i < upgradableAbilities.Length; i++)
			{
				if (cloudData != null)
				{
					if(cloudData.Length > i && cloudData[i] != null)
					{
						if (upgradableAbilities[i].nameText)
						{
							upgradableAbilities[i].nameText.text = cloudData[i].name;
							//---localization---
							upgradableAbilities[i].nameText.text = LANRIDORLocalization.Instance.GetText(cloudData[i].name);
						}
						upgradableAbilities[i].levelsPrices = cloudData[i].Prices();
					}
					else
					{
						Debug.LogError("Не хватает цен в облаке! Магазин " + name + " абилка " + upgradableAbilities[i].abilityTypeName);
					}
				}
			}
		}
	}

}

/// <summary>
/// One cloud sheet row: a name key and up to ten level prices.
/// </summary>
[System.Serializable]
public class UpgradableCloudData
{
	public string name;
	public int level1, level2, level3, level4, level5, level6, level7, level8, level9, level10;

	/// <summary>
	/// Collects prices in order up to the first one that is zero or negative, so the array length
	/// equals the number of buyable levels. For example, 50, 120, 0, 300 gives {50, 120}, and a
	/// zero level1 gives an empty array.
	/// </summary>
	public int[] Prices()
	{
		List<int> prices = new List<int>();
		if (level1 > 0)
		{
			prices.Add(level1);
		}
		else return prices.ToArray();
		if (level2 > 0)
		{
			prices.Add(level2);
		}
		else return prices.ToArray();
		if (level3 > 0)
		{
			prices.Add(level3);
		}
		else return prices.ToArray();
		if (level4 > 0)
		{
			prices.Add(level4);
		}
		else return prices.ToArray();
		if (level5 > 0)
		{
			prices.Add(level5);
		}
		else return prices.ToArray();
		if (level6 > 0)
		{
			prices.Add(level6);
		}
		else return prices.ToArray();
		if (level7 > 0)
		{
			prices.Add(level7);
		}
		else return prices.ToArray();
		if (level8 > 0)
		{
			prices.Add(level8);
		}
		else return prices.ToArray();
		if (level9 > 0)
		{
			prices.Add(level9);
		}
		else return prices.ToArray();
		if (level10 > 0)
		{
			prices.Add(level10);
		}
		else return prices.ToArray();
		return prices.ToArray();
	}
}
