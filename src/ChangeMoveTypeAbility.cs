/*
 * Makes this creature move the same way as whatever its path finder is chasing. Each Act refreshes
 * the cached target Animal only when the path target changes. It then scans the target's active
 * move abilities in order, and for the first one whose class name matches one of its own moves,
 * enables that move and disables the rest.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChangeMoveTypeAbility : PassiveAbility
{
    PathFindAbility pathFind;
    Transform prevTarget;
    [SerializeField]
	[ColorBackground(ColorBackground.ColorType.DebugOnly)]
    Animal targetAnimal;

    List<MoveAbility> moves;

    public override void AbilityStart()
    {
        base.AbilityStart();
        pathFind = GetAbility<PathFindAbility>();
        moves = GetAbilities<MoveAbility>();
    }

    public override void Act()
    {
        base.Act();
        // GetComponent runs only when the target transform changes; a null target clears the
        // cached animal.
        if(prevTarget != pathFind.target)
        {
            prevTarget = pathFind.target;
            if(prevTarget != null)
            {
                targetAnimal = pathFind.target.GetComponent<Animal>();
            }
            else
            {
                targetAnimal = null;
            }
        }

        if(targetAnimal != null)
        {
            List<MoveAbility> otherMoves = targetAnimal.GetAbilities<MoveAbility>();
            if(otherMoves != null)
            {
                // Only moves the target currently has active are considered.
                otherMoves.RemoveAll(o => !o.active);
                while(otherMoves.Count > 0 && moves.Count > 0)
                {
                    // Compares class names, not instances. Unmatched entries are dropped from the
                    // front until one matches or the list is empty.
                    MoveAbility target = moves.Find(o => o.GetType().Name.Equals(otherMoves[0].GetType().Name));
                    if(target != null)
                    {
                        ChangeMoveType(target);
                        break;
                    }
                    else
                    {
                        otherMoves.RemoveAt(0);
                    }
                }
            }
        }
    }

    void ChangeMoveType(MoveAbility move)
    {
        foreach(MoveAbility moveAb in moves)
        {
            if(moveAb != move)
            {
                // Each other move is passed itself as the deactivator key, and the chosen move
                // removes the same key from itself.
                moveAb.AddDeactivator(moveAb);
            }
        }

        move.RemoveDeactivator(move);
    }
}
