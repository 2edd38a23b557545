using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Trigger around an animal: keeps what is inside and offers it to the item checkers.
/// </summary>
public class PlayerTriggerCollider : MonoBehaviour
{
	public List<GameObject> collidedObjects = new List<GameObject>();
	public List<Ability> itemCheckers = new List<Ability>();

	void OnTriggerEnter(Collider other)
	{
		collidedObjects.Add(other.gameObject);
		foreach (Ability checker in itemCheckers)
		{
			checker.CheckItem(other.gameObject);
		}
	}

	void OnTriggerExit(Collider other)
	{
		collidedObjects.Remove(other.gameObject);
		foreach (Ability checker in itemCheckers)
		{
			checker.UncheckItem(other.gameObject);
		}
	}
}
