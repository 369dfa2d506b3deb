using UnityEngine;
using System.Collections.Generic;

public static class TransformExtensions
{
	/// <summary>
	/// Every descendant, depth first, without the transform itself.
	/// </summary>
	public static Transform[] GetAllChildren(this Transform transform)
	{
		return transform.GetAllChildrenList().ToArray();
	}

	/// <summary>
	/// Every descendant, depth first, without the transform itself.
	/// </summary>
	public static List<Transform> GetAllChildrenList(this Transform transform)
	{
		List<Transform> res = new List<Transform>();
		AddChildren(transform, res);
		return res;
	}

	private static void AddChildren(Transform transform, List<Transform> res)
	{
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform child = transform.GetChild(i);
			res.Add(child);
			AddChildren(child, res);
		}
	}
}
