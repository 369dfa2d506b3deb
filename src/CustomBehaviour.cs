using UnityEngine;

/// <summary>
/// Common base of the game's behaviours; subclasses declare their own Unity messages.
/// </summary>
public class CustomBehaviour : MonoBehaviour
{
}
