using UnityEngine;

/// <summary>
/// A waypoint of a rail; a moving object does not pass a blocked one.
/// </summary>
public class WaypointProxy : MonoBehaviour
{
	public bool isBlocked;
}
