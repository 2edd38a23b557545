using UnityEngine;

/// <summary>
/// Shows one of the animal's look variants.
/// </summary>
public class CustomizeAbillity : Ability
{
	public GameObject[] customs;
	public int selected;

	public void SetCustom(int index)
	{
		selected = index;
		SetCustom();
	}

	public void SetCustom()
	{
		for (int i = 0; i < customs.Length; i++)
		{
			customs[i].SetActive(i == selected);
		}
	}
}
