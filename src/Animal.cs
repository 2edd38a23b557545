/*
 * Binds the abilities on its child objects and drives them. Awake fills any missing Rigidbody,
 * Animator or AudioSource from its own object. It collects every Ability below it, including
 * inactive ones, and tags each one. Start then calls AbilityStart on each, and collision stays are
 * forwarded to collisionCheckers.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A creature: links and drives the abilities on its child objects.
/// </summary>
public class Animal : MonoBehaviour
{
	public int side;
	[HideInInspector]
	public List<Ability> abilities;
	public List<Ability> collisionCheckers = new List<Ability>();
	public Animator animator;
	public Rigidbody rb;
	public AudioSource audioSource;

	protected void Awake()
	{
		if (!rb)
		{
			rb = GetComponent<Rigidbody>();
		}
		if (!animator)
		{
			animator = GetComponent<Animator>();
		}
		if (!audioSource)
		{
			audioSource = GetComponent<AudioSource>();
		}
		abilities = new List<Ability>(GetComponentsInChildren<Ability>(true));
		foreach (Ability ability in abilities)
		{
			ability.animal = this;
			ability.playerAbility = this is Player;
			ability.inMenu = this is Mannequin;
		}
		// AbilityAwake runs in a second pass, so every ability already knows its animal when any
		// one of them looks up another.
		foreach (Ability ability in abilities)
		{
			ability.AbilityAwake();
		}
	}

	protected void Start()
	{
		foreach (Ability ability in abilities)
		{
			ability.AbilityStart();
		}
	}

	protected void OnCollisionStay(Collision col)
	{
		for (int i = 0; i < collisionCheckers.Count; i++)
		{
			collisionCheckers[i].AnimalOnCollisionStay(col);
		}
	}

	public T GetAbility<T>() where T : Ability
	{
		return abilities.Find(a => a is T) as T;
	}

	public List<T> GetAbilities<T>() where T : Ability
	{
		return abilities.FindAll(a => a is T).ConvertAll(a => (T)a);
	}
}
