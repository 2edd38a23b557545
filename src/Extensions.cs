/*
 * RandomItem returns the default value for a null or empty collection. Otherwise it picks an index
 * with Random.Range, whose integer upper bound is exclusive. The vector helpers zero the other
 * components: (1,2,3).XZ() gives (1,0,3), and XZ(5) gives (1,5,3).
 */
using UnityEngine;
using System.Collections.Generic;

public static class Extensions
{
	public static T RandomItem<T>(this List<T> list)
	{
		return list == null || list.Count == 0 ? default(T) : list[Random.Range(0, list.Count)];
	}

	public static T RandomItem<T>(this T[] array)
	{
		return array == null || array.Length == 0 ? default(T) : array[Random.Range(0, array.Length)];
	}

	public static Vector3 XZ(this Vector3 v)
	{
		return new Vector3(v.x, 0, v.z);
	}

	public static Vector3 XZ(this Vector3 v, float y)
	{
		return new Vector3(v.x, y, v.z);
	}

	public static Vector3 YZ(this Vector3 v)
	{
		return new Vector3(0, v.y, v.z);
	}

	public static Vector3 Y(this Vector3 v)
	{
		return new Vector3(0, v.y, 0);
	}
}
