using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The light of a level, cast from its owner along its direction. Act traces it with
/// Physics.Raycast: a mirror reflects it and the trace goes on from the mirror, the first other
/// receiver it reaches is lit and stops it, as does any other collider; receivers lit by the last
/// trace and not by this one are unlit. The owner's own colliders are passed through.
/// </summary>
public class Beam
{
	#region Public.
	public Vector3 direction
	{
		get { return _direction; }
	}

	public Beam(Transform owner, Vector3 direction)
	{
		_owner = owner;
		_direction = direction;
	}

	public void SetDirection(Vector3 direction)
	{
		_direction = direction;
	}

	public void Act()
	{
		List<BeamReciever> lit = new List<BeamReciever>();

		Beam beam = this;
		for (int i = 0; i <= MAX_REFLECTIONS; i++)
		{
			BeamReciever reciever = beam.Trace();
			// A beam coming back to a receiver it already lit stops there.
			if (reciever == null || lit.Contains(reciever))
			{
				break;
			}

			lit.Add(reciever);

			MirrorObject mirror = reciever as MirrorObject;
			if (mirror == null)
			{
				break;
			}

			// The mirror keeps the beam that reaches it and sends out the reflected one, kept level.
			mirror.anyBeam = beam;
			Vector3 reflected = Vector3.Reflect(beam._direction, mirror.transform.forward);
			reflected.y = 0f;
			beam = new Beam(mirror.transform, reflected.normalized);
		}

		foreach (BeamReciever old in _lit)
		{
			if (old != null && !lit.Contains(old))
			{
				MirrorObject mirror = old as MirrorObject;
				if (mirror != null)
				{
					mirror.anyBeam = null;
				}
				old.SetLit(false);
			}
		}

		foreach (BeamReciever reciever in lit)
		{
			reciever.SetLit(true);
		}

		_lit = lit;
	}
	#endregion

	#region Private.
	private const int MAX_REFLECTIONS = 16;
	private const int MAX_PASSES = 8;
	private const float MAX_DISTANCE = 10000f;
	private const float PASS_STEP = 0.01f;

	private Transform _owner;
	private Vector3 _direction;
	private List<BeamReciever> _lit = new List<BeamReciever>();

	/// <summary>
	/// The receiver this beam reaches first, or null when it reaches nothing or another collider.
	/// </summary>
	private BeamReciever Trace()
	{
		Vector3 origin = _owner.position;
		RaycastHit hit;

		for (int i = 0; i < MAX_PASSES; i++)
		{
			if (!Physics.Raycast(origin, _direction, out hit, MAX_DISTANCE))
			{
				return null;
			}

			if (!hit.collider.transform.IsChildOf(_owner))
			{
				return hit.collider.GetComponentInParent<BeamReciever>();
			}

			origin = hit.point + _direction * PASS_STEP;
		}

		return null;
	}
	#endregion
}
