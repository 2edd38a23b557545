/// <summary>
/// Hunts the player: keeps the path finder's target on it.
/// </summary>
public class AgressiveAbility : PassiveAbility
{
	public override void Act()
	{
		base.Act();
		GetAbility<PathFindAbility>().target = Player.Instance.transform;
	}
}
