/*
 * Hunger falls by lowingSpeed per second on each Act step, scaled by refreshTime. Only while Value
 * is exactly 0 does it drain health by damageSpeed per second, as a non-attack hit.
 */
using LANRIDOR;
using UnityEngine;
using UnityEngine.UI;

public class Satiety : StatAbility {

	Health health;
	public float lowingSpeed = 0.5f; /// в секунду
	public float damageSpeed = 1; /// в секунду

	public override void AbilityStart()
	{
		base.AbilityStart();

		health = GetAbility<Health>();
	}
	public override void Act()
	{
		base.Act();
		Value -= lowingSpeed * refreshTime;
			
		if (Value == 0)
		{
			health.ApplyDamage(damageSpeed * refreshTime, false);
		}
		
	}
	
}
