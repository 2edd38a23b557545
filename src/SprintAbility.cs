/*
 * A sprint toggle that stays off while it holds itself as a deactivator. Enable removes that
 * deactivator and multiplies each MoveAbility's speed by one factor. Disable adds it back and
 * divides by the same stored factor, and a per-move-ability flag array keeps any of them from
 * being multiplied twice. While active, Act drains endurance and turns sprint off at zero. For the
 * player, Update disables the button and sprint when sleepiness is used up or endurance is at 0.5
 * or less.
 */
using LANRIDOR;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using FyberPlugin;

public class SprintAbility : PassiveAbility
{
	public float enduranceDecrease = 5;
	public Button button;
	public float multiplier = 1;
	public float[] perLevelSpeedMultipliers;
	public bool[] maxSpeedLevelSpeedMultipliers;
	/// <summary>
	/// The factor applied by Enable. It is kept so that Disable divides by the same value even if
	/// the level changes in between.
	/// </summary>
	private float speedUp = 1f;
	public bool changeInteractableValue;
	public bool disableButtonOnDeactivate;

	List<MoveAbility> moveAbilities;
	Endurance endurance;
	Sleepinness sleepiness;

	float startTime;



	public ParticleSystem SpeedUpParticle;
	private bool isParticleActive;

	/// <summary>
	/// In menus, the object is switched off before any lookups. Otherwise sprint starts off, and
	/// the flag array is rebuilt to match the number of move abilities.
	/// </summary>
	public override void AbilityStart()
	{
		base.AbilityStart();
		if (inMenu)
		{
			gameObject.SetActive(false);
			return;
		}

		sleepiness = GetAbility<Sleepinness>();
		moveAbilities = GetAbilities<MoveAbility>();
		endurance = GetAbility<Endurance>();
		SetParticle(false);
		AddDeactivator(this);
		maxSpeedLevelSpeedMultipliers = new bool[moveAbilities.Count];
  }

	void Update()
	{
		if (playerAbility)
		{
			if (sleepiness.Value <= 0)
			{
				button.interactable = false;
				DisableAll();
			}
			else if (endurance.Value <= 0.5f)
			{
				button.interactable = false;
				DisableAll();
			}
			else
			{
				if(active)
				{
					CheckParticle();
				}
				button.interactable = true;
            }
		}
	}

	private void DisableAll()
	{
		Disable();
		SetParticle(false);
	}
	/// <summary>
	/// Uses the same 0.5 endurance threshold as Update. For example, level 1 with
	/// perLevelSpeedMultipliers[1] of 2 and multiplier 1.5 gives a speedUp of 3, so each move
	/// ability not yet flagged runs three times faster.
	/// </summary>
	public void Enable()
	{
		if (!active && endurance.Value > 0.5f)
		{
			RemoveDeactivator(this);
			for (int i = 0; i < moveAbilities.Count; i++)
			{
				if (!maxSpeedLevelSpeedMultipliers[i])
				{
					speedUp = perLevelSpeedMultipliers[level] * multiplier;

					moveAbilities[i].speedMultiplyer *= speedUp;
					maxSpeedLevelSpeedMultipliers[i] = true;
				}
			}
		}
	}

	public void Disable()
	{
		if (active)
		{
            SetParticle(false);
			AddDeactivator(this);

			for (int i = 0; i < moveAbilities.Count; i++)
			{
				if (maxSpeedLevelSpeedMultipliers[i])
				{
					moveAbilities[i].speedMultiplyer /= speedUp;
					maxSpeedLevelSpeedMultipliers[i] = false;
				}
			}
		}
	}

	/// <summary>
	/// Drains enduranceDecrease per second while active; for example, 5 with refreshTime 0.1 takes
	/// 0.5 per step.
	/// </summary>
	public override void Act()
	{
		base.Act();

		if (inMenu)
			return;

		if (active)
		{
			endurance.Value -= enduranceDecrease * refreshTime;
		}
		if (endurance.Value <= 0)
		{
			DisableAll();
		}
	}

	/// <summary>
	/// Plays the particle while any move ability has input with a squared magnitude above 0.1, and
	/// stops it otherwise.
	/// </summary>
	private void CheckParticle()
	{
		bool stopper = false;

		foreach(MoveAbility ability in moveAbilities)
		{
			if(ability.moveDirection.sqrMagnitude > .1f)
			{
				if (!isParticleActive)
				{
					SetParticle(true);
				}

				stopper = true;

				break;
			}

		}

		if (!stopper)
		{
			SetParticle(false);
        }

	}

	protected void SetParticle(bool isActive)
	{
		if(SpeedUpParticle)
		{
			isParticleActive = isActive;

            if (isActive)
            {
                SpeedUpParticle.Play(true);
            }
            else
            {
                SpeedUpParticle.Stop(true);
            }
		}
	}
}
