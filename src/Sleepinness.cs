/*
 * Sleepiness falls by decreaseSpeed per second on each Act step, and Regen raises it. At 5 or
 * below, every step forces the owner to sleep.
 */
using LANRIDOR;
using UnityEngine;
using UnityEngine.UI;

public class Sleepinness : StatAbility {

	SleepAbility sleepAbility;

	public float decreaseSpeed = 0.3f; /// в секунду


	public override void AbilityStart()
	{
		base.AbilityStart();
		sleepAbility = GetAbility<SleepAbility>();
	}
	public override void Act()
	{
		base.Act();
		Value -= decreaseSpeed * refreshTime;

		if (Value <= 5)
		{
			sleepAbility.ForcedSleep();
		}
	}
	public void Regen(float regen)
	{
		Value += regen;
	}
}
