using UnityEngine;

/// <summary>
/// Steers the animal's moves toward the target; a target at the animal itself means stand still.
/// </summary>
public class PathFindAbility : PassiveAbility
{
	public Transform target;
	public float reachDistance = 1;

	public bool TargetReached
	{
		get { return target == null || (target.position - animal.transform.position).XZ().magnitude <= reachDistance; }
	}

	public override void Act()
	{
		base.Act();
		Vector3 direction = Vector3.zero;
		if (target != null && target != animal.transform)
		{
			Vector3 forward = animal.transform.forward.XZ();
			Vector3 toTarget = (target.position - animal.transform.position).XZ();
			// Signed angle to the target; a full turn from 45 degrees off.
			float angle = Vector3.Angle(forward, toTarget) * (Vector3.Cross(forward, toTarget).y < 0 ? -1 : 1);
			direction = new Vector3(Mathf.Clamp(angle / 45, -1, 1), 0, TargetReached ? 0 : 1);
		}
		SwimAbility swim = GetAbility<SwimAbility>();
		if (swim != null && swim.active)
		{
			// A swimmer's z is its vertical stick: toward the target's height; Up swims it forward.
			direction.z = target != null ? Mathf.Clamp(target.position.y - animal.transform.position.y, -1, 1) : 0;
			swim.Up(!TargetReached);
		}
		foreach (MoveAbility move in GetAbilities<MoveAbility>())
		{
			move.moveDirection = direction;
		}
	}
}
