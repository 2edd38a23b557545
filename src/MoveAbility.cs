using UnityEngine;

/// <summary>
/// Walks the animal: turns by moveDirection.x and moves along its forward by moveDirection.z.
/// </summary>
public class MoveAbility : PassiveAbility
{
	public Vector3 moveDirection;
	public float speedMultiplyer = 1;
	public float moveSpeed = 3;
	public float rotateSpeed = 90;
	public bool rotateToGround = true;
	protected Vector3 totalVelocity;

	public override void Act()
	{
		base.Act();
		Move();
	}

	protected virtual void Move()
	{
		animal.transform.Rotate(Vector3.up * moveDirection.x * rotateSpeed * refreshTime);
		totalVelocity = animal.transform.forward * moveDirection.z * moveSpeed * speedMultiplyer;
		animal.rb.velocity = totalVelocity.XZ(animal.rb.velocity.y);
	}

	protected override void OnDeactivate()
	{
		base.OnDeactivate();
		// A switched-off move (sleep, death, another move type) stops walking.
		animal.rb.velocity = animal.rb.velocity.Y();
	}

	/// <summary>
	/// Keeps the animal's up along the ground's normal, its heading kept.
	/// </summary>
	protected virtual void FixedUpdate()
	{
		// Without gravity (swimming, climbing) the animal is not on the ground.
		if (!active || !rotateToGround || !animal.rb.useGravity)
		{
			return;
		}
		Transform tr = animal.transform;
		RaycastHit hit;
		if (Physics.Raycast(tr.position + Vector3.up * 0.1f, Vector3.down, out hit, 2, ~0, QueryTriggerInteraction.Ignore))
		{
			tr.LookAt(tr.position + Vector3.Cross(tr.right, hit.normal), hit.normal);
		}
	}

	protected virtual void Update()
	{
		if (active && animal.animator)
		{
			animal.animator.SetFloat("speed", moveDirection.z * speedMultiplyer);
		}
	}
}
