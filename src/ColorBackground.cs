using UnityEngine;

/// <summary>
/// Colours a field's background in the inspector.
/// </summary>
public class ColorBackground : PropertyAttribute
{
	public enum ColorType
	{
		DebugOnly
	}

	public ColorBackground(ColorType type)
	{
	}
}
