/// <summary>
/// Flying movement.
/// </summary>
public class FlyAbility : MoveAbility
{
}
