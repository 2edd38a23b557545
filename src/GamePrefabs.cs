/*
 * Finds the scene's GamePrefabs on first access and caches it.
 */
using UnityEngine;

public class GamePrefabs : MonoBehaviour
{
	static GamePrefabs instance;
	public Mannequin mannequin;

	public static GamePrefabs Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<GamePrefabs>();
			}
			return instance;
		}
	}
}
