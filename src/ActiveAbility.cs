using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Used by the player through its button; active only with an activator and no deactivator.
/// </summary>
public class ActiveAbility : Ability
{
	public Button button;
	public ButtonCoolDown buttonCoolDown;

	public override void AbilityStart()
	{
		base.AbilityStart();
		if (playerAbility && button)
		{
			button.onClick.AddListener(Act);
		}
	}

	protected override bool CanBeActive()
	{
		return base.CanBeActive() && activators.Count > 0;
	}

	protected virtual void Update()
	{
		if (playerAbility && button)
		{
			button.gameObject.SetActive(active);
		}
	}
}
