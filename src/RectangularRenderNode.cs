using UnityEngine;

/// <summary>
/// A flat rectangle drawn at a point (the halo of an object); it only holds its state.
/// </summary>
public class RectangularRenderNode
{
	#region Private.
	private Vector3 _position;
	private Vector3 _direction;
	private float _size;
	private float _aspect = 1f;
	private bool _isCleaned;
	#endregion

	#region Public.
	public RectangularRenderNode(Vector3 position)
	{
		_position = position;
	}

	public void SetSize(float size)
	{
		_size = size;
	}

	public void SetDirection(Vector3 direction)
	{
		_direction = direction;
	}

	public void SetAspect(float aspect)
	{
		_aspect = aspect;
	}

	public void SetPosition(Vector3 position)
	{
		_position = position;
	}

	/// <summary>
	/// Called when its owner is destroyed; the node is no longer drawn.
	/// </summary>
	public void CleanUp()
	{
		_isCleaned = true;
	}
	#endregion
}
