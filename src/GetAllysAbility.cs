using System.Collections.Generic;

/// <summary>
/// The player's allies and children.
/// </summary>
public class GetAllysAbility : Ability
{
	public List<AllyAbility> allies = new List<AllyAbility>();
	public int alliesCount;
	public int childsCount;
}
