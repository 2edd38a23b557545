/*
 * End-to-end tests of the player, ally and animal abilities in a loaded game scene. Each test sets
 * stats, input axes or positions, advances the simulation a number of frames, and then checks
 * stats, ability flags, animator parameters, UI objects and saved prefs. Components are reached by
 * "Object/Child" paths through the SceneTest helpers, and UI buttons are pressed through Run.
 * Frame counts work out as 0.02 s per frame, the stub's default deltaTime: the ally's body goes
 * between 5990 and 6010 frames, that is, at 120 s.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AbilityTests : SceneTest
{
	/// <summary>
	/// These properties are looked up again on each access, so no test keeps a component reference
	/// across a Reload.
	/// </summary>
	Health health => Get<Health>("Player/Health");
	MoveAbility move => Get<MoveAbility>("Player/MoveAbility");
	Endurance endurance => Get<Endurance>("Player/Endurance");

	[Fact]
	public void HealthFlashesOnDamageAndLosesOnDeathUntilResurrected()
	{
		Image fader = Get<Image>("UI/DamageFader");
		Assert.Equal(0, fader.color.a);
		// ApplyDamage returns true only on the killing hit: 30 of 100 leaves 70, with the damage
		// fader at full alpha and the "attacked" clip played.
		Assert.False(health.ApplyDamage(30, true));
		Assert.Equal(70, health.Value);
		Assert.Equal(1, fader.color.a);
		Assert.Equal("attacked", Get<AudioSource>("Player").played.Last().name);
		// Over 20 frames the fader alpha falls back from 1 to 0.
		Frames(20);
		Assert.Equal(0, fader.color.a);

		// 100 damage on 70 kills the player, so it returns true; another 5 on the dead player
		// returns false, so a death is reported once.
		Assert.True(health.ApplyDamage(100, false));
		Assert.False(health.ApplyDamage(5, false));
		Assert.Equal(LANRIDOR.GameManager.GameState.Lose, LANRIDOR.GameManager.Instance.state);
		Assert.True(GameScene.Find("LoseScreen").activeSelf);
		Assert.True(Get<Animator>("Player").GetBool("dead"));
		Assert.False(move.active);

		// Resurrect restores full health and movement, hides the lose screen, and leaves the
		// player's mass at 1.
		LANRIDOR.GameManager.Instance.Resurrect();
		Assert.Equal(100, health.Value);
		Assert.True(move.active);
		Assert.False(GameScene.Find("LoseScreen").activeSelf);
		Assert.Equal(1, Get<Rigidbody>("Player").mass);
	}

	[Theory]
	[InlineData(0, "")]
	[InlineData(1, "mission_")]
	public void AnAllyCubsDeathIsSavedForItsModeAndItsBodyGoesAfter120Seconds(int missionMode, string prefix)
	{
		// MissionsMode 0 saves under plain keys and 1 under "mission_" keys; Reload is needed so
		// the scene starts with the new mode.
		PlayerPrefs.SetInt("MissionsMode", missionMode);
		Reload();
		GetAllysAbility family = Get<GetAllysAbility>("Player/GetAllysAbility");
		Assert.True(Get<Health>("AllyCub/Health").ApplyDamage(9999, true));
		// The -1 default tells a count saved as 0 apart from a key that was never written.
		Assert.Equal(0, PlayerPrefs.GetInt(prefix + "childsCount", -1));
		Assert.Equal(0, PlayerPrefs.GetInt(prefix + "alliesCount", -1));
		Assert.Empty(family.allies);
		// 5990 frames are 119.8 s and 6010 frames are 120.2 s, which brackets the 120 s removal.
		Frames(5990);
		Assert.NotNull(GameScene.Find("AllyCub"));
		Frames(20);
		Assert.Null(GameScene.Find("AllyCub"));
	}

	[Fact]
	public void SatietyFallsAndOnlyAtExactlyZeroHurts()
	{
		Satiety satiety = Get<Satiety>("Player/Satiety");
		// 50 frames take satiety from 1.2 to 0.7, a fall of 0.5. The next 100 frames would take it
		// to -0.3, but it stops at 0, and health drops only in the time spent at 0.
		satiety.Value = 1.2f;
		Frames(50);
		Assert.Equal(0.7f, satiety.Value, 2);
		Assert.Equal(100, health.Value);
		Frames(100);
		Assert.Equal(0, satiety.Value);
		Assert.InRange(health.Value, 99.1f, 99.5f);
	}

	[Fact]
	public void WaterStatAtZeroHurtsByItsDamageSpeed()
	{
		WaterStat water = Get<WaterStat>("Player/WaterStat");
		water.Value = 0;
		Frames(100);
		// At a damage speed of 0.3 per 50 frames, 100 frames at zero water cost 0.6 health,
		// leaving 99.4, checked to one decimal.
		Assert.Equal(100 - 0.3f * 2, health.Value, 1);
	}

	[Fact]
	public void SleepinessAtFiveForcesSleepUntilFull()
	{
		Sleepinness sleepiness = Get<Sleepinness>("Player/Sleepinness");
		// 5.05 falls to 5 within the first 10 frames, which forces sleep: movement is off and the
		// "sleep" flag is set. After 600 more frames the player is awake at 95 to 100.
		sleepiness.Value = 5.05f;
		Frames(10);
		Assert.False(move.active);
		Assert.True(Get<Animator>("Player").GetBool("sleep"));
		Frames(600);
		Assert.True(move.active);
		Assert.False(Get<Animator>("Player").GetBool("sleep"));
		Assert.InRange(sleepiness.Value, 95, 100);
	}

	[Fact]
	public void EnduranceRegenDependsOnForwardInputAndLowValueHalvesSpeed()
	{
		endurance.Value = 50;
		// Over 50 frames, a forward input of 0.3 gains 5 endurance, a full forward input holds it
		// at 55, and no input gains 10.
		Input.SetAxis("Vertical", 0.3f);
		Frames(50);
		Assert.Equal(55, endurance.Value, 0);
		Input.SetAxis("Vertical", 1);
		Frames(50);
		Assert.Equal(55, endurance.Value, 0);
		Input.SetAxis("Vertical", 0);
		Frames(50);
		Assert.Equal(65, endurance.Value, 0);

		// The switch is run twice to show that the multiplier goes from 0.5 back to 1 on every
		// crossing, not only on the first.
		for (int i = 0; i < 2; i++)
		{
			endurance.Value = 5;
			Assert.Equal(0.5f, move.speedMultiplyer);
			endurance.Value = 20;
			Assert.Equal(1, move.speedMultiplyer);
		}
	}

	[Fact]
	public void SprintMultipliesEveryMoveAndDrainsEnduranceUntilDisabled()
	{
		SprintAbility sprint = Get<SprintAbility>("Player/SprintAbility");
		sprint.level = 1;
		GameScene.Find("Player").transform.eulerAngles = new Vector3(0, -90, 0);
		Input.SetAxis("Vertical", 1);
		Run("click SprintButton");
		Run("click SprintButton");
		// With sprint at level 1, both the walk and the swim multipliers are 1.75, and 50 frames
		// of full forward input take endurance from 100 to 95.
		Assert.Equal(1.75f, move.speedMultiplyer);
		Assert.Equal(1.75f, Get<SwimAbility>("Player/SwimAbility").speedMultiplyer);
		Frames(50);
		Assert.Equal(95, endurance.Value, 0);
		sprint.Disable();
		Assert.Equal(1, move.speedMultiplyer);

		Run("click SprintButton");
		// With sleepiness at 0, sprint ends within one frame and the speed returns to 1.
		Get<Sleepinness>("Player/Sleepinness").Value = 0;
		Frames(1);
		Assert.False(sprint.active);
		Assert.Equal(1, move.speedMultiplyer);
	}

	[Fact]
	public void SuperAttackHitsOtherSidesInTheTriggerThenCoolsDown()
	{
		Transform wolf = GameScene.Find("Wolf").transform;
		// The wolf is placed 1.8 ahead of the player on z and the cub 1.8 behind, and two frames
		// pass so that the trigger can register both.
		wolf.position = GameScene.Find("Player").transform.position + new Vector3(0, 0, 1.8f);
		GameScene.Find("AllyCub").transform.position = wolf.position - new Vector3(0, 0, 3.6f);
		Frames(2);
		Health wolfHealth = Get<Health>("Wolf/Health");
		endurance.Value = 20;
		// At 20 endurance the click does nothing and the wolf stays at 100.
		Run("click SuperAttackButton");
		Assert.Equal(100, wolfHealth.Value);

		endurance.Value = 100;
		Get<SuperAttackAbility>("Player/SuperAttackAbility").level = 2;
		Assert.Equal("clicked SuperAttackButton", Run("click SuperAttackButton"));
		// At level 2 the attack takes the wolf from 100 to 55 and costs 25 endurance, from 100 to
		// 75.
		Assert.Equal(55, wolfHealth.Value);
		Assert.Equal(30, Get<Health>("AllyCub/Health").Value);
		Assert.Equal(75, endurance.Value, 0);
		// The button is still locked after 495 frames and usable again by 505, a cooldown of about
		// 500 frames, or 10 s.
		Frames(495);
		Assert.False(Get<Button>("SuperAttackButton").interactable);
		Frames(10);
		Assert.True(Get<Button>("SuperAttackButton").interactable);

		// A deactivated attack ability also turns off the super attack and hides its button within
		// two frames.
		Get<AttackAbility>("Player/AttackAbility").AddDeactivator(health);
		Frames(2);
		Assert.False(Get<SuperAttackAbility>("Player/SuperAttackAbility").active);
		Assert.False(GameScene.Find("SuperAttackButton").activeSelf);
	}

	void WalkIntoWater()
	{
		// Walks forward for 150 frames, then holds still for 10 frames before the caller asserts.
		Input.SetAxis("Vertical", 1);
		Frames(150);
		Input.SetAxis("Vertical", 0);
		Frames(10);
	}

	[Fact]
	public void SwimmingStartsFromTheDiveButtonInWaterAndEndsOnLeaving()
	{
		SwimAbility swim = Get<SwimAbility>("Player/SwimAbility");
		Assert.False(GameScene.Find("DiveButton").activeSelf);
		WalkIntoWater();
		Assert.Equal("clicked DiveButton", Run("click DiveButton"));
		Assert.True(swim.active);
		Assert.False(Get<Rigidbody>("Player").useGravity);
		Assert.False(move.active);
		Assert.True(GameScene.Find("SwimControls").activeSelf);
		Transform player = GameScene.Find("Player").transform;
		float x = player.position.x;
		Run("click UpButton");
		Frames(100);
		// After the Up button, 100 frames of swimming move the player more than 2 units along x.
		Assert.True(player.position.x > x + 2);

		// The point (0, 0.5, 0) is land, and these tests use it as land; within 3 frames swimming
		// ends, gravity is back and the dive button is hidden.
		player.position = new Vector3(0, 0.5f, 0);
		Frames(3);
		Assert.False(swim.active);
		Assert.True(move.active);
		Assert.True(Get<Rigidbody>("Player").useGravity);
		Assert.False(GameScene.Find("DiveButton").activeSelf);
	}

	[Fact]
	public void WaterSurfSlowsAndFloatsOverWaterAndRestoresOnLand()
	{
		WalkIntoWater();
		// On water the move speed drops to 0.3, ground alignment is off, and the player's height
		// stays between -1 and 0.4.
		Assert.Equal(0.3f, move.speedMultiplyer, 3);
		Assert.False(move.rotateToGround);
		Assert.InRange(GameScene.Find("Player").transform.position.y, -1, 0.4f);
		GameScene.Find("Player").transform.position = new Vector3(0, 0.5f, 0);
		Frames(30);
		Assert.Equal(1, move.speedMultiplyer, 3);
		Assert.True(move.rotateToGround);
	}

	[Fact]
	public void WallMoveClimbsOverTheWallFallsOffAndLandsAndChecksTheHome()
	{
		WallMoveAbility wall = Get<WallMoveAbility>("Lizard/WallMoveAbility");
		Rigidbody body = Get<Rigidbody>("Lizard");
		Assert.False(Get<PathFindAbility>("Lizard/PathFindAbility").active);
		// Timeline of the climb: by 250 frames the lizard is on the wall with gravity off, by 400
		// frames it is at the top (3.9 to 4.2), by 550 frames it is past x -12.5 and below 3.5,
		// and by 750 frames it is on the ground past x -14.
		Frames(250);
		Assert.False(body.useGravity);
		Assert.InRange(body.transform.position.y, 0.5f, 3.9f);
		Frames(150);
		Assert.InRange(body.transform.position.y, 3.9f, 4.2f);
		Frames(150);
		Assert.True(body.transform.position.x < -12.5f && body.transform.position.y < 3.5f);
		Frames(200);
		Assert.True(body.transform.position.x < -14);
		Assert.InRange(body.transform.position.y, 0, 0.1f);

		// A lizard dropped at height 3 falls with gravity on, then lands within 100 frames at
		// about 0.
		body.transform.position = new Vector3(-5, 3, 5);
		Frames(5);
		Assert.True(body.useGravity);
		Frames(100);
		Assert.False(body.useGravity);
		Assert.InRange(body.transform.position.y, -0.1f, 0.1f);

		// A fresh object at (-20, 0, 0) is not in the home, while the lizard itself is.
		Assert.False(wall.CheckTransformInHome(new GameObject("UnderRoof") { transform = { position = new Vector3(-20, 0, 0) } }.transform));
		Assert.True(wall.CheckTransformInHome(GameScene.Find("Lizard").transform));
	}

	[Fact]
	public void ChangeMoveTypeFollowsTheTargetsMoveType()
	{
		MoveAbility wolfMove = Get<MoveAbility>("Wolf/MoveAbility");
		SwimAbility wolfSwim = Get<SwimAbility>("Wolf/SwimAbility");
		Frames(50);
		Assert.True(wolfMove.active);
		Assert.False(wolfSwim.active);
		WalkIntoWater();
		Run("click DiveButton");
		// Within 30 frames of the player diving, the wolf switches from walking to swimming. After
		// 500 frames it is within 2 units of the player and below 1 in height.
		Frames(30);
		Assert.True(wolfSwim.active);
		Assert.False(wolfMove.active);
		Frames(470);
		Transform wolf = GameScene.Find("Wolf").transform;
		Assert.InRange(Vector3.Distance(wolf.position, GameScene.Find("Player").transform.position), 0, 2);
		Assert.True(wolf.position.y < 1);
		GameScene.Find("Player").transform.position = new Vector3(0, 0.5f, 0);
		Frames(30);
		Assert.True(wolfMove.active);
		Assert.False(wolfSwim.active);
	}

	[Fact]
	public void PeacefulAnimalWandersAndRunsToAWayPointOnceHurt()
	{
		PathFindAbility path = Get<PathFindAbility>("Deer/PathFindAbility");
		Transform deer = GameScene.Find("Deer").transform;
		Transform[] wayPoints = BotManager.Instance.wayPoints;
		Frames(110);
		// Before it is hurt, the deer's target is either the deer itself or one of the manager's
		// way points.
		Assert.True(path.target == deer || wayPoints.Contains(path.target));

		// One frame after the hit the target is a way point, and within 150 frames the deer moves
		// more than 3 units.
		Get<Health>("Deer/Health").ApplyDamage(10, true);
		Frames(1);
		Assert.Contains(path.target, wayPoints);
		Vector3 start = deer.position;
		Frames(150);
		Assert.Contains(path.target, wayPoints);
		Assert.True(Vector3.Distance(deer.position, start) > 3);
	}

	[Fact]
	public void TheHumansManAbilityRunsWithItsAnimal()
	{
		// Debug.LogError increments errorCount, so an unchanged count means the Man ability logged
		// no errors in 100 frames.
		int errors = Debug.errorCount;
		ManAbility man = Get<ManAbility>("Man/ManAbility");
		Frames(100);
		Assert.True(man.active);
		Assert.Equal(errors, Debug.errorCount);
	}

	[Fact]
	public void DeactivatorsAndActivatorsDecideTheStateAtOnce()
	{
		Satiety satiety = Get<Satiety>("Player/Satiety");
		// Deactivators act as a set: move added twice and removed once is gone, so removing health
		// alone makes satiety active again, with no frame needed.
		satiety.AddDeactivator(move);
		satiety.AddDeactivator(move);
		satiety.AddDeactivator(health);
		satiety.RemoveDeactivator(move);
		Assert.False(satiety.active);
		satiety.RemoveDeactivator(health);
		Assert.True(satiety.active);

		SuperAttackAbility superAttack = Get<SuperAttackAbility>("Player/SuperAttackAbility");
		// Removing its own activator makes the super attack inactive at once, and adding health as
		// an activator makes it active again.
		superAttack.RemoveActivator(superAttack);
		Assert.False(superAttack.active);
		superAttack.AddActivator(health);
		Assert.True(superAttack.active);
	}

	[Fact]
	public void StatsClampToTheirRange()
	{
		// Health is clamped to the range 0 to 100.
		health.Value = -5;
		Assert.Equal(0, health.Value);
		health.Value = 500;
		Assert.Equal(100, health.Value);
	}

	[Fact]
	public void TheTriggerKeepsWhatIsInsideAndOffersItToItsCheckers()
	{
		PlayerTriggerCollider trigger = Get<PlayerTriggerCollider>("Player/Trigger");
		GameObject cub = GameScene.Find("AllyCub");
		Assert.DoesNotContain(cub, trigger.collidedObjects);
		// One unit in front of the player is inside the trigger, and (0, 0.5, -20) is outside it.
		// Two frames are given each time for the enter or exit to arrive.
		cub.transform.position = GameScene.Find("Player").transform.position + Vector3.forward;
		Frames(2);
		Assert.Contains(cub, trigger.collidedObjects);
		cub.transform.position = new Vector3(0, 0.5f, -20);
		Frames(2);
		Assert.DoesNotContain(cub, trigger.collidedObjects);
	}
}
