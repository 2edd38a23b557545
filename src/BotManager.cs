/*
 * Finds the scene's BotManager on first access and caches it.
 */
using UnityEngine;

public class BotManager : MonoBehaviour
{
	static BotManager instance;
	public Transform[] wayPoints;

	public static BotManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<BotManager>();
			}
			return instance;
		}
	}
}
