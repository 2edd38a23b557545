/*
 * Holds price and ownership data for one player ability. Awake binds it to the ability on
 * Player.Instance whose full type name matches abilityTypeName, and OnValidate copies that name
 * from the ability assigned in the Inspector.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyableAbility : MonoBehaviour 
{
	public string abilityTypeName;
	public Ability ability;

	public GameObject buyButton;
	public Text priceText;

	public int price;
	public bool bought;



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
			string abilName = a.GetType().FullName;
			if (string.Equals (abilName, abilityTypeName))
			{
				ability = a;
				break;
			}
		}
	}
}
