/*
 * A MoveAbility for swimming, driven by the water objects its trigger reports through CheckItem
 * and UncheckItem. It is activated by removing its own deactivator, either through Activate or on
 * entering water while flying. Leaving the last water object deactivates it again. While it is
 * active, gravity is off, abilitiesToDeactivate are deactivated, and Move sets the body's velocity
 * and tilt directly. CheckButtons shows the swim controls while swimming and the dive button while
 * in water but not swimming.
 */
using LANRIDOR;
using UnityEngine;
using System.Collections.Generic;

public class SwimAbility : MoveAbility
{
    [Header("Fly")]
    public bool activeAtStart;
    public float swimSpeed = 3;
    public float rotateAngles = 30;

    public PlayerTriggerCollider trigger;
    public GameObject diveButton;
    public GameObject controls;

    public List<Ability> abilitiesToDeactivate;



    MoveAbility move;

    int waterLayer;


    [SerializeField]
    [ColorBackground(ColorBackground.ColorType.DebugOnly)]
    List<GameObject> waterObjects;

    FlyAbility fly;

    float currentSwimSpeed;
    bool swimForward;

    public override void AbilityAwake()
    {
        base.AbilityAwake();
        waterObjects = new List<GameObject>();
    }
    public override void AbilityStart()
    {
        move = GetAbility<MoveAbility>();
        // Added before base.AbilityStart, so the ability starts inactive unless activeAtStart is
        // set.
        if (!activeAtStart)
        {
            AddDeactivator(this);
        }
        base.AbilityStart();
        // Registers as one of the trigger's item checkers; CheckItem and UncheckItem below handle
        // the water objects.
        trigger.itemCheckers.Add(this);
        fly = GetAbility<FlyAbility>();

        waterLayer = LayerMask.NameToLayer("Water");

    }

    protected override void OnActivate()
    {
        base.OnActivate();
        animal.rb.useGravity = false;
        foreach (Ability ability in abilitiesToDeactivate)
        {
            ability.AddDeactivator(this);
        }
        animal.animator.SetInteger("moveType", -1);
        CheckButtons();
    }



    protected override void Move()
    {
        // Speed eases toward swimSpeed while swimming forward or while speedMultiplyer is above 1,
        // and toward 0 otherwise, at a rate of deltaTime times 4.
        currentSwimSpeed = Mathf.Lerp(currentSwimSpeed, swimForward || speedMultiplyer > 1 ? swimSpeed : 0, Time.deltaTime * 4);
        // The input's z axis becomes vertical, so forward input on z moves the animal up while x
        // turns it.
        Vector3 direction = new Vector3(move.moveDirection.x, move.moveDirection.z, move.moveDirection.y);

        direction.z = swimForward ? 1 : 0;

        Vector3 horVelocity;
        Vector3 forward = animal.transform.forward.XZ();
        // Horizontal motion follows the facing direction flattened onto the ground plane, not the
        // input.
        horVelocity = forward.normalized * currentSwimSpeed * moveSpeed;

        Vector3 verVelocity = Vector3.up * direction.y * swimSpeed;
        Vector3 velocity = horVelocity + verVelocity;
        velocity *= speedMultiplyer;

        animal.transform.eulerAngles += Vector3.up * direction.x * rotateSpeed*refreshTime ;
        Vector3 currEuler = animal.transform.eulerAngles;
        // Angles above 180 are moved into the range -180 to 180 so the lerp takes the short way.
        // For example, 350 becomes -10 and eases to 0 instead of turning through 180.
        if (currEuler.x > 180)
        {
            currEuler.x -= 360;
        }
        if (currEuler.z > 180)
        {
            currEuler.z -= 360;
        }
        // The target keeps yaw and sets pitch to -direction.y times rotateAngles and roll to
        // -direction.x times rotateAngles. For example, full upward input with rotateAngles 30
        // aims at a pitch of -30.
        Vector3 lerpedEuler = Vector3.Lerp(currEuler, animal.transform.eulerAngles.Y() - Vector3.right * direction.y * rotateAngles - Vector3.forward * direction.x * rotateAngles, refreshTime*4) ;

        animal.transform.eulerAngles = lerpedEuler;
        animal.rb.velocity = velocity;
    }


    protected override void OnDeactivate()
    {
        base.OnDeactivate();
        animal.rb.useGravity = true;


        // Reset so the next swim starts from rest.
        swimForward = false;
        currentSwimSpeed = 0;

        foreach (Ability ability in abilitiesToDeactivate)
        {
            ability.RemoveDeactivator(this);
        }


        CheckButtons();
    }


    void CheckButtons()
    {
        if (inMenu)
        {
            return;
        }
        if (playerAbility)
        {
            if (active)
            {
                diveButton.SetActive(false);
                controls.SetActive(true);
            }

            else
            {
                controls.SetActive(false);

                if (waterObjects.Count > 0)
                {
                    diveButton.SetActive(true);
                }
                else
                {
                    diveButton.SetActive(false);
                }
            }
        }
    }

    public override bool CheckItem(GameObject item)
    {

        // Only objects on the Water layer count. Entering water while flying removes both this
        // ability's own deactivator and the fly ability as a deactivator, so swimming can become
        // active right away.
        if (item.layer == waterLayer)
        {
            if (fly != null)
            {
                if (fly.active)
                {
                    RemoveDeactivator(this);
                    RemoveDeactivator(fly);
                }
            }

            // The list can hold the same object more than once. UncheckItem removes one entry per
            // call and deactivates only when the list is empty.
            waterObjects.Add(item);
            CheckButtons();
            return true;
        }
        return false;
    }
    public override void UncheckItem(GameObject item)
    {

        if (item.layer == waterLayer)
        {
            waterObjects.Remove(item);
            if (waterObjects.Count == 0)
            {
                AddDeactivator(this);
            }
            CheckButtons();
        }
    }


    public void Up(bool up)
    {
        swimForward = up;
    }

     public void Activate()
    {
        RemoveDeactivator(this);
    }
}
