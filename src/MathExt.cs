using UnityEngine;
using System.Collections.Generic;

public static class MathExt
{
	// Half-angle of the cone around the direction: 45° splits the plane into four equal sectors, one
	// for each DPAD direction.
	private const float DIRECTION_HALF_ANGLE = 45f;
	// An object this close to the origin is the one the search starts from, so it is skipped.
	private const float SAME_POINT_DISTANCE = 0.01f;

	/// <summary>
	/// The nearest object whose world (x, z) lies within the cone around dir from origin, or null.
	/// </summary>
	public static T GetObjectInDirection<T>(this List<T> objects, Vector2 origin, Vector2 dir) where T : Component
	{
		T nearest = null;
		float minDist = 0f;

		foreach (T obj in objects)
		{
			Vector2 offset = new Vector2(obj.transform.position.x, obj.transform.position.z) - origin;
			float dist = offset.magnitude;

			if (dist > SAME_POINT_DISTANCE && Vector2.Angle(dir, offset) <= DIRECTION_HALF_ANGLE)
			{
				if (nearest == null || dist < minDist)
				{
					nearest = obj;
					minDist = dist;
				}
			}
		}

		return nearest;
	}
}
