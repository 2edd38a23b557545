/*
 * One upgrade row in an AbilitiesShop. Awake binds it to the player's ability whose full type name
 * matches abilityTypeName, skipping null entries, and sizes its bar to the number of level prices.
 * Upgrade passes the row's index to the shop.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradableAbility : MonoBehaviour 
{
	public string abilityTypeName;
	public Ability ability;

	public GameObject buyButton;
	public int[] levelsPrices;
	public Bar bar;
	public Text priceText;
	public Text nameText;

	[HideInInspector]
	public int index;

	[HideInInspector]
	public AbilitiesShop shop;



	void OnValidate()
	{
		if (ability != null) {
			abilityTypeName = ability.GetType ().FullName;
		}
	}

	public void Awake()
	{
		foreach (Ability a in Player.Instance.abilities) 
		{
			if (a == null) {
				continue;
			}

			string abilName = a.GetType().FullName;
			if (string.Equals (abilName, abilityTypeName))
			{
				ability = a;

				break;
			}
		}

		// One bar segment per priced level; for example, three prices give a bar total of 3.
		bar.total = levelsPrices.Length;
		bar.Initialize ();
	}

	public void Upgrade()
	{
		shop.Upgrade (index);
	}
}
