/// <summary>
/// Marks an animal that can side with the player.
/// </summary>
public class AllyAbility : Ability
{
	public bool isAlly;
}
