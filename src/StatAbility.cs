/*
 * Keeps a value clamped to 0..maxValue and fires OnLowValue once when it falls to lowValue or
 * below, then OnNormalValue once when it climbs back above. AbilityAwake fills it to the max, and
 * each UpdateLevel rebuilds the max from the first max it saw.
 */
using UnityEngine;

/// <summary>
/// A stat kept between 0 and maxValue; starts full, its max grows with level.
/// </summary>
public class StatAbility : PassiveAbility
{
	public float maxValue = 100;
	public float perLevelMaxValue = 10;
	public float lowValue = 10;

	float baseMaxValue = -1;
	float current;
	bool low;

	public float Value
	{
		get { return current; }
		set
		{
			current = Mathf.Clamp(value, 0, maxValue);
			if (!low && current <= lowValue)
			{
				low = true;
				OnLowValue();
			}
			else if (low && current > lowValue)
			{
				low = false;
				OnNormalValue();
			}
		}
	}

	public override void AbilityAwake()
	{
		base.AbilityAwake();
		UpdateToMaxValue();
	}

	public override void UpdateLevel()
	{
		base.UpdateLevel();
		if (baseMaxValue < 0)
		{
			baseMaxValue = maxValue;
		}
		// For example, a base of 100, perLevelMaxValue 10 and level 3 give 130; reassigning
		// current then re-clamps it and rechecks the low mark.
		maxValue = baseMaxValue + level * perLevelMaxValue;
		Value = current;
	}

	public void UpdateToMaxValue()
	{
		Value = maxValue;
	}

	protected virtual void OnLowValue()
	{
	}

	protected virtual void OnNormalValue()
	{
	}
}
