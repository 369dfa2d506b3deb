using UnityEngine;

/// <summary>
/// Points at the scenery preset of the world prefab in use; it holds the "Dark" and "Light"
/// children.
/// </summary>
public class QualityHelper : MonoBehaviour
{
	public Transform enabledPreset;
}
