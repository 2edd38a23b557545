using UnityEngine;

/// <summary>
/// The animal the user controls; the input axes drive its moves.
/// </summary>
public class Player : Animal
{
	static Player instance;

	public static Player Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<Player>();
			}
			return instance;
		}
	}

	void Update()
	{
		foreach (MoveAbility move in GetAbilities<MoveAbility>())
		{
			move.moveDirection.x = Input.GetAxis("Horizontal");
			move.moveDirection.z = Input.GetAxis("Vertical");
		}
	}
}
