/*
 * Makes a creature wander between its own position and random waypoints. Each Act picks a new path
 * target and starts a 3 to 5 second spell of random wall movement, which Update drives. Once hurt,
 * it flees to random waypoints.
 */
using UnityEngine;

public class PeacefulAbility : PassiveAbility
{

	PathFindAbility pathFinder;
	Health health;
	WallMoveAbility wallmoveAbility;
    public float standPossibility = 0.5f;
	
    bool scared = false;
    float moveTime = 0;
    float randomX = 0;
    float randomY = 0;
	// Use this for initialization

	public override void AbilityStart()
	{
		base.AbilityStart();
		pathFinder = GetAbility<PathFindAbility>();
		health = GetAbility<Health>();
		wallmoveAbility = GetAbility<WallMoveAbility>();
	}
    public override void Act()
	{
		base.Act();
		SetRandomTime();
		if(health == null)
		{
			// Random.value lies in [0, 1]. With the default standPossibility of 0.5, a value of
			// 0.7 targets the creature's own transform, and 0.3 picks a waypoint.
			if(Random.value > standPossibility)
			{
				pathFinder.target = animal.transform;
			}  
			else
			{
				pathFinder.target = BotManager.Instance.wayPoints.RandomItem();
			}
		}
		else
		{
			// Any missing health always sends it to a waypoint. At full health the stand/waypoint
			// odds run opposite to the no-health branch.
			if(health.Value != health.maxValue)
			{
				pathFinder.target = BotManager.Instance.wayPoints.RandomItem();
			}
			else
			{
				if(Random.value > standPossibility)
				{
					pathFinder.target = BotManager.Instance.wayPoints.RandomItem();
				}  
				else
				{
					pathFinder.target = animal.transform;
				}
			}
		}
	}

    void SetRandomTime()
    {
        moveTime = Random.Range(3f, 5f);
        randomX = Random.Range(-0.5f, 0.5f);
        // Forward speed is fixed, so moveDirection is always (0, randomX, 1) with a sideways drift
        // of at most 0.5.
        randomY = 1;
    }

    public void RandomMove()
    {
        if(wallmoveAbility != null)
        {
            wallmoveAbility.moveDirection = new Vector3(0, randomX, randomY);
        }
    }
	
	// Update is called once per frame
	void Update ()
    {
        
        if(moveTime > 0)
        {
            // The time left counts down in real seconds. RandomMove reapplies the same direction
            // every frame until it reaches zero.
            moveTime -= Time.deltaTime;
            RandomMove();
        }

		if(health != null)
		{
			// scared is never cleared here. After the first hit, a new waypoint is chosen only
			// once the previous one is reached and health is still below max.
			if(!scared || pathFinder.TargetReached)
			{
				if(health.Value < health.maxValue)
				{
					scared = true;
					pathFinder.target = BotManager.Instance.wayPoints.RandomItem();
				}
			}
		}
	
	}
}
