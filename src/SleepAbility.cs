using UnityEngine;

/// <summary>
/// Forced sleep: the animal cannot move until sleep has refilled its Sleepinness.
/// </summary>
public class SleepAbility : PassiveAbility
{
	public float regenSpeed = 10; /// в секунду

	bool sleeping;

	public void ForcedSleep()
	{
		if (!sleeping)
		{
			SetSleep(true);
		}
	}

	public override void Act()
	{
		base.Act();
		if (sleeping)
		{
			Sleepinness sleepinness = GetAbility<Sleepinness>();
			// Each Act adds regenSpeed × refreshTime: 10 × 0.2 = 2.
			sleepinness.Regen(regenSpeed * refreshTime);
			// Value is clamped to maxValue, so reaching it exactly ends sleep.
			if (sleepinness.Value >= sleepinness.maxValue)
			{
				SetSleep(false);
			}
		}
	}

	void SetSleep(bool sleep)
	{
		sleeping = sleep;
		// Covers MoveAbility subclasses too. Waking removes only this deactivator, so other holds
		// on movement stay.
		foreach (MoveAbility move in GetAbilities<MoveAbility>())
		{
			if (sleep)
			{
				move.AddDeactivator(this);
			}
			else
			{
				move.RemoveDeactivator(this);
			}
		}
		animal.animator.SetBool("sleep", sleep);
	}
}
