/*
 * Tracks an animal's health: ApplyDamage lowers Value and calls Die at zero or below, and
 * Resurrect undoes death. Die adds this component as a deactivator to every ability of the animal.
 * Resurrect removes it, restores the start mass, unfreezes position and refills Value to maxValue.
 * A player's death calls GameManager.Lose. Any other animal is destroyed after 120 seconds, and if
 * it was a child or an ally, the saved counts are lowered, under mission_ keys in mission mode.
 */
using LANRIDOR;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using FyberPlugin;

public class Health : StatAbility {

	public AudioClip attackedSound;
	public AudioClip deathSound;
	Coroutine damageFadeCoroutine;

    public float lastDamage;
	/// <summary>
	/// Replaced by the Rigidbody's mass at start. Die doubles the mass and Resurrect sets it back
	/// to this value.
	/// </summary>
	float startMass = 1000;
    Rigidbody body;
	public bool isUneatable = false;

    public override void AbilityStart()
	{
		base.AbilityStart();
		getAllysAbility = GetAbility<GetAllysAbility>();
		body = animal.GetComponent<Rigidbody>();
		if (body != null)
		{
			startMass = body.mass;
		}

    }
	GetAllysAbility getAllysAbility;
	/// <summary>
	/// Die froze X and Z position; this resets the constraints to rotation only. Only the player
	/// also gets the alive trigger.
	/// </summary>
	public void Resurrect()
	{


		animal.animator.SetBool("dead", false);
		animal.animator.SetTrigger("die");
		if(Player.Instance == animal)
		{
			animal.animator.SetTrigger("alive");
		}
		if (body != null)
		{
			body.mass = startMass;
		}
		foreach (Ability ability in animal.abilities)
		{
			ability.RemoveDeactivator(this);
        }

		Rigidbody rb = animal.GetComponent<Rigidbody>();
		rb.constraints = RigidbodyConstraints.FreezeRotation;

		UIController.Instance.damageFader.color = new Color(1, 1, 1, 0f);

		Value = maxValue;

	}


	/// <param name="playSound">Надо проигрывать звук?</param>
	public bool ApplyDamage(float damage, bool isAttack, bool playSound = true)
	{
		// Returns true only for the hit that kills. At exactly 0, the damage is ignored and false
		// is returned, so a dead animal cannot die a second time.
		if (Value == 0f)
			return false;
		Value -= damage;

		if (playerAbility)
		{
			if (getAllysAbility != null)
			{
				if (isAttack)
				{
					// When the player is attacked, there is a 10% chance that one random ally
					// takes 9999 damage.
					if (Random.value < .1f)
					{
						AllyAbility ally = getAllysAbility.allies.RandomItem();
						if (ally != null)
						{
							ally.GetAbility<Health>().ApplyDamage(9999, true);
						}
					}
				}
			}

			lastDamage = 10;
			
			// A new hit stops the running fade and starts a fresh one, so the flash restarts at
			// full alpha instead of two fades competing for the color.
			if(damageFadeCoroutine!= null)
				StopCoroutine(damageFadeCoroutine);
			damageFadeCoroutine = StartCoroutine(DamageFadeCoroutine());
		}

		if (Value <= 0)
		{
			Die();
			return true;
		}
		else
		{
			if (playSound)
			{
				if (isAttack)
				{
					if (animal.audioSource != null && attackedSound != null)
					{
						animal.audioSource.PlayOneShot(attackedSound);
					}
				}
			}
		}
		return false;
	}

	public void Regen(float regen)
	{
		Value += regen;
	}

	void Die()
	{
		if (animal.audioSource != null && deathSound != null)
		{
			animal.audioSource.PlayOneShot(deathSound);
		}

		animal.animator.SetBool("dead", true);
		animal.animator.SetTrigger("die");

		body.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezePositionX;
		body.mass *= 2;

		// Only aggressive animals that are not also peaceful become kinematic.
		if (GetAbility<AgressiveAbility>() != null && GetAbility<PeacefulAbility>() == null)
		{
			body.isKinematic = true;
		}
		
		

		foreach (Ability ability in animal.abilities)
		{
			ability.AddDeactivator(this);
		}

		if (playerAbility)
		{
			GameManager.Instance.Lose();
		}
		else
		{
			Destroy(animal.gameObject, 120);
			animal.collisionCheckers.Clear();
			AllyAbility ally = GetAbility<AllyAbility>();
			if (ally != null)
			{
				ChildAbility child = GetAbility<ChildAbility>();
				if (child != null)
				{
					child.parent.childsCount--;
					if (MissionManager.Instance != null && MissionManager.Instance.missionMode)
					{
						PlayerPrefs.SetInt("mission_childsCount", child.parent.childsCount);
					}
					else
					{
						PlayerPrefs.SetInt("childsCount", child.parent.childsCount);
					}
                }
				if (ally.isAlly)
				{
					GetAllysAbility getAlly = Player.Instance.GetAbility<GetAllysAbility> ();
					getAlly.allies.Remove(ally);
					getAlly.alliesCount--;
					if (MissionManager.Instance != null && MissionManager.Instance.missionMode)
					{
						PlayerPrefs.SetInt("mission_alliesCount", getAlly.alliesCount);
					}
					else
					{
						PlayerPrefs.SetInt("alliesCount", getAlly.alliesCount);
					}
				}
            }
		}

	}
	/// <summary>
	/// Doubles the mass, waits two seconds, then makes the body kinematic. A body destroyed in the
	/// meantime is skipped.
	/// </summary>
	IEnumerator SetRigidbodyToKinematic(Rigidbody rb)
	{
		if (rb != null)
		{
			rb.mass *= 2;
		}

		yield return new WaitForSeconds(2);

		if (rb != null)
		{
			rb.isKinematic = true;
		}
	}

	/// <summary>
	/// Fades the damage overlay from alpha 1 to 0 over 0.3 seconds; for example, 0.15 s in gives
	/// alpha 0.5. It then sets alpha to 0 in case the last frame stopped above it.
	/// </summary>
	IEnumerator DamageFadeCoroutine()
	{
		float time = Time.time + 0.3f;
			Color fadeColor = Color.white;
			fadeColor.a = 1;
			while (time > Time.time && fadeColor.a > 0)
			{
				float progress = (Time.time - (time - 0.3f)) / 0.3f;
				fadeColor.a = 1 - progress;
			UIController.Instance.damageFader.color = fadeColor;
				yield return 0;
			}
			fadeColor.a = 0;
		UIController.Instance.damageFader.color = fadeColor;

	}
}
