using UnityEngine;

/// <summary>
/// The selection marker of a ControlProxy (instantiated from Player.selectorPrefab); it holds
/// how the object is controlled, whether it is selected and the axis it is turned to.
/// </summary>
public class SelectionProxy : MonoBehaviour
{
	#region Private.
	private ControlType _controlType;
	private bool _needSelector;
	private bool _isSelected;
	private Vector3 _axis;
	private Vector3 _haloPosition;
	#endregion

	#region Public.
	public bool isSelected
	{
		get { return _isSelected; }
	}

	public void SetUp(ControlType controlType, bool needSelector)
	{
		_controlType = controlType;
		_needSelector = needSelector;
	}

	/// <summary>
	/// Turns the marker along a rail axis.
	/// </summary>
	public void SetRotationTo(Vector3 axis)
	{
		_axis = axis;
		transform.rotation = Quaternion.LookRotation(axis);
	}

	public void Select()
	{
		_isSelected = true;
	}

	public void Deselect()
	{
		_isSelected = false;
	}

	/// <summary>
	/// Follows the owner after it moved or teleported.
	/// </summary>
	public void UpdateHaloPosition()
	{
		_haloPosition = transform.position;
	}
	#endregion
}
