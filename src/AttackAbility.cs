/// <summary>
/// The animal's normal attack; the super attack is usable only while this is active.
/// </summary>
public class AttackAbility : PassiveAbility
{
}
