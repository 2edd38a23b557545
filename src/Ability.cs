/*
 * Gives every ability a shared switch: active is recomputed from two lists of objects, and each
 * Add or Remove re-evaluates it. OnActivate or OnDeactivate runs only when the value actually
 * changes. Animal sets animal, playerAbility and inMenu, then calls AbilityAwake and AbilityStart.
 * Because active starts false, the first UpdateState in AbilityStart activates an ability that has
 * no deactivators.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One ability of an animal, on its own child object. Active while nothing deactivates it.
/// </summary>
public class Ability : MonoBehaviour
{
	[HideInInspector]
	public Animal animal;
	public float refreshTime = 0.2f;
	public int level;
	[HideInInspector]
	public bool playerAbility;
	[HideInInspector]
	public bool inMenu;

	public bool active { get; private set; }

	protected List<Object> deactivators = new List<Object>();
	protected List<Object> activators = new List<Object>();

	public virtual void AbilityAwake()
	{
	}

	public virtual void AbilityStart()
	{
		UpdateState();
	}

	public virtual void Act()
	{
	}

	public virtual void UpdateLevel()
	{
	}

	public T GetAbility<T>() where T : Ability
	{
		return animal.GetAbility<T>();
	}

	public List<T> GetAbilities<T>() where T : Ability
	{
		return animal.GetAbilities<T>();
	}

	public void AddDeactivator(Object obj)
	{
		Add(deactivators, obj);
	}

	public void RemoveDeactivator(Object obj)
	{
		Remove(deactivators, obj);
	}

	public void AddActivator(Object obj)
	{
		Add(activators, obj);
	}

	public void RemoveActivator(Object obj)
	{
		Remove(activators, obj);
	}

	void Add(List<Object> list, Object obj)
	{
		// Registering the same object twice keeps a single entry, so one Remove call undoes any
		// number of Adds.
		if (!list.Contains(obj))
		{
			list.Add(obj);
		}
		UpdateState();
	}

	void Remove(List<Object> list, Object obj)
	{
		// Matching is by reference, so only that exact object's entry is removed.
		list.RemoveAll(o => ReferenceEquals(o, obj));
		UpdateState();
	}

	protected virtual bool CanBeActive()
	{
		return deactivators.Count == 0;
	}

	protected virtual void UpdateState()
	{
		bool state = CanBeActive();
		if (state != active)
		{
			active = state;
			if (active)
			{
				OnActivate();
			}
			else
			{
				OnDeactivate();
			}
		}
	}

	protected virtual void OnActivate()
	{
	}

	protected virtual void OnDeactivate()
	{
	}

	public virtual bool CheckItem(GameObject item)
	{
		return false;
	}

	public virtual void UncheckItem(GameObject item)
	{
	}

	public virtual void AnimalOnCollisionStay(Collision col)
	{
	}
}
