/*
 * Finds the scene's UIController on first access and caches it, giving other code its damageFader
 * image.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIController : MonoBehaviour
{
	static UIController instance;
	public Image damageFader;

	public static UIController Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<UIController>();
			}
			return instance;
		}
	}
}
