/*
 * Movement ability that lets the animal crawl over surfaces. Each Move call aligns the body to a
 * surface ahead or below using raycasts, sets velocity along its forward axis and pushes it toward
 * that surface. When neither ray hits, SideRaycasts sweeps tilted rays before starting a fall
 * coroutine. The coroutine turns gravity on and holds the body's orientation until a collision
 * ends the fall. When a PathFindAbility exists, this ability registers as its deactivator.
 */
using UnityEngine;
using System.Collections;

public class WallMoveAbility : MoveAbility
{
	public LayerMask raycastMask;
	public float raycastLength = 1f;
	public float animalRadius = 0.01f;
	LayerMask raycastMaskHome;

	public GameObject buttonFall;

	int failTimer;
	bool falling;
	Coroutine fallCoroutine;

	public float enduranceDecrease = 1f;

	public float fallOffButtonShowAngle = 45f;

	Endurance endurance;
	PathFindAbility pathFindAbility;

	public override void AbilityStart ()
	{
		base.AbilityStart ();

		endurance = GetAbility<Endurance> ();



		animal.collisionCheckers.Add (this);
		raycastMaskHome = LayerMask.GetMask(new string [] {"InHome"});
        pathFindAbility = GetAbility<PathFindAbility>();

		if (pathFindAbility != null)
		{
		    pathFindAbility.AddDeactivator(this);
		}
	}

	/// <summary>
	/// Empty overrides, so the base class's per-frame logic does not run for this ability.
	/// </summary>
	protected override void FixedUpdate()
	{
		
	}

	protected override void UpdateState ()
	{
		base.UpdateState ();

		// Gravity is on only while this ability is inactive.
		animal.rb.useGravity = !active;
	}

	protected override void Update ()
	{

	}

	protected override void Move()
	{
		totalVelocity = animal.transform.forward * moveDirection.z * moveSpeed * speedMultiplyer;

		// Velocity is computed first but only assigned to the rigidbody further down. During a
		// fall, physics therefore drives the motion.
		if (falling) {
			return;
		}

		// Drains enduranceDecrease per unit of refresh time; for example, 1 × 0.02 gives 0.02 per
		// call.
		if(endurance!=null)
			endurance.Value -= enduranceDecrease * refreshTime;


		Ray ray = new Ray (animal.transform.position, animal.transform.up * -1);
		RaycastHit hit;

		bool result = Physics.Raycast (ray, out hit, raycastLength, raycastMask, QueryTriggerInteraction.Ignore);



		// The forward probe points backward when moving in reverse, and it starts 0.1 along the
		// body's up axis.
		Vector3 raycastDirection = animal.transform.forward * (moveDirection.z >= 0 ? 1 : -1);

		Ray forwardRay = new Ray (animal.transform.position + animal.transform.up * 0.1f, raycastDirection);

		if (playerAbility) {
			Debug.DrawRay (animal.transform.position, animal.transform.up * -1);
			Debug.DrawRay (animal.transform.position, raycastDirection);
		}

		RaycastHit forwardHit;

		bool forwardResult = Physics.Raycast (forwardRay, out forwardHit, raycastLength, raycastMask, QueryTriggerInteraction.Ignore);

		// A hit ahead takes priority over the surface below. With neither hit, the side probes
		// look for a surface below and behind.
		if (forwardResult) {
			LerpRotate (forwardHit);
		} else if (result) {
			LerpRotate (hit);
		} else {
			SideRaycasts (moveDirection.z >= 0 ? 1 : -1);
		}

		animal.transform.Rotate (Vector3.up * moveDirection.x * rotateSpeed * refreshTime);

		// Subtracting the up vector adds a constant push of one unit along the body's down axis.
		totalVelocity -= animal.transform.up;
		animal.rb.velocity = totalVelocity;


	}

	/// <summary>
	/// Casts 10 units straight up against the InHome layer and returns true when nothing is hit.
	/// </summary>
	public bool CheckTransformInHome(Transform tr)
	{
		Ray ray = new Ray (tr.position, Vector3.up);
		RaycastHit hit;

		bool result = Physics.Raycast (ray, out hit, 10, raycastMaskHome, QueryTriggerInteraction.Ignore);

		Debug.Log ("IN HOME == " + result);
		return !result;
	}

	void SideRaycasts(float direction)
	{
		RaycastHit hit = new RaycastHit();

		Ray ray = new Ray (transform.position, transform.up*-1);

		// Each outer pass lengthens the probe by four animal radii, starting from raycastLength,
		// until the length reaches 1 or a hit is found. With raycastLength 0.5 and animalRadius
		// 0.01, it tries 0.5, 0.54, 0.58 and so on.
		for (float startLength = raycastLength; startLength < 1 && hit.collider == null; startLength += animalRadius * 4) {


			// The ray tilts from straight down (angle 1) toward the opposite of the move direction
			// (angle 0) in steps of 0.2. At angle 0.6 the direction is 0.6 down plus 0.4 backward.
			// The cast sits in the loop condition, so each new tilt is tested on the next check.
			for (float angle = 1; !Physics.Raycast (ray, out hit, startLength, raycastMask, QueryTriggerInteraction.Ignore) && angle >= 0; angle -= 0.2f) {
				ray.direction = transform.up * -angle + transform.forward * -direction * (1-angle);

			}
		}

		if (hit.collider != null) {
			LerpRotate (hit);
		} else {
			FallOff ();
		}
	}

	void LerpRotate(RaycastHit raycastHit)
	{
		// Blends up toward the surface normal and forward toward the tangent that keeps the
		// current right axis, at rates of 8 and 12 per second, so alignment happens gradually.
		Vector3 upLerp = Vector3.Lerp (animal.transform.up, raycastHit.normal, Time.deltaTime * 8);
		Vector3 lerpForward = Vector3.Lerp (transform.forward, Vector3.Cross (transform.right, raycastHit.normal), Time.deltaTime * 12);

		animal.transform.LookAt (animal.transform.position + lerpForward, upLerp);

		if (buttonFall != null) {
			// The fall-off button appears only on surfaces steeper than fallOffButtonShowAngle,
			// which defaults to 45 degrees.
			float wallAngle = Vector3.Angle (raycastHit.normal, Vector3.up);
			buttonFall.SetActive (wallAngle > fallOffButtonShowAngle);
		}
	}


	public void FallOff()
	{
		// The guard keeps repeated calls during a fall from starting a second coroutine.
		if (!falling) {
			fallCoroutine = StartCoroutine (FallCoroutine ());
		}
	}

	public override void AnimalOnCollisionStay (Collision col)
	{
		// Any sustained collision ends a fall and turns gravity back off.
		falling = false;
		if (fallCoroutine != null) {
			StopCoroutine (fallCoroutine);
		}
		animal.rb.useGravity = false;
	}

	IEnumerator FallCoroutine()
	{
		if (buttonFall != null) {
			buttonFall.SetActive (false);
		}

		falling = true;

		animal.transform.eulerAngles = animal.transform.eulerAngles.Y ();

		animal.rb.useGravity = true;
		// Gravity stays on and the angles are rewritten every frame until AnimalOnCollisionStay
		// clears falling.
		while (falling) {
			animal.transform.eulerAngles = animal.transform.eulerAngles.YZ (); 
		
			yield return 0;
		}
		animal.rb.useGravity = false;
	}
}
