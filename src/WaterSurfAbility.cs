/*
 * Passive ability that makes the animal float on water. It applies when a downward ray from 5
 * units above hits the Water layer and the body sits within the amplitude band over the surface.
 * It then slows the move ability, stops it rotating to the ground, eases pitch toward level and
 * pulls vertical speed toward the surface. Leaving the band or the water restores the saved
 * settings once.
 */
using UnityEngine;

public class WaterSurfAbility : PassiveAbility 
{
	public float speedMultiplier = 0.3f;
	public float amplitude = 0.15f;
	public float yGap = 0.1f;
	public float maxSpeed = 10;

	public LayerMask layerMask;
	int waterLayer;

	float time;

	MoveAbility move;

	bool rotateToGround;
	/// <summary>
	/// Makes the slow-down, and undoing it, happen once per entry into the water.
	/// </summary>
	bool activated = false;

	public override void AbilityStart ()
	{
		base.AbilityStart ();

		waterLayer = LayerMask.NameToLayer ("Water");

		move = GetAbility<MoveAbility> ();

		if (move != null) {
			rotateToGround = move.rotateToGround;
		}
		else
			AddDeactivator (this);
	}

	public override void Act ()
	{
		base.Act ();

		RaycastHit hit;

		if (move.active && Physics.Raycast (transform.position + Vector3.up * 5, Vector3.down, out hit, 10, layerMask, QueryTriggerInteraction.Collide)) {
			if (hit.collider.gameObject.layer == waterLayer) {
			
				// Example: with the body at y 1.2, yGap 0.1 and water at 1.0, diffY is 0.1. With
				// amplitude 0.15 and scale 1, that is inside the band.
				float diffY = animal.transform.position.y - yGap - hit.point.y;	

				if (diffY < amplitude * animal.transform.localScale.x) {
					if (!activated) {
						move.rotateToGround = false;
						move.speedMultiplyer *= speedMultiplier;
						activated = true;
					}

					Vector3 angles = animal.transform.eulerAngles;

					// Maps pitch from 0–360 to -180–180 so the lerp takes the short way round.
					if (angles.x > 180) {
						angles.x -= 360;
					}


					animal.transform.rotation = Quaternion.Euler (Vector3.Lerp (angles, animal.transform.eulerAngles.YZ (), refreshTime));

					// The target speed grows with depth: diffY -0.15 with amplitude 0.15 gives 1,
					// capped at maxSpeed. With diffY 0.1 it gives about -0.67, a pull downward.
					float jumpClampedSpeed = Mathf.Min (maxSpeed, -diffY / (amplitude * animal.transform.localScale.x));

					// The blend rate swings between 2.0 and 2.6 times refreshTime with the sine of
					// game time, which gives a bobbing motion.
					animal.rb.velocity = animal.rb.velocity.XZ (Mathf.Lerp (animal.rb.velocity.y, jumpClampedSpeed, refreshTime * (Mathf.Sin (Time.time) * 0.3f + 2.3f)));

				} else {
					Deactivate ();
				}
			} else {
				Deactivate ();
			}
		}
	}

	void Deactivate()
	{
		// Division undoes the earlier multiply, so speedMultiplier must not be zero.
		if (activated) {
			move.rotateToGround = rotateToGround;
			move.speedMultiplyer /= speedMultiplier;
			activated = false;
		}
	}
}
