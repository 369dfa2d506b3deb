using UnityEngine;

/// <summary>
/// Marks the rendered part of a teleport place; holds nothing.
/// </summary>
public class RenderProxy : MonoBehaviour
{
}
