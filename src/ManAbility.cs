/*
 * Looks up the path finder, health and wall move abilities when the ability starts. Act only
 * forwards to the base class, and Update does nothing.
 */
using UnityEngine;

public class ManAbility : PassiveAbility
{

	PathFindAbility pathFinder;
	Health health;
	WallMoveAbility wallmoveAbility;
    public float standPossibility = 0.5f;
	
    bool scared = false;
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
	}
	
	// Update is called once per frame
	void Update ()
    {


	
	}
}
