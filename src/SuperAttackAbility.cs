/*
 * A special attack that is available only while the owner's AttackAbility is active; Update adds
 * or removes this ability as its own activator to enforce that. Each Act with enough endurance
 * spends enduranceCost, starts a 10-second button cooldown, triggers the specialAttack animation
 * and damages every animal of another side inside triggerCollider. With too little endurance
 * nothing happens and no cooldown starts.
 */
using LANRIDOR;
using UnityEngine;

public class SuperAttackAbility : ActiveAbility{

    public float enduranceCost = 25;

    public float baseAttackValue = 25;
    public float addAttackValue = 10;


    public PlayerTriggerCollider triggerCollider;

    protected AttackAbility attackAbility;
    protected Endurance endurance;

    public override void AbilityStart()
    {
        base.AbilityStart();
        attackAbility = GetAbility<AttackAbility>();
        endurance = GetAbility<Endurance>();
    }

    protected override void Update()
    {
        base.Update();
        if (attackAbility.active)
        {
            AddActivator(this);
        }
        else
        {
            RemoveActivator(this);
        }
    }
    public override void Act()
    {
        base.Act();
        if (endurance.Value >= enduranceCost)
        {
            endurance.Value -= enduranceCost;
            buttonCoolDown.SetTimer(10);
            animal.animator.SetTrigger("specialAttack");
            Damage();
        }

    }

    /// <summary>
    /// Skips entries that are null or destroyed, objects without an Animal, and animals on the
    /// owner's side.
    /// </summary>
    void Damage()
    {
        foreach (GameObject gameObject in triggerCollider.collidedObjects)
        {

            if (gameObject == null)
                continue;
            Animal anAnimal = gameObject.GetComponent<Animal>();

            if (anAnimal != null)
            {
                if (anAnimal.side != animal.side)
                {
                    Health hlth = anAnimal.GetAbility<Health>();

                    if (hlth != null)
                    {
                        // Example: level 2 deals 25 + 2 * 10 = 45 damage to every animal of
                        // another side in range; each kill counts for the mission.
                        if (hlth.ApplyDamage(baseAttackValue + level * addAttackValue, true))
                            Mission.Progress(TaskType.Kill, 1);
                    }
                }
            }
        }
    }
}
