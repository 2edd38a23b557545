using UnityEngine;
using System.Collections;

/// <summary>
/// Calls Act every refreshTime seconds while active.
/// </summary>
public class PassiveAbility : Ability
{
	public override void AbilityStart()
	{
		base.AbilityStart();
		if (gameObject.activeInHierarchy)
		{
			StartCoroutine(ActCoroutine());
		}
	}

	IEnumerator ActCoroutine()
	{
		while (true)
		{
			yield return new WaitForSeconds(refreshTime);
			if (active)
			{
				Act();
			}
		}
	}
}
