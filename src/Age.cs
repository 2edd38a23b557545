using UnityEngine;

/// <summary>
/// A life stage, named by its asset name.
/// </summary>
public class Age : ScriptableObject
{
}
