/// <summary>
/// Marks a child of the animal that owns parent.
/// </summary>
public class ChildAbility : Ability
{
	public GetAllysAbility parent;
}
