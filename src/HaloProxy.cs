/*
 * Animates the size of a rectangular halo render node between the initialSize, activeSize and
 * fullSize set in HaloProxyParams. Setup must come first: it creates the node once, at the
 * object's position, and caches the params; later Setup or UpdateParams calls replace the params
 * without recreating the node. GlowUp and GlowDown each stop any running glow and start a
 * coroutine that changes the size at a constant rate. That coroutine then snaps to the exact
 * target and raises its event.
 */
using UnityEngine;
using System;
using System.Collections;


[Serializable]
public class HaloProxyParams
{
	public float activationTime;
	public float initialSize;
	public float deactivationTime = 3;
	public float activeSize = 2;
	public float fullSize = 3;
	public float aspect = 1;
	public bool shouldSaveActive = true;
	public bool startFromActive = true;
}

public class HaloProxy : CustomBehaviour
{
	private HaloProxyParams 		_cachedParams;
	private float 					_currentSize;
	private RectangularRenderNode 	_haloRenderNode;
	private bool 					_paramsIsUpdated;
	[HideInInspector]
	public bool 					isActivated;
	
	public event Action 			Activate_Event;
	public event Action 			Deactivate_Event;
	
	private LevelObject 			_owner;

	public void Setup( HaloProxyParams haloParams )
	{
		if (_haloRenderNode == null)
		{
			_haloRenderNode = new RectangularRenderNode(transform.position);
			_currentSize = haloParams.initialSize;
			_haloRenderNode.SetSize(_currentSize);
			_haloRenderNode.SetDirection(transform.forward);
		}
		_haloRenderNode.SetAspect(haloParams.aspect);
		
		_cachedParams = haloParams;
	}
	
	private void OnDestroy()
	{
		if (_haloRenderNode != null)
			_haloRenderNode.CleanUp();
	}
	
	public void GlowUp()
	{
		StopAllCoroutines();
		StartCoroutine("GlowUpCor");
	}
	public void GlowDown()
	{
		StopAllCoroutines();
		StartCoroutine("GlowDownCor");
	}

	public void UpdatePosition()
	{
		_haloRenderNode.SetPosition( transform.position );
	}

	public void UpdatePosition( Vector3 pos )
	{
		_haloRenderNode.SetPosition( pos );
	}

	public void UpdateDirection( Vector3 dir )
	{
		_haloRenderNode.SetDirection( dir );
	}

	/// <summary>
	/// Once this has been called, GlowUpCor no longer raises Activate_Event.
	/// </summary>
	public void UpdateParams( HaloProxyParams haloParams )
	{
		_cachedParams = haloParams;
		_paramsIsUpdated = true;
	}	

	public void SetSize( float size )
	{
		_currentSize = size;
		_haloRenderNode.SetSize(_currentSize);
	}

/// <summary>
/// The duration is the fraction of the active-to-full range still left. For example, with active 2,
/// full 3, activationTime 0.5 and current 2.5, part is 0.5, so 0.25 s at 2 units per second.
/// </summary>
private IEnumerator GlowUpCor() {
		if (_haloRenderNode == null) {
			Debug.LogError("_haloRenderNode is NULL!!!");
			yield break;
		}
		
		float durationTime = 0;
		float part = 0;
		float sizeToGo = 0;
		float modificationSpeed = 0;

		if(_cachedParams.startFromActive && _currentSize < _cachedParams.activeSize) {
			_currentSize = _cachedParams.activeSize;
			_haloRenderNode.SetSize( _currentSize );
		}

		part = 1f - (_currentSize - _cachedParams.activeSize) / (_cachedParams.fullSize - _cachedParams.activeSize);
		durationTime = part * _cachedParams.activationTime;
		sizeToGo = part * (_cachedParams.fullSize - _cachedParams.activeSize);
		modificationSpeed =  sizeToGo / durationTime;
		
		float time = 0;
		while( time < durationTime ) {
			_currentSize += modificationSpeed * Time.deltaTime;
			_haloRenderNode.SetSize( _currentSize );
			yield return null;
			
			time += Time.deltaTime;
		}
		
		_currentSize = _cachedParams.fullSize;
		_haloRenderNode.SetSize( _currentSize );
		
		isActivated = true;
		
		if (Activate_Event != null && !_paramsIsUpdated)
			Activate_Event();
	}
	
	private IEnumerator GlowDownCor()
	{
		if (_haloRenderNode == null)
		{
			Debug.LogError("_haloRenderNode is NULL!!!");
			yield break;
		}
		
		float durationTime = 0;
		float sizeToGo = 0;
		float modificationSpeed = 0;
		float part = 0;
		
		float finalSize;
		// The target is activeSize only after a completed glow-up with shouldSaveActive set,
		// otherwise initialSize. For example, from 3 down to active 2 with full 3, part is 1, so
		// it takes the whole deactivationTime.
		if (_cachedParams.shouldSaveActive && isActivated)
		{
			finalSize = _cachedParams.activeSize;
		}
		else
		{
			finalSize = _cachedParams.initialSize;
		}
		
		sizeToGo = _currentSize - finalSize;
		part = (_currentSize - finalSize) / (_cachedParams.fullSize - finalSize);
		durationTime = part * _cachedParams.deactivationTime;
		
		modificationSpeed = sizeToGo / durationTime;
		
		var time = 0f;
		while(time < durationTime)
		{
			_currentSize -= modificationSpeed * Time.deltaTime;
			_haloRenderNode.SetSize(_currentSize);
			yield return null;
			
			time += Time.deltaTime;
		}
		
		_currentSize = finalSize;
		_haloRenderNode.SetSize(_currentSize);
		
		if (Deactivate_Event != null)
			Deactivate_Event();
	}
}
