/*
 * One preview slot of AgesShop. SetAge poses the mannequin's AgeAbility at that age's index in the
 * ability's ages list and shows the age name. Refresh re-localizes the name on each UPDATE_GUI
 * event while the slot is enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class AgesShopItem : ShopItem 
{
	public Text ageName;
	public Text descriptionText;
	public AgeAbility ageAbility;

	public AgesShop shop;

	AgesShop.AgeItem currentAgeItem;



	public void SetAge(AgesShop.AgeItem ageItem)
	{
		// The ability is looked up lazily from the mannequin, which AgesShop.Initialize creates
		// before OnOpen calls SetAge.
		if (ageAbility == null) {
			ageAbility = mannequin.GetAbility<AgeAbility> ();
		}
		ageAbility.SetCustom (ageAbility.ages.IndexOf(ageItem.age));

		currentAgeItem = ageItem;
		Refresh ();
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
		if (currentAgeItem != null) {
			ageName.text = currentAgeItem.age.name;
			// The localized text replaces the raw name assigned just above.
			ageName.text = LANRIDORLocalization.Instance.GetText(currentAgeItem.age.name);	
		}
	}
}
