/*
 * Turns touch and gamepad input into changes to a level object, in one of three modes set by
 * controlCaps. STATIC objects turn about the vertical axis, MOVING objects slide along a chain of
 * waypoints, and TELEPORTATION objects cycle through fixed points with a spin-and-shrink
 * animation. Init must run first. Nothing is selected or teleported until activateByParent sets
 * the activation flag. Drags go to MoveObject or RotateObject, and the gamepad paths feed those
 * same methods with synthetic screen positions. After each change, LevelDummyHolder is asked for a
 * new beam event, and events report selection and teleport stages.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class ControlProxy : InputListener
{
	public bool needSelector = true;
	public event Action<ControlType> ActivateControl_Event;
	public event Action<ControlType> DeactivateControl_Event;
	public event Action ControlAvailable_Event;
	public event Action<int> TeleportationBegan_Event;
	public event Action<int> TeleportationHappened_Event;
	public event Action<int> TeleportationEnded_Event;
	public event Action Teleportation_Event;
	public event Action ManipulatedByGamepad_Event;
	public event Action TouchEndedOnActivated_Event; 

	/// <summary>
	/// Size of the ring buffer of recent touches that GetBaseTouch keeps for drag rotation. A touch
	/// nearer than DISTANCE_ACCURACY pixels to the object's screen position does not rotate the
	/// object and resets the buffer.
	/// </summary>
	private const int CACHED_TICKS 			= 10;
	private const float DISTANCE_ACCURACY 	= 30f; //px
	/// <summary>
	/// Gamepad rates: TURN_RATE_MAX is degrees per second at full stick deflection, and
	/// MOVING_SPEED is how fast the synthetic touch in MoveInDirection travels.
	/// </summary>
	public static readonly float TURN_RATE_MAX = 260f;
	public static readonly float MOVING_SPEED  = 300f; //px/s

	public ControlType 			controlCaps;
	public TeleportContainer[]	teleportModels 	{ get; private set; }
	public TransformPair[]		TelepotrPoint;
	[HideInInspector]
	public int 					CurrentPoint;
	private GameObject			_touchCollider;

	public Transform 		rotateTarget;
	public bool				IsMoveRotation;
	public bool				LimitRotation 	= true;
	public float 			upLimits 		= 180f;
	public float 			downLimits 		= -180f;
	public WaypointProxy[] 	waypoints;
	/// <summary>
	/// Indexes into waypoints of the current segment; MoveObject always shifts both by one
	/// together, so their gap as set in the inspector is kept.
	/// </summary>
	public int 				RightWPIndex;
	public int 				LeftWPIndex;
	public Vector3 			axis { get { return _axis; } }
	public bool				isControlActive{ get { return _isSelected; } }
	public IControlable		controlable 	{ get { return _controlable; } }		
	private WaypointProxy 	_rightWP;
	private WaypointProxy 	_leftWP;
	private bool 			_isTouched;
	/// <summary>
	/// Degrees turned since Init; when LimitRotation is set it is clamped to downLimits..upLimits
	/// and added to _initialRot.
	/// </summary>
	private float 			_currentRot;
	private Vector3 		_initialRot;
	private Vector3 		_initialRotTargetDir = Vector3.zero;
	private Vector3 		_rotationVelocity = Vector3.zero;
	/// <summary>
	/// Init divides this by Screen.height, so at a height of 1000 pixels it becomes 0.00005.
	/// </summary>
	private float 			_rotationSensitivity = 0.05f;
	/// <summary>
	/// Set by SlowDown and reset to 1 by SpeedUp; it scales both the projected move step and the
	/// drag rotation angle.
	/// </summary>
	private float 			_sensitivityFactor = 1f;
	/// <summary>
	/// Screen-space depth of the object, taken when control begins, so MoveObject turns touches
	/// back into world points at the object's own distance.
	/// </summary>
	private float 			_offsetFromCamera;
	private Vector3 		_currentPath;
	private Vector3 		_axis;
	private float 			_maxX, _maxZ, _minX, _minZ;
	private bool 			_canMove 				= true;
	private SelectionProxy	_selectionIndicator;
	private bool 			_parentObjectActivated;
protected bool				_isSelected;
	protected int 			_tickCounter;
	protected Vector2[] 	_cachedTouches;
	private bool 			_isFullCached;
	
	//Telepotration settings
	private float 			_teleportStartSpeed 			= 300;
	/// <summary>
	/// Teleport spin: it starts at 300 degrees per second and gains 800 per second squared; each
	/// half turns 180 degrees, and the object shrinks to 0.37 of its size in between.
	/// </summary>
	private float 			_teleportAcceleration 			= 800;
	private float 			_fullRotation 		= 180f;
	private float 			_minScale 			= 0.37f;
	private float 			_finalSpeed;
	private IControlable	_controlable;
	
	protected override void Init ()
	{
		_rotationSensitivity /= Screen.height;

		_cachedTouches = new Vector2[CACHED_TICKS];
		if (rotateTarget == null)
			rotateTarget = transform;

		SingleScript<InputManager>.instance.TouchEnded_Event += TouchEndedHandler;


		// A BeamReciever is preferred, Player is the fallback, and _controlable stays null if the
		// object has neither.
		_controlable = GetComponent<BeamReciever>();
		
		if (_controlable == null)
		    _controlable = GetComponent<Player>();
		
		// Hoarder objects marked STATIC become STATIC_USABLE, so the STATIC-only branches in Init,
		// BeginControl and onTouchMoved no longer apply to them.
		if (_controlable is HoarderObject && controlCaps == ControlType.STATIC)
			controlCaps = ControlType.STATIC_USABLE;

		// Player.instance and its selectorPrefab must exist when Init runs; the selector is
		// parented so it follows the object.
		_selectionIndicator = Instantiate( Player.instance.selectorPrefab, transform.position, Quaternion.identity ) as SelectionProxy;
		_selectionIndicator.transform.parent = transform;
		_selectionIndicator.SetUp( controlCaps, needSelector );

		// A child named TouchCollider is required; it stays off until activateByParent, and a
		// teleport switches it off until DeferredEvent ends.
		_touchCollider = transform.Find("TouchCollider").gameObject;
		_touchCollider.SetActive(false);

		if (controlCaps == ControlType.STATIC)
		{
			_initialRot = rotateTarget.localRotation.eulerAngles;
			_currentRot = 0f;
			_initialRotTargetDir = rotateTarget.forward;
		}
		else if (controlCaps == ControlType.MOVING)
		{			
			_leftWP = waypoints[LeftWPIndex];
			_rightWP = waypoints[RightWPIndex];
			// CalculatePath also sets _leftWP, _rightWP and the x/z limits that the clamps below
			// need. The object is clamped to the box first and then onto the axis line, so an
			// object placed off the rails is snapped onto the segment.
			_currentPath = CalculatePath(LeftWPIndex, RightWPIndex);
			
			_axis = _rightWP.transform.position - _leftWP.transform.position;
			_selectionIndicator.SetRotationTo( _axis );
			
			ClampPositionByWP(transform.position);
			ClampPositionByAxis();
		}
		else if (controlCaps == ControlType.TELEPORTATION)
		{
			teleportModels = new TeleportContainer[TelepotrPoint.Length];
			
			for (int i=0; i<teleportModels.Length; i++)
			{
				// One marker is spawned per teleport point, so teleportModels and TelepotrPoint
				// share indices.
				var marker = Instantiate(Resources.Load("Prefabs/TeleportPlace"), TelepotrPoint[i].Point, Quaternion.identity) as GameObject;
				
				teleportModels[i] = new TeleportContainer() { anim = marker.GetComponentInChildren<AnimationProxy>(),
				                                              rend = marker.AddComponent<RenderProxy>(),
				                                              halo = marker.AddComponent<HaloProxy>()};
				
				var haloParams = new HaloProxyParams{	activationTime = 0.5f,
														fullSize = 50,
														shouldSaveActive = true
													};
				teleportModels[i].halo.Setup( haloParams );
				teleportModels[i].halo.UpdatePosition( TelepotrPoint[i].Point );
			}
		}
	}

	/// <summary>
	/// Sets the flag that BeginControl and TouchEndedHandler check, and raises
	/// ControlAvailable_Event.
	/// </summary>
	public void activateByParent() {
		_parentObjectActivated = true;
		_touchCollider.SetActive(true);
		
		if (ControlAvailable_Event != null)
			ControlAvailable_Event();
	}
	
	public override void Deactivate ()
	{
		_selectionIndicator.Deselect();
		
		// _isSelected is cleared only after this event, so listeners still see isControlActive as
		// true.
		if (DeactivateControl_Event != null)
			DeactivateControl_Event(controlCaps);

		_isSelected = false;
	}

	public void AllowMove( bool value )
	{
		_canMove = value;
	}
	public void SlowDown( float sensitivity )
	{
		_sensitivityFactor = sensitivity;
	}
	public void SpeedUp()
	{
		_sensitivityFactor = 1f;
	}

	//*****Handlers - virtual in the base class
	protected override void onTouchBegan (iPhoneTouch t, RaycastHit hitInfo, bool isReallyTouched = true)
	{
		BeginControl( t.position, isReallyTouched );
	}

/// <summary>
/// Shared entry for touches and gamepad selection; the touch cache restarts with this position in
/// slot 0. A STATIC object only selects its indicator and raises TouchEndedOnActivated_Event,
/// without becoming the active listener. Other modes register with InputManager once, while not yet
/// selected.
/// </summary>
private void BeginControl( Vector2 firstTouchPos, bool isReallyTouched ) {
		_isTouched = isReallyTouched;

		var screenPos = Camera.main.WorldToScreenPoint(transform.position);
		_offsetFromCamera = screenPos.z;

		_tickCounter = 0;
		_isFullCached = false;
		_cachedTouches[_tickCounter++] = firstTouchPos;
		
		if(_parentObjectActivated) {
			if(controlCaps == ControlType.STATIC) {
				_selectionIndicator.Select();
				if (TouchEndedOnActivated_Event != null) TouchEndedOnActivated_Event();
			}
			else {
				if ( !_isSelected ) {
					_isSelected = true;
					SingleScript<InputManager>.instance.ActivateListener( this );
					_selectionIndicator.Select();
					
					if (ActivateControl_Event != null)
						ActivateControl_Event(controlCaps);
				}
			}
		}
	}

	protected override void onTouchMoved (iPhoneTouch touch, bool isSameTouchAsSelection)
	{
		if ( _canMove ) {
			if ( controlCaps == ControlType.MOVING ) {
				MoveObject( touch.position, touch.prevPosition );
			}

			else if ( controlCaps == ControlType.STATIC ) {
				RotateObject( touch.position, touch.prevPosition, isSameTouchAsSelection );
			}
			// As after a gamepad move, the beam is traced again from the new pose.
			SingleScript<LevelDummyHolder>.instance.GenerateNewBeamEvent();
		}
	}
	
	protected override void onTouchStationary (iPhoneTouch t)
	{
		if (controlCaps == ControlType.MOVING)
			SoundManager.StopSound(this,"Rails", true);
	}
	
	protected override void onTouchEnded (iPhoneTouch t)
	{
		if (controlCaps == ControlType.MOVING)
			SoundManager.StopSound(this,"Rails", true);
	}

	protected override void onGamepadSelect ()
	{
		var touchPos = Camera.main.WorldToScreenPoint(transform.position);
		BeginControl( touchPos, true );
	}
	
	/// <summary>
	/// Subscribed to every touch end through InputManager, so _isTouched limits it to touches that
	/// began on this object, and only taps without movement count. A tap on a teleport object
	/// starts the teleport; other modes raise the event only while selected.
	/// </summary>
	private void TouchEndedHandler(iPhoneTouch t)
	{
		if (_isTouched && !SingleScript<InputManager>.instance.hasMoved && _parentObjectActivated )
        {
            if ( controlCaps == ControlType.TELEPORTATION )
            {
				StartCoroutine( AnimateTeleportOut() );
				if (TouchEndedOnActivated_Event != null) TouchEndedOnActivated_Event();
			}

			else if ( _isSelected ) {
				if(TouchEndedOnActivated_Event != null)
					TouchEndedOnActivated_Event();
			}
		}
		_isTouched = false;
	}


	public void ControlByGamepad( Vector2 direction )
	{
		if ( controlCaps == ControlType.MOVING ) {
			MoveInDirection( direction );
		}
		else if ( controlCaps == ControlType.STATIC ) {
			RotateInDirection( direction );
		}
		
		if( ManipulatedByGamepad_Event != null )
			ManipulatedByGamepad_Event();
		
	}

	/// <summary>
	/// Unlike the tap path, this raises TouchEndedOnActivated_Event in every mode, without checking
	/// activation or selection.
	/// </summary>
	protected override void onGamepadAction(){
		if ( controlCaps == ControlType.TELEPORTATION )
		{
			StartCoroutine( AnimateTeleportOut() );
		}
		
		if(TouchEndedOnActivated_Event != null)
			TouchEndedOnActivated_Event();
		
	}
	
	
	//*****Control action methods
	private void MoveInDirection( Vector2 direction )
	{
		var touchPos = (Vector2)Camera.main.WorldToScreenPoint( transform.position );
		var destTouchPos = touchPos + direction * MOVING_SPEED * Time.deltaTime;
		
		MoveObject( destTouchPos, touchPos );
		SingleScript<LevelDummyHolder>.instance.GenerateNewBeamEvent();
	}

	private void RotateInDirection( Vector2 direction ) {
		
		Vector3 finalDirection = new Vector3( direction.x, 0f, direction.y );

		// The current facing is the player's beam direction, forward for the listed object types,
		// and backward for every other type; the result is applied with the same convention below.
		Vector3 initialDirection = _controlable is Player ? Player.instance.initialBeam.direction : _controlable is PortalObject ||_controlable is HoarderObject || _controlable is SpotlightObject || _controlable is ConstructionObject ? rotateTarget.transform.forward : rotateTarget.transform.forward * -1f;

		// Deflection is capped at 1 and raised to 2.7, so half deflection turns at 260 * 0.5^2.7 ≈
		// 40 degrees per second instead of 260.
		float rate = direction.magnitude < 1 ? direction.magnitude : 1;

		Vector3 newDirection = Vector3.RotateTowards( initialDirection, finalDirection,
		                                             Mathf.Deg2Rad * TURN_RATE_MAX * Mathf.Pow(rate, 2.7f) * Time.deltaTime, 1f );


		// Smoothing needs _rotationVelocity kept between frames; y is dropped and the vector
		// renormalised so rotation stays horizontal.
		newDirection = Vector3.SmoothDamp (initialDirection, newDirection, ref _rotationVelocity, 0.1f);
		newDirection.y = 0f;
		newDirection.Normalize();
		if (_controlable is Player)
		{ 
			Player.instance.initialBeam.SetDirection( newDirection );
		}
		else if (_controlable is PortalObject || _controlable is HoarderObject || _controlable is SpotlightObject || _controlable is ConstructionObject) {
			rotateTarget.rotation = Quaternion.LookRotation( newDirection );
		}
		else {
			rotateTarget.rotation = Quaternion.LookRotation( -newDirection );
		}		
		
		if (Player.instance != null)
			Player.instance.initialBeam.Act();
	}

	/// <summary>
	/// Turns stick input into two synthetic screen points along the smoothed direction, 10 and 50
	/// pixels from the object's screen position. It passes them to MoveObject or RotateObject as a
	/// drag by the selecting touch. It uses an exponent of 3 and shares _rotationVelocity with
	/// RotateInDirection.
	/// </summary>
	public void GamepadToTouchControl( Vector2 direction ) {
		var initialControlPos = (Vector2)Camera.main.WorldToScreenPoint( transform.position );
		Vector3 initialDirection = _controlable is Player ? Player.instance.initialBeam.direction : _controlable is PortalObject ||_controlable is HoarderObject || _controlable is SpotlightObject || _controlable is ConstructionObject ? rotateTarget.transform.forward : rotateTarget.transform.forward * -1f;
		float rate = direction.magnitude < 1 ? direction.magnitude : 1;

		Vector3 newDirection = Vector3.RotateTowards( initialDirection, new Vector3( direction.x, 0f, direction.y ).normalized,
		                                             Mathf.Deg2Rad * TURN_RATE_MAX * Mathf.Pow(rate, 3) * Time.deltaTime, 1f );
		newDirection = Vector3.SmoothDamp (initialDirection, newDirection, ref _rotationVelocity, 0.1f);

		Vector3 destTouchPos = new Vector2(newDirection.x, newDirection.z) * 50 + initialControlPos;
		var prevTouchPos = (Vector3)(initialControlPos + new Vector2(newDirection.x, newDirection.z) * 10);
		if ( controlCaps == ControlType.MOVING ) {
			MoveObject( destTouchPos, prevTouchPos );
		}
		else if ( controlCaps == ControlType.STATIC)
		    RotateObject( destTouchPos, prevTouchPos, true );

		
		Debug.Log("GamepadToTouchControl");
	}

	/// <summary>
	/// Both screen points become world points at the captured depth; their difference is projected
	/// onto the segment axis and scaled by _sensitivityFactor. The position is clamped to the
	/// current segment's box before any segment change, so on a switching frame the object stops at
	/// the shared waypoint.
	/// </summary>
	private void MoveObject( Vector2 touchPos, Vector2 prevTouchPos )
	{
		var worldPos = Camera.main.ScreenToWorldPoint( new Vector3( touchPos.x, touchPos.y, _offsetFromCamera ) );
		var prevWorldPos = Camera.main.ScreenToWorldPoint( new Vector3( prevTouchPos.x, prevTouchPos.y, _offsetFromCamera ) );
		
		var pVector = Vector3.Project( worldPos - prevWorldPos, _axis ) * _sensitivityFactor;
		var startPos = transform.position;
		ClampPositionByWP( startPos + pVector );
		var isMovingFwd = isMovingForward( pVector );
		
		if ( pVector != Vector3.zero )
		{
			if ( isMovingFwd )
			{
				// Moves to the next segment only when the step would overshoot the right waypoint,
				// that waypoint is not blocked, and a further waypoint exists; for example, with 4
				// waypoints the right index stops at 3.
				if (pVector.magnitude > Vector3.Distance(startPos,_rightWP.transform.position) && 
				    !_rightWP.isBlocked && RightWPIndex < waypoints.Length - 1)
				{
					_currentPath = CalculatePath(++LeftWPIndex, ++RightWPIndex);
					var prevAxis = _axis;
					_axis = _rightWP.transform.position - _leftWP.transform.position;
					if (IsMoveRotation)
						RotatePerMove(prevAxis, _axis);

					_selectionIndicator.SetRotationTo( _axis );					
				}
			}
			else
			{
				if ( pVector.magnitude > Vector3.Distance(_leftWP.transform.position, startPos) &&
				    !_leftWP.isBlocked && LeftWPIndex > 0)
				{
					_currentPath = CalculatePath(--LeftWPIndex, --RightWPIndex);
					var prevAxis = _axis;
					_axis = _rightWP.transform.position - _leftWP.transform.position;
					if (IsMoveRotation)
						RotatePerMove(prevAxis, _axis);
					
					_selectionIndicator.SetRotationTo( _axis );
				}
			}
        _selectionIndicator.UpdateHaloPosition();
		}

		SoundManager.PlaySound(this,"Rails", true);
	}

	/// <summary>
	/// With isSameTouchAsSelection, the object turns in one jump to face the touch as seen from its
	/// screen position; otherwise it turns by an amount taken from the drag. In both cases the
	/// applied angle feeds the limit check below.
	/// </summary>
	private void RotateObject( Vector2 touchPos, Vector2 prevTouchPos, bool isSameTouchAsSelection ) {
		var objectScreenPos = (Vector2)Camera.main.WorldToScreenPoint( transform.position );

		float angle;
		bool applyAngle;
		if ( isSameTouchAsSelection ) {
			// A mirror hit by a beam turns its reversed forward onto the bisector of the reversed
			// beam direction and the touch direction.
			if (_controlable is MirrorObject &&
			    (_controlable as MirrorObject).anyBeam != null)
			{
				var ownDir = - rotateTarget.transform.forward;
				var ownDir2D = new Vector2(ownDir.x,ownDir.z);
				var beamDir = - (_controlable as MirrorObject).anyBeam.direction;
				var beamDir2D = new Vector2(beamDir.x,beamDir.z);
				var touchDir = (touchPos - objectScreenPos).normalized;
				var finalVector = (beamDir2D + touchDir).normalized;

				angle = Vector2.Angle(ownDir2D, finalVector);
				if (Vector3.Cross(finalVector, ownDir2D).z < 0) {
					angle *= -1;
				}
				
				rotateTarget.Rotate( new Vector3( 0, angle, 0 ) );
			}
			else
			{
				Vector3 baseDir;
				if (_controlable is Player)
				{ 
					baseDir = Player.instance.initialBeam.direction;
				}
				else if (_controlable is PortalObject || 
				         _controlable is HoarderObject || 
				         _controlable is SpotlightObject ||
				         _controlable is ConstructionObject) {
					baseDir = rotateTarget.transform.forward;
				}
				else {
					baseDir = rotateTarget.transform.forward * -1;
				}
				
				var baseDir2D = new Vector2( baseDir.x, baseDir.z );
				var touchDir = (touchPos - objectScreenPos).normalized;
				angle = Vector2.Angle( baseDir2D, touchDir );
				if ( Vector3.Cross( touchDir, baseDir2D ).z < 0 )
					angle *= -1;
				
				rotateTarget.Rotate( new Vector3( 0, angle, 0 ) );
				// The player's beam turns with it, as baseDir above expects.
				if (_controlable is Player)
					Player.instance.initialBeam.SetDirection( Quaternion.Euler( 0, angle, 0 ) * baseDir );
			}
			
			applyAngle = true;
		}			
		else {
			var baseOffset = GetBaseTouch( touchPos ) - objectScreenPos;
			var currentOffset = touchPos - objectScreenPos;

			if( currentOffset.magnitude >= DISTANCE_ACCURACY) {
				angle = Vector2.Angle( baseOffset, currentOffset );
			    if ( Vector3.Cross( currentOffset, baseOffset ).z < 0 )
				    angle *= -1;


				// The angle is scaled by drag speed, sensitivity and distance. For example, at
				// height 1000, a 10 degree sweep with a 16 pixel move at 200 pixels from the
				// object gives 10 * 4 * 0.00005 * 200 = 0.4 degrees.
				angle *= Mathf.Sqrt((touchPos - prevTouchPos).magnitude) * _rotationSensitivity * currentOffset.magnitude * _sensitivityFactor;
				rotateTarget.Rotate( new Vector3( 0, angle, 0 ) );
				applyAngle = true;
			}
			else {
				// Too close to the object to read a direction, so there is no rotation and the
				// touch history restarts.
				angle = 0;
				_tickCounter = 0;
				_isFullCached = false;
				applyAngle = false;
			}
		}
		
		
		// Once the total leaves the allowed range it is clamped, and the local rotation is rebuilt
		// from _initialRot, which undoes this frame's overshoot.
		if ( applyAngle && LimitRotation ) {
			bool limitReached = false;
			_currentRot += angle;
			if (_currentRot < 0 && _currentRot < downLimits) {
				_currentRot = downLimits;
				limitReached = true;
			}
			else if (_currentRot > 0 && _currentRot > upLimits) {
				_currentRot = upLimits;
				limitReached = true;
			}
			
			if (limitReached) {
				Vector3 rot = _initialRot;
				rot.y += _currentRot;
				rotateTarget.localRotation = Quaternion.Euler( rot );
			}
		}
	}

	//*****Private methods
	private Vector2 GetBaseTouch( Vector2 touchPos ) {
		if ( _tickCounter > 1 ) {
			Vector2 prevStep = _cachedTouches[_tickCounter-1] - _cachedTouches[_tickCounter-2];
			Vector2 step = touchPos - _cachedTouches[_tickCounter-1];

			if (Vector2.Angle( prevStep, step ) > 90f) {
				_tickCounter = 0;
				_isFullCached = false;
			}
		}

		_cachedTouches[_tickCounter++] = touchPos;
		if (_tickCounter == CACHED_TICKS) {
			_isFullCached = true;
			_tickCounter = 0;
		}

		if (_isFullCached) {
			var index = _tickCounter+1 == CACHED_TICKS ? 0 : _tickCounter+1;
			return _cachedTouches[index];
		}
		else
			return _cachedTouches[0];
	}

	/// <summary>
	/// Clamps only x and z to the segment's bounding box and writes the result straight to
	/// transform.position.
	/// </summary>
	private void ClampPositionByWP( Vector3 position )
	{
		position.x = position.x > _maxX ? _maxX : position.x;
		position.x = position.x < _minX ? _minX : position.x;
		position.z = position.z > _maxZ ? _maxZ : position.z;
		position.z = position.z < _minZ ? _minZ : position.z;

		transform.position = position;
	}

	/// <summary>
	/// Removes the part of the offset from the left waypoint that is perpendicular to the axis,
	/// putting the object on the line through the segment.
	/// </summary>
	private void ClampPositionByAxis()
	{
		var offset = transform.position - _leftWP.transform.position;
		var proj = Vector3.Project( offset, _axis );
		var dropV = proj - offset;
		
		transform.position += dropV;
    }

	private void RecalculateLimits()
	{
		_maxX = Mathf.Max( _leftWP.transform.position.x, _rightWP.transform.position.x );
		_minX = Mathf.Min( _leftWP.transform.position.x, _rightWP.transform.position.x );
		_maxZ = Mathf.Max( _leftWP.transform.position.z, _rightWP.transform.position.z );
		_minZ = Mathf.Min( _leftWP.transform.position.z, _rightWP.transform.position.z );
		
	}

	private bool isMovingForward( Vector3 delta )
	{
		return Vector3.Angle( delta, _currentPath ) < 90f;
	}

	/// <summary>
	/// Besides returning the left-to-right vector, it replaces _leftWP and _rightWP and refreshes
	/// the limits; MoveObject checks the index bounds before calling it.
	/// </summary>
	private Vector3 CalculatePath( int leftIndex, int rightIndex )
	{
		_leftWP = waypoints[leftIndex];
		_rightWP = waypoints[rightIndex];
		RecalculateLimits();
		return _rightWP.transform.position - _leftWP.transform.position;
	}

	/// <summary>
	/// Turns the whole object, not rotateTarget, about world up by the angle between the old and
	/// new segment, with the sign taken from the y of their cross product.
	/// </summary>
	private void RotatePerMove( Vector3 oldAxis, Vector3 newAxis )
	{
		var cross = Vector3.Cross( oldAxis, newAxis );
		var angle = cross.y > 0 ? Vector3.Angle( oldAxis, newAxis ) : -Vector3.Angle( oldAxis, newAxis );
		transform.Rotate( Vector3.up, angle );
	}

	//*****Teleportation methods
	private IEnumerator AnimateTeleportOut() 
	{
		SoundManager.PlaySound(this,"TelIn");
		_touchCollider.SetActive(false);
		if (TeleportationBegan_Event != null)
			TeleportationBegan_Event(CurrentPoint);
		
		var turned = 0f;
		var curSpeed = _teleportStartSpeed;
		
		while(true)
		{
			var step = curSpeed * Time.deltaTime;
			turned += step;
			
			if (turned < _fullRotation) {
				var progress = turned / _fullRotation;
				var newScale = 1 - (1 - _minScale) * progress;
				
				transform.localScale = new Vector3(newScale,newScale,newScale);
				transform.Rotate(Vector3.up, step);
				
				curSpeed += _teleportAcceleration * Time.deltaTime;

				SingleScript<LevelDummyHolder>.instance.GenerateNewBeamEvent();
				if (Teleportation_Event != null)
					Teleportation_Event();				
			}
			else {
				CurrentPoint = (CurrentPoint == TelepotrPoint.Length - 1) ? 0 : CurrentPoint+1;
				transform.localScale = new Vector3(_minScale,_minScale,_minScale);
				transform.position = TelepotrPoint[CurrentPoint].Point;
				transform.rotation = TelepotrPoint[CurrentPoint].PointRotation;
				_selectionIndicator.UpdateHaloPosition();
				_finalSpeed = curSpeed;
				
				StartCoroutine( AnimateTeleportIn() );
				break;
			}
			
			
			yield return null;
		}
	}
	
	/// <summary>
	/// Reverse of AnimateTeleportOut: spins down from _finalSpeed and scales back up to 1 at the new
	/// point.
	/// </summary>
	private IEnumerator AnimateTeleportIn() {

		SoundManager.PlaySound(this, "TelOut");
		if (TeleportationHappened_Event != null)
			TeleportationHappened_Event(CurrentPoint);
		
		transform.Rotate( Vector3.up, 180 );

		var turned = 0f;
		// Slowing from about 615 at 800 per second squared, the spin can cover about 615² / 1600 ≈
		// 236 degrees, more than the 180 needed.
		var curSpeed = _finalSpeed;
		
		while(true)
		{
			var step = curSpeed * Time.deltaTime; 
			turned += step;
			
			if (turned < _fullRotation) {
				var progress = turned / _fullRotation;
				var newScale = _minScale + progress * (1 - _minScale);
				
				transform.localScale = new Vector3(newScale,newScale,newScale);
				transform.Rotate(Vector3.up, step);
				
				// If the speed drops to zero or below before 180° is reached, turned never grows and
				// this loop does not end.
				curSpeed -= _teleportAcceleration * Time.deltaTime;

				SingleScript<LevelDummyHolder>.instance.GenerateNewBeamEvent();
				if (Teleportation_Event != null)
					Teleportation_Event();
				
				yield return null;
			}
			else {
				// Snaps to the exact stored pose, removing the spin built up in both halves.
				transform.localScale = new Vector3(1,1,1);
				transform.position = TelepotrPoint[CurrentPoint].Point;
				transform.rotation = TelepotrPoint[CurrentPoint].PointRotation;
				StartCoroutine(DeferredEvent());
				yield break;
			}
		}
	}
	
	private IEnumerator DeferredEvent()
	{
		// Keeps the beam events coming every frame while the marker animation at the new point
		// plays, then reports the end and re-enables touch.
		while(teleportModels[CurrentPoint].anim.isPlaying)
		{
			SingleScript<LevelDummyHolder>.instance.GenerateNewBeamEvent();
			if (Teleportation_Event != null)
				Teleportation_Event();				

			yield return null;
		}
		
		if (TeleportationEnded_Event != null)
			TeleportationEnded_Event(CurrentPoint);

		_touchCollider.SetActive(true);
		
		SingleScript<LevelDummyHolder>.instance.GenerateNewBeamEvent();
		if (Teleportation_Event != null)
			Teleportation_Event();
	}
	
	[Serializable]
	public class TransformPair
	{
		public Vector3 Point = Vector3.zero;
		public Quaternion PointRotation = Quaternion.identity;
	}
	
	public class TeleportContainer
	{
		public AnimationProxy anim;
		public RenderProxy rend;
		public HaloProxy halo;
	}
}
