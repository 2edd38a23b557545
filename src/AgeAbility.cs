using System.Collections.Generic;

/// <summary>
/// The animal's life stage, one look variant per age.
/// </summary>
public class AgeAbility : CustomizeAbillity
{
	public List<Age> ages;

	public void Grow()
	{
		SetCustom((selected + 1) % ages.Count);
	}
}
