/*
 * Moves the object's local position linearly between from and to as the tween runs. Begin starts a
 * TweenPosition on a GameObject with a finish callback.
 */
using System.Linq;
using UnityEngine;

public class AdvancedTweener : UITweener
{
	public Vector3 from;
	public Vector3 to;

  protected override void OnUpdate (float factor, bool isFinished)
	{
		// A factor of 0 gives from, 1 gives to, and 0.5 gives their midpoint.
		transform.localPosition = from * (1.0f - factor) + to * factor;
	}

	static public TweenPosition Begin (GameObject go, float duration, Vector3 pos, GameObject target, string method)
	{
		TweenPosition comp = UITweener.Begin<TweenPosition>(go, duration);
		comp.from = comp.position;
		comp.to = pos;
		comp.eventReceiver = target;
		comp.callWhenFinished = method;
    
		return comp;
	}

}
