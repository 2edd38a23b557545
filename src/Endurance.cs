/*
 * Endurance regenerates at regenRate per second on each Act step, scaled by refreshTime, and is
 * lowered through Change or by sprinting and the super attack. Low endurance halves the owner's
 * move speed and recovering doubles it back. Above 10, the sprint button is made interactable
 * again.
 */
using LANRIDOR;
using UnityEngine;
using UnityEngine.UI;

public class Endurance : StatAbility
{

	public float regenRate = 10f;

	MoveAbility moveAbility;
	AttackAbility attackAbility;
	SprintAbility sprintAbility;
	public override void AbilityStart()
	{
		moveAbility = GetAbility<MoveAbility>();
		attackAbility = GetAbility<AttackAbility>();
		sprintAbility = GetAbility<SprintAbility>();
		base.AbilityStart();
	}

	/// <summary>
	/// Forward or backward input slows regeneration: a |z| above 0.5 stops it and any smaller
	/// nonzero value halves it. For example, regenRate 10, refreshTime 0.1 and |z| 0.3 add 0.5.
	/// </summary>
	public override void Act()
	{
		base.Act();
		float currRegenRate = regenRate;

		float verticalMoveDirection = Mathf.Abs(moveAbility.moveDirection.z);

		if (verticalMoveDirection > 0)
		{
			if (verticalMoveDirection > 0.5f)
			{
				currRegenRate = 0;
			}
			else
			{
				currRegenRate = currRegenRate / 2;
			}
		}
		Value += currRegenRate * refreshTime;



		if (Value > 10)
		{
			if (sprintAbility)
			{
				if (!sprintAbility.button.interactable)
				{
					sprintAbility.button.interactable = true;
				}
			}
		}

	}
	public void Change(float change)
	{
		Value += change;
	}


	/// <summary>
	/// The halving here and the doubling in OnNormalValue cancel each other out, as long as the two
	/// calls alternate.
	/// </summary>
	protected override void OnLowValue()
	{
		base.OnLowValue();
		moveAbility.speedMultiplyer *= 0.5f;
	}

	protected override void OnNormalValue()
	{
		base.OnNormalValue();
		if (moveAbility != null)
		{
			moveAbility.speedMultiplyer *= 2;
		}
	}
}
