/*
 * Drives the main-menu camera over a row of worlds laid out along x. It switches between a
 * zoomed-out world view at a world's remoteness point and a zoomed-in local view at z =
 * Z_POS_ZOOM_MAX. Touch, pinch and gamepad events from InputManager and GamepadController arrive
 * in the handlers, which move the transform directly while a finger is down and start coroutines
 * on release to swipe between worlds, zoom, glide with inertia or spring back into the current
 * world's CameraBounds. The touch and pinch handlers do nothing while _isViewChanging is set, and
 * the transition coroutines set it and clear it when they finish. Sky and scenery darkness follow
 * PlayerProfile progress and are blended during world moves, and full-screen fades bracket the
 * menu at start-up and before another scene loads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A world's CameraBounds are used with left as the larger x and right as the smaller. Worlds
/// further along the row sit at smaller x, and a world-view drag is kept between the last world's
/// remoteness.x and 0.
/// </summary>
public class CameraController : SingleScript<CameraController>
{
    #region Constants
    static readonly float CAMERA_LOOKUP_DIST = 300.0f;
    static readonly float CAMERA_LOOKUP_SPEED = 150.0f;

    /// <summary>
    /// Also the target z of every zoom-in and the lower pinch limit; below it the pinch coefficient
    /// is damped.
    /// </summary>
    public const float Z_POS_ZOOM_MAX = 550.0f; //when camera is nearest
    public const float Y_POS_REMOTENESS = 0f;
    /// <summary>
    /// Depth at which ZoomOut stops and the upper pinch limit in both views; past it, pinch moves
    /// are damped and a release settles back.
    /// </summary>
    public const float Z_POS_REMOTENESS = 1133f;

    /// <summary>
    /// Values written to the sky and star materials' _Trans property: 0 when the current world is
    /// full, 1 when it is not, as applied by SetActualFade.
    /// </summary>
    public const float SKY_LIGHT_VALUE = 0f;
    public const float SKY_DARK_VALUE = 1f;
	
    /// <summary>
    /// Passed to each world's SetStuffFade; the scenery counterpart of the sky values, with 0.8 as
    /// the darkest.
    /// </summary>
    public const float STUFF_LIGHT_VALUE = 0f;
	public const float STUFF_DARK_VALUE = 0.8f;

    /// <summary>
    /// Black overlay whose colour alpha FadeUp and FadeDown animate; FadeUp switches it off once it
    /// is fully clear.
    /// </summary>
    [SerializeField]
    public MeshRenderer fadeRenderer;
    [SerializeField]
    public MeshRenderer fadeRendererSky;
    [SerializeField]
    public MeshRenderer skyStarsRenderer;
    /// <summary>
    /// Hidden while fading to dark and shown again once the start-up fade finishes.
    /// </summary>
    [SerializeField]
    public GameObject labelCamera;
    /// <summary>
    /// Shown only while the current world is not full.
    /// </summary>
    [SerializeField]
    public GameObject comets;

    /// <summary>
    /// Not readonly because Awake rescales these three by 1000 / Screen.height. At 2000 pixels
    /// high, WORLD_TOUCH_COEF becomes 0.25, so a drag across the full screen height moves the
    /// camera 500 units on either resolution.
    /// </summary>
    private float WORLD_TOUCH_COEF = 0.5f;
    private float LOCAL_TOUCH_COEF = 0.2f;
    private float MULTI_TOUCH_ZOOM_COEF = 0.3f;

    /// <summary>
    /// Swipe threshold in world view: a drag counts as a world change once it covers more than this
    /// many units per second the finger was down, e.g. 75 units for a 0.5 s touch.
    /// </summary>
    readonly float WORLD_SHIFT_WAY_FACTOR = 150.0f;
    /// <summary>
    /// World-to-world scroll speed in units per second; MoveTo multiplies it by the number of
    /// worlds jumped.
    /// </summary>
    readonly float WORLD_SCROLL_SPEED = 1000.0f;
    /// <summary>
    /// Multiplier that turns a remaining distance into a speed for the snap-backs in world view.
    /// </summary>
    readonly float WORLD_BACK_SCROLL_SPEED = 4.0f;
    /// <summary>
    /// MoveBackLocal speed per unit of distance, so any local spring-back takes about 1 / 5 = 0.2
    /// s.
    /// </summary>
    readonly float LOCAL_BACK_SPEED_FACTOR = 5.0f;
    /// <summary>
    /// Zoom speed in units per second; moving straight along z it covers the 583 units between the
    /// two depths in about 0.49 s.
    /// </summary>
    readonly float ZOOM_SPEED = 1200.0f;
    /// <summary>
    /// Share of the last drag delta applied per frame at the start of inertia, falling linearly to
    /// zero.
    /// </summary>
    readonly float INERTIA_SPEED_FACTOR = 0.1f;
    /// <summary>
    /// Cap in seconds on the inertia duration, which is taken from the length of the last drag
    /// delta.
    /// </summary>
    readonly float SMOOTH_TIME_LIMIT = 0.7f;

    /// <summary>
    /// Alpha change per second shared by both fades.
    /// </summary>
    readonly float FADE_SPEED = 1.0f;
    #endregion

    Vector2 _lookUpDir = Vector2.zero;

    /// <summary>
    /// Local-view drag coefficients per axis. They are reset to LOCAL_TOUCH_COEF when a touch
    /// starts and reduced by ClampTouchFactor while the camera is past an edge.
    /// </summary>
    float _xLocalTouchCoef;
    float _yLocalTouchCoef;
    /// <summary>
    /// Pinch coefficient, damped by MultiTouchMovedHandler outside the depth limits.
    /// </summary>
    float _multiTouchZoomCoef;

    /// <summary>
    /// Set from the last drag delta's length and used by MoveInertia as the glide duration in
    /// seconds; capped at SMOOTH_TIME_LIMIT on release.
    /// </summary>
    float _smoothMoveTime;

    /// <summary>
    /// True in world view; also feeds loadingForbidden and blocks the gamepad handler.
    /// </summary>
    bool _isWorldView;
    /// <summary>
    /// Set by transition coroutines while they animate; the touch and pinch handlers do nothing
    /// while it is true.
    /// </summary>
    bool _isViewChanging;
    /// <summary>
    /// Set when a pinch begins and cleared only by the next single touch start. Single-finger moves
    /// and releases that follow a pinch are ignored until a finger goes down alone.
    /// </summary>
    bool _wasMulti;

    /// <summary>
    /// Initial push for MoveInertia, which may overwrite it to aim the camera back inside bounds.
    /// </summary>
    Vector3 _lastDelta;

    /// <summary>
    /// x of the world the camera last settled on or is leaving; the reference for swipe distance,
    /// sky blending and MoveBackWorld.
    /// </summary>
    float _oldWorldPos;

    /// <summary>
    /// Whether the world being moved to differs in fullness from the one left, so the sky and
    /// scenery must be blended during the move and reset on arrival.
    /// </summary>
    bool _needFade;
    /// <summary>
    /// Change in finger distance in the latest pinch frame, positive when the fingers spread. Only
    /// the last frame's sign decides the zoom on release.
    /// </summary>
    float _pinchDelta;

    /// <summary>
    /// Together with _touchEndTime gives totalTouchTime for the swipe threshold; both are written
    /// only when no transition is running.
    /// </summary>
    float _touchStartTime = 0f;
    float _touchEndTime = 0f;
    float _curTouchCoef = 0.1f;

    /// <summary>
    /// True while a fade runs; handlers then skip StopAllCoroutines so the fade keeps going.
    /// </summary>
    bool _isInFadeNow = false;

    /// <summary>
    /// Absolute x of MainMenuManager's item at index 1. Used as the spacing between worlds for the
    /// routine sky blend and the 40% swipe threshold.
    /// </summary>
    public static float approximateWorldDistance 
    {
        get 
        {
            return Mathf.Abs(MainMenuManager.instance[1].transform.position.x);
        }
    }

    public bool isWorldView
    {
        get { return _isWorldView; }
    }

    public bool isViewChanging
    {
        get { return _isViewChanging; }
    }

    float totalTouchTime
    {
        get { return _touchEndTime - _touchStartTime;}
    }

    /// <summary>
    /// True during any transition and at all times in world view.
    /// </summary>
    public bool loadingForbidden
    {
        get { return _isViewChanging || _isWorldView; }
    }

    
    /// <summary>
    /// Rescales the touch coefficients to the screen height before subscribing to the input events,
    /// so the first touch already uses the scaled values.
    /// </summary>
    void Awake()
    {
        InitialiseInstance();

        float factor = 1000f/Screen.height;
        WORLD_TOUCH_COEF *= factor;
        LOCAL_TOUCH_COEF *= factor;
        MULTI_TOUCH_ZOOM_COEF *= factor;

        InputManager.instance.TouchBegan_Event += TouchBeganHandler;
        InputManager.instance.TouchMoved_Event += TouchMovedHandler;
        InputManager.instance.TouchEnded_Event += TouchEndedHandler;

        InputManager.instance.MultiTouchBegan_Event += MultiTouchBeganHandler;
        InputManager.instance.MultiTouchMoved_Event += MultiTouchMovedHandler;
        InputManager.instance.MultiTouchEnded_Event += MultiTouchEndedHandler;

        GamepadController.GamePadAxisInput_Event += GamepadAxisHandler;
    }

    /// <summary>
    /// Starts the fade-in from black, which ends the _isInFadeNow period.
    /// </summary>
    void Start()
    {
        StartCoroutine(FadeUp());
    }

    void OnDestroy()
    {
        GamepadController.GamePadAxisInput_Event -= GamepadAxisHandler;
    }

    #region Touches

    /// <summary>
    /// Records the touch start and resets the coefficients. StopAllCoroutines cancels inertia and
    /// spring-back coroutines, which never set _isViewChanging; transitions that do set it are
    /// already shielded by the outer check.
    /// </summary>
    void TouchBeganHandler(iPhoneTouch touch, RaycastHit hit)
    {
        _wasMulti = false;
        if (!_isViewChanging)
        {
            _touchStartTime = Time.time;
            if (!_isInFadeNow)
            {
                StopAllCoroutines();
            }
            if (_isWorldView) 
            {
                _curTouchCoef = WORLD_TOUCH_COEF;
            }
            else
            {
                _xLocalTouchCoef = LOCAL_TOUCH_COEF;
                _yLocalTouchCoef = LOCAL_TOUCH_COEF;
            }
        }
    }

    /// <summary>
    /// Moves the camera directly with the finger. In world view only x changes, and the coefficient
    /// shrinks past either end of the row: 5 units beyond x = 0 gives WORLD_TOUCH_COEF / 2.5, a
    /// rubber-band feel. In local view x follows the finger and y is inverted.
    /// </summary>
    void TouchMovedHandler(iPhoneTouch touch)
    {
        if (!_isViewChanging && !_wasMulti)
        {
            if (_isWorldView)   //world view
            {
                if (transform.position.x > 0)
                {
                    _curTouchCoef = WORLD_TOUCH_COEF/(1 + transform.position.x*0.3f);
                }
                else if (transform.position.x < MainMenuManager.instance.lastWorld.remoteness.x)
                {
                    _curTouchCoef = WORLD_TOUCH_COEF/(1 + (MainMenuManager.instance.lastWorld.remoteness.x - transform.position.x)*0.3f);
                }
                else 
                {
                    _curTouchCoef = WORLD_TOUCH_COEF;
                }

                Vector3 pos = transform.position;
                transform.position = new Vector3(pos.x + touch.deltaPosition.x*_curTouchCoef, pos.y, pos.z);

                // Blends sky and scenery toward the neighbouring world's look in proportion to the
                // drag.
                UpdateSkyFadeTouch();
            }
            else        //local view
            {
                Vector3 pos = transform.position;
                pos.x += touch.deltaPosition.x*_xLocalTouchCoef;
                pos.y -= touch.deltaPosition.y*_yLocalTouchCoef;

                // If the tentative position is past an edge, ClampTouchFactor has just damped the
                // coefficients. The step is then redone from the current position with the smaller
                // values, so the move is slowed rather than refused.
                if(ClampTouchFactor(pos))
                {
                    pos = transform.position;
                    pos.x += touch.deltaPosition.x*_xLocalTouchCoef;
                    pos.y -= touch.deltaPosition.y*_yLocalTouchCoef;
                }
                transform.position = pos;
                // Each move overwrites these, so only the final frame's delta drives inertia.
                _smoothMoveTime = touch.deltaPosition.magnitude;
                _lastDelta = touch.deltaPosition;
            }
        }
    }

    /// <summary>
    /// In world view a tap zooms into the touched point, a drag past either end of the row eases
    /// back, a long or fast enough drag switches world, and a shorter one returns to the current
    /// world. In local view a moving release starts inertia, and a still release springs back if
    /// the camera is out of bounds.
    /// </summary>
    void TouchEndedHandler(iPhoneTouch touch)
    {
        if (!_isViewChanging && !_wasMulti)
        {
            _touchEndTime = Time.time;
            if (_isWorldView) //world view
            {
                Vector3 dir;

                if (!SingleScript<InputManager>.instance.hasMoved)      //click
                {
                    // The hit point from InputManager's current raycast is clamped into the
                    // current world's bounds at the near depth before the direction is taken.
                    dir = ClampHitPoint(new Vector3(SingleScript<InputManager>.instance.currentHitInfo.point.x, SingleScript<InputManager>.instance.currentHitInfo.point.y, Z_POS_ZOOM_MAX)) - transform.position;
                    dir.Normalize();
                    StartCoroutine(ZoomIn(ZOOM_SPEED, dir));
                }
                else //move
                {
                    // Re-read from the current world, which a drag alone does not change.
                    _oldWorldPos = SingleScript<MainMenuManager>.instance.currentWorld.remoteness.x;

                    if (transform.position.x > 0 || transform.position.x < MainMenuManager.instance.lastWorld.remoteness.x)
                    {
                        StartCoroutine(MoveBackWorld());
                    }
                    else
                    {
                        // dist is positive when the camera was dragged toward larger x, which is
                        // toward the lower-numbered world.
                        float dist = transform.position.x - _oldWorldPos;
                        float absDist = Mathf.Abs(dist);

                        // Example: with worlds 400 apart, a 0.5 s touch passes the speed test
                        // after 75 units. A 2 s touch would need 300 units for the speed test, so
                        // the 40% test of 160 units decides first.
                        if(absDist > WORLD_SHIFT_WAY_FACTOR*totalTouchTime || absDist > approximateWorldDistance*0.4f)
                        {
                            if (dist > 0 && SingleScript<MainMenuManager>.instance.currentWorldNum > 0)
                            {
                                SingleScript<MainMenuManager>.instance.currentWorld.SwitchLevelsOff();
                                // The index is changed before MoveToWorldPoint starts, because
                                // that coroutine travels to the current world's remoteness.
                                SingleScript<MainMenuManager>.instance.SetCurrentWorld(SingleScript<MainMenuManager>.instance.currentWorldNum - 1);
                                SingleScript<MainMenuManager>.instance.currentWorld.SwitchLevelsOn();

                                StartCoroutine(MoveToWorldPoint(WORLD_SCROLL_SPEED));
                                Dictionary<string, string> arg = new Dictionary<string, string>();
                                // Logs the new world's number counted from 1.
                                arg.Add("TREE_NAME: ", (SingleScript<MainMenuManager>.instance.currentWorldNum + 1).ToString());
                                AnalyticsManager.LogEventWithArgs("Go to level select menu", arg, false);
                            }
                            else if (dist < 0f && SingleScript<MainMenuManager>.instance.currentWorldNum < 4)
                            {
                                SingleScript<MainMenuManager>.instance.currentWorld.SwitchLevelsOff();
                                SingleScript<MainMenuManager>.instance.SetCurrentWorld(SingleScript<MainMenuManager>.instance.currentWorldNum + 1);
                                SingleScript<MainMenuManager>.instance.currentWorld.SwitchLevelsOn();

                                StartCoroutine(MoveToWorldPoint(WORLD_SCROLL_SPEED));
                                Dictionary<string, string> arg = new Dictionary<string, string>();
                                arg.Add("TREE_NAME: ", (SingleScript<MainMenuManager>.instance.currentWorldNum + 1).ToString());
                                AnalyticsManager.LogEventWithArgs("Go to level select menu", arg, false);
                            }
                        }
                        else if (!Mathf.Approximately(absDist, 0f))
                        {
                            // Speed is proportional to the remaining distance, so the snap-back
                            // takes about 1 / WORLD_BACK_SCROLL_SPEED = 0.25 s whatever the
                            // offset; at least one unit a second, so a tiny offset is covered too.
                            float offset = Mathf.Abs(transform.position.x - SingleScript<MainMenuManager>.instance.currentWorld.remoteness.x);
                            StartCoroutine(MoveToWorldPoint(Mathf.Max(WORLD_BACK_SCROLL_SPEED*offset, 1f), false));
                        }
                    }
                }
            }
            else            //local view
            {
                // A moving release that InputManager does not mark with wasStat gets inertia.
                if (SingleScript<InputManager>.instance.hasMoved && !SingleScript<InputManager>.instance.wasStat)
                {
                    if (_smoothMoveTime > SMOOTH_TIME_LIMIT)
                    {
                        _smoothMoveTime = SMOOTH_TIME_LIMIT;
                    }

                    StartCoroutine(MoveInertia());
                }
				else if (!IsInBounds(transform.position))
				{
					StartCoroutine(MoveBackLocal());
				}
            }
        }
        
    }

    /// <summary>
    /// Marks the gesture as a pinch so the single-touch handlers ignore it, and cancels glide
    /// coroutines the same way a single touch does.
    /// </summary>
    void MultiTouchBeganHandler(iPhoneTouch t1, iPhoneTouch t2)
    {
        _wasMulti = true;
        if (!_isViewChanging)
        {
            if (!_isInFadeNow)
            {
                StopAllCoroutines();
            }
            _multiTouchZoomCoef = MULTI_TOUCH_ZOOM_COEF;
        }
    }

    /// <summary>
    /// Zooms along z by the change in finger distance; spreading the fingers moves the camera
    /// closer. Past either depth limit, the coefficient is divided by 1 plus a tenth of the
    /// overshoot estimated with the previous coefficient, and z is recomputed. A first estimate 20
    /// units below Z_POS_ZOOM_MAX gives MULTI_TOUCH_ZOOM_COEF / 3.
    /// </summary>
    void MultiTouchMovedHandler(iPhoneTouch t1, iPhoneTouch t2)
    {
        if (!_isViewChanging)
        {
            float prevDist = Vector2.Distance(t1.prevPosition, t2.prevPosition);
            float curDist = Vector2.Distance(t1.position, t2.position);

            _pinchDelta = curDist - prevDist;

            float zDest = transform.position.z - _pinchDelta*_multiTouchZoomCoef;

            if (zDest < Z_POS_ZOOM_MAX)
            {
                _multiTouchZoomCoef = MULTI_TOUCH_ZOOM_COEF/(1 + (Z_POS_ZOOM_MAX - zDest)*0.1f);
                zDest = transform.position.z - _pinchDelta*_multiTouchZoomCoef;
            }else
                if (zDest > Z_POS_REMOTENESS)
            {
                _multiTouchZoomCoef = MULTI_TOUCH_ZOOM_COEF/(1 + (zDest - Z_POS_REMOTENESS)*0.1f);
                zDest = transform.position.z - _pinchDelta*_multiTouchZoomCoef;
            }
            else
            {
                _multiTouchZoomCoef = MULTI_TOUCH_ZOOM_COEF;
            }

            Vector3 pos = transform.position;
            pos.z = zDest;

            transform.position = pos;

        }
    }

    /// <summary>
    /// Decides where a pinch settles. In world view a spreading last frame zooms all the way in,
    /// and any other ending returns to the world's remoteness point. In local view, a closing last
    /// frame above the near depth zooms out to world view; otherwise the camera settles back at the
    /// near depth. At exactly the current view's reference depth, nothing starts.
    /// </summary>
    void MultiTouchEndedHandler()
    {
        if (!_isViewChanging)
        {
            if (!_isInFadeNow)
            {
                StopAllCoroutines();
            }
            if (_isWorldView && transform.position.z < Z_POS_REMOTENESS)
            {
                if (_pinchDelta > 0)
                {
                    StartCoroutine(ZoomIn(ZOOM_SPEED));
                }
                else
                {
                    StartCoroutine(ZoomCloser());
                }
            }
            else if (_isWorldView && transform.position.z > Z_POS_REMOTENESS)
            {
                StartCoroutine(ZoomCloser());
            }
            else if (!_isWorldView && transform.position.z > Z_POS_ZOOM_MAX)
            {
                if (_pinchDelta < 0f)
                {
                    StartCoroutine(ZoomOut());
                }
                else
                {
                    StartCoroutine(ZoomCloser());
                }
            }
            else if (!_isWorldView && transform.position.z < Z_POS_ZOOM_MAX)
            {
                StartCoroutine(ZoomCloser());
            }
        }

    }

    /// <summary>
    /// Ignored while a popup is open or in world view; only the start of a right-stick push is
    /// passed on.
    /// </summary>
    void GamepadAxisHandler(GamepadAxisState ctrl)
    {
        if (NonScriptableSingleton<PopupManager>.instance.isPopup || isWorldView)
        {
            return;
        }

        switch (ctrl.control)
        {
            case GamepadAxisControl.ANALOG_RIGHT:
                if (ctrl.pressed==GamepadPressState.BEGIN && !_isWorldView)
                {
                    LookAround(ctrl.direction);                    
                }
            break;

            default:
            break;
        }
    }

    void LookAround(Vector2 dir)
    {
    }

    #endregion

    #region Public

    /// <summary>
    /// With zoomed false, the camera goes to the current world's remoteness in world view; with
    /// zoomed true, it keeps its position and is only marked as in local view. The sky is left as
    /// it is when CSCompleteWorld.worldCompleted is MOVE_N_OPEN.
    /// </summary>
    public void SetUp(bool zoomed)
    {
        MainMenuWorldItem world = MainMenuManager.instance.currentWorld;

        _isWorldView = !zoomed;
        if (_isWorldView)
        {
            transform.position = world.remoteness;
        }

        _oldWorldPos = world.remoteness.x;
        if (CSCompleteWorld.worldCompleted != OpenWorld.MOVE_N_OPEN)
        {
            SetActualFade();
        }
    }

    /// <summary>
    /// Starts in local view over the given level item, looked up through MainMenuManager's world
    /// and level indexers and clamped into the current world's bounds at the near depth.
    /// </summary>
    public void SetUp(int world, int level)
    {
        MainMenuWorldItem currentWorld = MainMenuManager.instance.currentWorld;

        _isWorldView = false;
        Vector3 destPos = MainMenuManager.instance[world][level].transform.position;
        transform.position = ClampHitPoint(new Vector3(destPos.x, destPos.y, Z_POS_ZOOM_MAX));

        _oldWorldPos = currentWorld.remoteness.x;

        if (CSCompleteWorld.worldCompleted != OpenWorld.MOVE_N_OPEN)
        {
            SetActualFade();
        }
    }

    /// <summary>
    /// Writes the same value to the sky and star materials, 0 light and 1 dark. Reading
    /// Renderer.material gives each renderer its own material instance.
    /// </summary>
    public void SetSkyFade(float value)
    {
        fadeRendererSky.material.SetFloat("_Trans", value);
        skyStarsRenderer.material.SetFloat("_Trans", value);
    }

    /// <summary>
    /// Applies the value to every world MainMenuManager enumerates, not only the current one.
    /// </summary>
    public void SetStuffFade(float value)
    {
        foreach(MainMenuWorldItem item in SingleScript<MainMenuManager>.instance)
        {
            item.SetStuffFade(value);
        }
    }

    /// <summary>
    /// Snaps sky, scenery and comets to the current world's look: dark unless PlayerProfile reports
    /// the world full.
    /// </summary>
    public void SetActualFade()
    {
        bool toDark = !PlayerProfile.IsWorldFull(MainMenuManager.instance.currentWorldNum);
        
        SetSkyFade(toDark ? SKY_DARK_VALUE : SKY_LIGHT_VALUE);
        SetStuffFade(toDark ? STUFF_DARK_VALUE : STUFF_LIGHT_VALUE);
        comets.SetActive(toDark);
    }

    /// <summary>
    /// Ignored in world view or during a transition.
    /// </summary>
    public void OutZoom()
    {
        if (!_isWorldView && !_isViewChanging)
        {
            if (!_isInFadeNow)
            {
                StopAllCoroutines();
            }
            StartCoroutine(ZoomOut());
        }
    }

    /// <summary>
    /// Input stays off from here on; FadeDown sets _isViewChanging and loads the scene once the
    /// screen is opaque.
    /// </summary>
    public void UnloadWithFade(SceneType sceneType = SceneType.LEVEL)
    {
        InputManager.instance.SetEnable(false);
        StartCoroutine(FadeDown(sceneType));
    }

    /// <summary>
    /// Jumps to any world. _needFade and _oldWorldPos are taken before the index changes, so the
    /// blend runs from the world being left. The speed grows with the number of worlds skipped:
    /// from world 0 to world 3 it is 3000 units per second.
    /// </summary>
    public void MoveTo(int world)
    {
        int prevWorld = MainMenuManager.instance.currentWorldNum;

        if (prevWorld != world)
        {
            SingleScript<MenuGUI>.instance.Hide();
            MainMenuManager.instance.HideLevelItemSelector();

            _needFade = PlayerProfile.IsWorldFull(prevWorld) != PlayerProfile.IsWorldFull(world);

            _oldWorldPos = MainMenuManager.instance.currentWorld.remoteness.x;
            MainMenuManager.instance.currentWorld.SwitchLevelsOff();
            MainMenuManager.instance.SetCurrentWorld(world);
            MainMenuManager.instance.currentWorld.SwitchLevelsOn();

            StartCoroutine(MoveToWorldPoint(WORLD_SCROLL_SPEED*Mathf.Abs(prevWorld - world)));   
        }
    }

    public void MoveToNext()
    {
        Move(1);
    }

    public void MoveToPrev()
    {
        Move(-1);
    }
    /// <summary>
    /// Stops every coroutine, a running fade included, then glides to the point at the near depth.
    /// </summary>
    public void MoveCameraSmoothToPos(Vector3 pos)
    {
        StopAllCoroutines();
        StartCoroutine(MoveCameraWithInertion(new Vector3(pos.x, pos.y, Z_POS_ZOOM_MAX)));
    }

    /// <summary>
    /// Works only in world view outside transitions; zooms toward the clamped point at half
    /// ZOOM_SPEED, 600 units per second.
    /// </summary>
    public void ZoomToWorldPos(Vector3 worldPos)
    {
        if (_isWorldView && !_isViewChanging)
        {
            worldPos.z = Z_POS_ZOOM_MAX;
            Vector3 dir = (ClampLocalPosition(worldPos) - transform.position).normalized;

            SelectLevelItemOnZoom();
            StartCoroutine(ZoomIn(ZOOM_SPEED*0.5f, dir));
        }
    }

    /// <summary>
    /// Acts only when the shown world holds the profile's current level and the game is not
    /// finished. It targets item 24 if the world is completed, otherwise the item indexed by the
    /// completed-level count, e.g. item 3 after three completions; in every other case the menu is
    /// simply shown.
    /// </summary>
    public void ZoomToCurrent()
    {
        if (MainMenuManager.instance.currentWorldNum == PlayerProfile.currentLevel.Key && !PlayerProfile.isGameDone)
        {   //мы у цели
            MainMenuLevelItem goTo;
            if (PlayerProfile.isCurrentWorldCompleted)
            {
                goTo = MainMenuManager.instance.currentWorld[24];
            }
            else
            {
                goTo = MainMenuManager.instance.currentWorld[PlayerProfile.completedLevelsForCurrentWorld.Length];
            }
            
            SelectLevelItemOnZoom();
            
            Vector3 nextPos = goTo.transform.position;
            nextPos.z = Z_POS_ZOOM_MAX;
            Vector3 dir = (ClampHitPoint(nextPos) - transform.position).normalized;
            // ZoomIn hides the GUI itself and shows it again, also when the zoom ends at once.
            StartCoroutine(ZoomIn(ZOOM_SPEED*0.5f, dir));
        }
        else
        {   //мы не у цели
            SingleScript<MenuGUI>.instance.Show();
        }
    }

    #endregion

    #region Private
    /// <summary>
    /// Picks the same target as ZoomToCurrent and marks it selected only when a gamepad is active.
    /// </summary>
    private void SelectLevelItemOnZoom()
    {
        MainMenuLevelItem goTo;
        // The world shown on the map, which can differ from the profile's current one.
        int world = MainMenuManager.instance.currentWorldNum;
        if (PlayerProfile.IsWorldCompleted(world))
        {
            goTo = MainMenuManager.instance.currentWorld[24];
        }
        else
        {
            goTo = MainMenuManager.instance.currentWorld[PlayerProfile.GetCompletedLevelsForWorld(world).Length];
        }

        if (GamepadController.isActive)
        {
            goTo.OnSelected();
        }
    }

    /// <summary>
    /// Interpolates with Slerp over one second of frame time, e.g. half way after 0.5 s. Slerp
    /// treats the positions as vectors from the origin, so the path bends instead of running
    /// straight. The destination is clamped into bounds first and set exactly at the end.
    /// </summary>
    private IEnumerator MoveCameraWithInertion(Vector3 destPos)
    {
        destPos = ClampLocalPosition(destPos);

        _isViewChanging = true;

        Vector3 startPos = transform.position;
        float amount = 0;

        while (amount < 1)
        {
            amount += Time.deltaTime;
            transform.position = Vector3.Slerp(startPos, destPos, amount);

            yield return null;
        }

        transform.position = destPos;

        _isViewChanging = false;
        _isInFadeNow = false;
    }

    //speed for default resolution
    private IEnumerator MoveToWorldPoint(float speed, bool changeWorld = true)
    {
        // Travels along x at a constant speed toward the current world's remoteness, which the
        // caller must set first. Once the distance travelled exceeds the starting gap, it snaps to
        // the full remoteness point, which also sets y and z, clears _isViewChanging and shows the
        // GUI. With changeWorld false, used for small snap-backs, no slide sound plays and the
        // selected level is kept.
        SingleScript<MenuGUI>.instance.Hide();
        MainMenuWorldItem curWorld = MainMenuManager.instance.currentWorld;

        MainMenuManager.instance.HideLevelItemSelector();

        _isViewChanging = true;
        
        if(changeWorld)
        {
            SoundManager.PlaySound("WSlide", false);
        }

        // The gap and the direction are fixed once at the start; the loop only counts distance
        // travelled.
        float dist = Mathf.Abs(curWorld.remoteness.x - transform.position.x);

        float xPos = transform.position.x;
        float shift;
        if (transform.position.x > curWorld.remoteness.x)
        {
            shift = -speed;
        }
        else
        {
            shift = speed;
        }

        while (true)
        {
            Vector3 newPos = transform.position;
            newPos.x += shift*Time.deltaTime;
            transform.position = newPos;

            // Blends sky and scenery each frame when _needFade is set.
            UpdateSkyFadeRoutine();

            if (dist < Mathf.Abs(transform.position.x-xPos))
            {
                transform.position = curWorld.remoteness;

                _isViewChanging = false;

                _oldWorldPos = curWorld.remoteness.x;

                if (_needFade)
                {
                    SetActualFade();
                }

                SingleScript<MenuGUI>.instance.Show();

                if (changeWorld)
                {
                    SingleScript<MainMenuManager>.instance.selectedLevelNum = 0;
                }

                yield break;
            }

            yield return null;
        }
    }

    /// <summary>
    /// Moves a tenth of the whole path per frame, not scaled by time, so it settles in about ten
    /// frames at any frame rate. The loop ends when the next step would pass the target, then
    /// places the camera exactly on it. In world view the target is the world's remoteness point;
    /// in local view it is the same x and y at the near depth.
    /// </summary>
    private IEnumerator ZoomCloser()
    {
        _isViewChanging = true;

        Vector3 startPos = transform.position;

        Vector3 targetPos;
        Vector3 dir;
        
        if (_isWorldView)
        {
			targetPos = MainMenuManager.instance.currentWorld.remoteness;
            dir = (MainMenuManager.instance.currentWorld.remoteness - startPos);
        }
        else 
        {
            targetPos = transform.position;
			targetPos.z = Z_POS_ZOOM_MAX;
            dir = (targetPos - startPos);
        }
        
        float pathLength = dir.magnitude;

        while (true)
        {
            Vector3 newPos = transform.position + dir * 0.1f;

            if ((startPos - newPos).magnitude > pathLength)
            {
                transform.position = targetPos;
                _isViewChanging = false;

                yield break;
            }

            transform.position = newPos;

            yield return null;
        }
    }

    /// <summary>
    /// Moves by direction times speed per second until z drops below the near depth, then fixes z
    /// there and switches to local view. With no direction it goes straight along -z; callers pass
    /// a normalized direction, so speed stays in units per second. The world's disObject, if any,
    /// is hidden for the zoom.
    /// </summary>
    private IEnumerator ZoomIn(float speed, Vector3 direction = default(Vector3))
    {
        SingleScript<MenuGUI>.instance.Hide();

        _isViewChanging = true;

        if (MainMenuManager.instance.currentWorld.disObject != null)
        {
            MainMenuManager.instance.currentWorld.disObject.SetActive(false);
        }

        SoundManager.PlaySound("ZoomIn", false);

        if (direction == Vector3.zero)
        {
            direction = new Vector3(0, 0, -speed);
        }
        else
        {
            direction*=speed;
        }

        while (true)
        {
            transform.position += direction*Time.deltaTime;

            if (transform.position.z < Z_POS_ZOOM_MAX)
            {
                transform.position = new Vector3(transform.position.x, transform.position.y, Z_POS_ZOOM_MAX);

                _isWorldView = false;
                _isViewChanging = false;

                SingleScript<MenuGUI>.instance.Show();

                yield break;
            }

            yield return null;
        }
    }

    /// <summary>
    /// Counterpart of ZoomIn: heads toward the world's remoteness point at ZOOM_SPEED and, once z
    /// passes Z_POS_REMOTENESS, snaps there and enters world view. disObject is shown again.
    /// </summary>
    private IEnumerator ZoomOut()
    {
        SingleScript<MenuGUI>.instance.Hide();
        MainMenuManager.instance.HideLevelItemSelector();

        _isViewChanging = true;

        if (MainMenuManager.instance.currentWorld.disObject != null)
        {
            MainMenuManager.instance.currentWorld.disObject.SetActive(true);
        }

        SoundManager.PlaySound("ZoomOut", false);

        Vector3 dir = (MainMenuManager.instance.currentWorld.remoteness - transform.position).normalized;

        while (true)
        {
            transform.position += dir*ZOOM_SPEED*Time.deltaTime;

            if (transform.position.z > Z_POS_REMOTENESS)
            {
                transform.position = MainMenuManager.instance.currentWorld.remoteness;

                _isWorldView = true;
                _isViewChanging = false;

                SingleScript<MenuGUI>.instance.Show();

                yield break;
            }

            yield return null;
        }
    }

    /// <summary>
    /// Glides after a local drag with a push that decays linearly from INERTIA_SPEED_FACTOR to zero
    /// over _smoothMoveTime seconds. From inside bounds each step is clamped; from outside on both
    /// axes the camera springs back at once. Outside on one axis, that axis's push is aimed back
    /// inside and dropped on re-entry.
    /// </summary>
    private IEnumerator MoveInertia()
    {
        Vector3 startPos = transform.position;

        bool xInBounds = IsInBoundsX(startPos.x);
        bool yInBounds = IsInBoundsY(startPos.y);

        CameraBounds bounds = MainMenuManager.instance.currentWorld.bounds;

        if (xInBounds && yInBounds)
        {
            float t = 0;

            while (t < _smoothMoveTime)
            {
                // Example: with _smoothMoveTime 0.7 and a last delta of (20, 10), the factor at t
                // = 0.35 is 0.05, moving x by +1 and y by -0.5 that frame.
                float factor = (1 - t/_smoothMoveTime)*INERTIA_SPEED_FACTOR;

                Vector3 newPos = transform.position;
                newPos.x += _lastDelta.x*factor;
                newPos.y -= _lastDelta.y*factor;

                transform.position = ClampLocalPosition(newPos);

                // The glide stops only when both axes were clamped; a clamp on one axis still lets
                // the camera slide along the other.
                if (!Mathf.Approximately(newPos.x, transform.position.x)
                    && !Mathf.Approximately(newPos.y, transform.position.y))
                {
                    yield break;
                }

                yield return null;
                t += Time.smoothDeltaTime;
            }

            yield break;
        }

        if (!xInBounds && !yInBounds)
        {
            StartCoroutine(MoveBackLocal());

            yield break;
        }

        if (!xInBounds)
        {
            // Past the right edge and not already heading back, the push becomes half the
            // overshoot, pointing inward: at 20 units past, _lastDelta.x is 10.
            if (startPos.x < bounds.right && _lastDelta.x <= 0)
            {
                _lastDelta.x = (bounds.right - startPos.x) * 0.5f;
            }
            else if (startPos.x > bounds.left && _lastDelta.x >= 0)
            {
                _lastDelta.x = -(startPos.x - bounds.left) * 0.5f;
            }

            bool xDirReseted = false;
            float t = 0;

            while (t < _smoothMoveTime)
            {
                float factor = (1 - t/_smoothMoveTime)*INERTIA_SPEED_FACTOR;

                Vector3 newPos = transform.position;
                newPos.x += _lastDelta.x*factor;
                newPos.y -= _lastDelta.y*factor;

                // While y stays in bounds, the x push is zeroed the first time x comes back
                // inside, so x stops just inside the edge.
                if (IsInBoundsY(newPos.y))
                {
                    // въехали в борт
                    if (!xDirReseted && IsInBoundsX(newPos.x))
                    {
                        xDirReseted = true;
                        _lastDelta.x = 0;
                    }
                }
                else
                {
                    // If y leaves bounds during the glide, the glide ends: clamped if x is inside,
                    // otherwise a full spring-back.
                    if (IsInBoundsX(newPos.x))
                    {
                        transform.position = ClampLocalPosition(newPos);
                    }
                    else
                    {
                        StartCoroutine(MoveBackLocal());
                    }

                    yield break;
                }

                transform.position = newPos;

                yield return null;
                t += Time.smoothDeltaTime;
            }

            // A glide that ended still outside in x springs back.
            if (!IsInBoundsX(transform.position.x))
            {
                StartCoroutine(MoveBackLocal());
            }

            yield break;
        }

        if (!yInBounds)
        {
            // верх/низ - кидать внутрь
            if (startPos.y < bounds.bottom && _lastDelta.y >= 0)
            {
                // y is subtracted when applied, so a negative push raises y toward the bottom
                // edge: 20 units below it gives -10.
                _lastDelta.y = -(bounds.bottom - startPos.y) * 0.5f;
            }
            // верх/низ  - кидать внутрь
            else if (startPos.y > bounds.top && _lastDelta.y <= 0)
            {
                _lastDelta.y = (startPos.y - bounds.top) * 0.5f;
            }

            bool yDirReseted = false;
            float t = 0;

            while (t < _smoothMoveTime)
            {
                float factor = (1 - t/_smoothMoveTime)*INERTIA_SPEED_FACTOR;

                Vector3 newPos = transform.position;
                newPos.x += _lastDelta.x*factor;
                newPos.y -= _lastDelta.y*factor;

                // Mirrors the x case with the axes swapped.
                if (IsInBoundsX(newPos.x))
                {
                    // попали во фланец - из него не выезжаем
                    if (!yDirReseted && IsInBoundsY(newPos.y))
                    {
                        yDirReseted = true;
                        _lastDelta.y = 0;
                    }
                }
                else
                {
                    if (IsInBoundsY(newPos.y))
                    {
                        transform.position = ClampLocalPosition(newPos);
                    }
                    else
                    {
                        StartCoroutine(MoveBackLocal());
                    }

                    yield break;
                }

                transform.position = newPos;

                yield return null;
                t += Time.smoothDeltaTime;
            }

            if (!IsInBoundsY(transform.position.y))
            {
                StartCoroutine(MoveBackLocal());
            }
        }
    }

    /// <summary>
    /// Springs back into the current world's bounds at the near depth. Each axis targets the edge
    /// it has passed, or keeps its value if inside. The step is fixed at LOCAL_BACK_SPEED_FACTOR
    /// times the starting gap per second, and the loop stops once the distance travelled reaches
    /// that gap, without setting the exact target. With a zero gap nothing moves.
    /// </summary>
    private IEnumerator MoveBackLocal()
    {
        Vector3 backPos = new Vector3(0, 0, Z_POS_ZOOM_MAX);

        CameraBounds bounds = MainMenuManager.instance.currentWorld.bounds;

        if (transform.position.x > bounds.left)
        {
            backPos.x = bounds.left;
        }
        else
            if (transform.position.x < bounds.right)
        {
            backPos.x = bounds.right;
        }
        else
        {
            backPos.x = transform.position.x;
        }

        if (transform.position.y > bounds.top)
        {
            backPos.y = bounds.top;
        }
        else
            if (transform.position.y < bounds.bottom)
        {
            backPos.y = bounds.bottom;
        }
        else
        {
            backPos.y = transform.position.y;
        }

        Vector3 firstPos = transform.position;
        Vector3 backDir = backPos - firstPos;
        float finalLength = backDir.magnitude;

        Vector3 delta = backDir.normalized*LOCAL_BACK_SPEED_FACTOR*finalLength;

        while ((transform.position - firstPos).magnitude < finalLength)
        {
            transform.position += delta*Time.deltaTime;

            yield return null;
        }
    }

    private IEnumerator MoveBackWorld()
    {
        // Speed scales with the distance to the world the drag started from and is recomputed
        // every frame, so the camera eases out. For example, 30 units off gives 120 units per
        // second, and never less than one unit a second, so it gets back even to the first or last
        // world. The loop ends as soon as x is back within the world range, not on the world
        // point itself.
        float speed = (_oldWorldPos - transform.position.x)*WORLD_BACK_SCROLL_SPEED;

        while (transform.position.x > 0 || transform.position.x < MainMenuManager.instance.lastWorld.remoteness.x)
        {
            transform.position += new Vector3(speed*Time.deltaTime, 0, 0);
            speed = (_oldWorldPos - transform.position.x)*WORLD_BACK_SCROLL_SPEED + Mathf.Sign(_oldWorldPos - transform.position.x);   
            
            yield return null;
        }
    }

    public bool isInFadeNow
    {
        get
        {
            return _isInFadeNow;
        }
    }

    //Fade up to light
    private IEnumerator FadeUp()
    {
        // Fades the black overlay from opaque to clear over 1 / FADE_SPEED = 1 s. Input is
        // re-enabled only when CSCompleteWorld.worldCompleted is NONE.
        _isInFadeNow = true;

        fadeRenderer.gameObject.SetActive(true);
        float alpha = 1f;

        while (true)
        {
            if (alpha > 0)
            {
                fadeRenderer.material.SetColor("_Color",  new Color(0f, 0f, 0f, alpha));
                yield return null;
            }
            else
            {
                fadeRenderer.gameObject.SetActive(false);
                
                if (CSCompleteWorld.worldCompleted == OpenWorld.NONE)
                {
                    InputManager.instance.SetEnable(true);
                    NonScriptableSingleton<RateManager>.instance.CheckRatePopup();
                }

                labelCamera.SetActive(true);
                _isInFadeNow = false;

                yield break;
            }
            alpha-=Time.deltaTime*FADE_SPEED;
        }
    }

    //Fade down to dark
    private IEnumerator FadeDown(SceneType sceneType = SceneType.LEVEL)
    {
        _isInFadeNow = true;
        // This coroutine never clears _isViewChanging, so the touch and pinch handlers stay idle
        // from here on.
        _isViewChanging = true;

        // The sun's LensFlare, if the current world's mainSun has one, is switched off together
        // with labelCamera before darkening.
        LensFlare sunFlare = SingleScript<MainMenuManager>.instance.currentWorld.mainSun.GetComponent<LensFlare>();

        if (sunFlare)
        {
            sunFlare.enabled = false;
        }

        labelCamera.SetActive(false);
        fadeRenderer.gameObject.SetActive(true);
        float alpha = 0f;

        while(true)
        {
            if (alpha < 1)
            {
                fadeRenderer.material.SetColor("_Color",  new Color(0f, 0f, 0f, alpha));
                yield return null;
            }
            else
            {
                // Alpha is forced to 1 because the loop exits with alpha at or past 1 without
                // drawing that value.
                fadeRenderer.material.SetColor("_Color",  new Color(0f, 0f, 0f, 1f));
                if (sceneType != SceneType.OPENING)
                {
                    SceneLoader.LoadScene(sceneType);
                }
                else
                {
                    // The opening scene is loaded by name instead of through SceneLoader.
                    Application.LoadLevel("CSOpening");
                }  
                
                _isInFadeNow = false;

                yield break;
            }
            alpha+=Time.deltaTime*FADE_SPEED;
        }
    }
    
    /// <summary>
    /// Distance along x between two worlds' items; the order of the arguments does not matter.
    /// </summary>
    public static float GetWorldDistance(int world1, int world2)
    {
        return Mathf.Abs(MainMenuManager.instance[world1].transform.position.x - MainMenuManager.instance[world2].transform.position.x);
    }

    /// <summary>
    /// Shared by MoveToNext and MoveToPrev; a direct of +1 goes to the next world index. _needFade
    /// and _oldWorldPos are taken before the index changes, so the blend runs from the world being
    /// left.
    /// </summary>
    private void Move(int direct)
    {
        SingleScript<MenuGUI>.instance.Hide();
        int currWorld = MainMenuManager.instance.currentWorldNum;

        _needFade = (PlayerProfile.IsWorldFull(currWorld) != PlayerProfile.IsWorldFull(currWorld + direct));        
        _oldWorldPos = MainMenuManager.instance.currentWorld.remoteness.x;
        MainMenuManager.instance.currentWorld.SwitchLevelsOff();
        MainMenuManager.instance.SetCurrentWorld(MainMenuManager.instance.currentWorldNum + direct);
        MainMenuManager.instance.currentWorld.SwitchLevelsOn();

        StartCoroutine(MoveToWorldPoint(WORLD_SCROLL_SPEED));
    }

    /// <summary>
    /// Blends toward the neighbour the drag is heading for; inWorldPos is positive when the camera
    /// has moved to smaller x, toward world.next. With the next world 400 units away and a 100 unit
    /// drag, val is 0.25, so the sky gets 0.25 and the scenery 0.2; Mathf.Lerp clamps val above 1.
    /// Toward world.prev the ramp runs dark to light. Nothing is blended unless the two worlds
    /// differ in fullness, and _needFade keeps that result.
    /// </summary>
    private void UpdateSkyFadeTouch()
    {
        float inWorldPos = _oldWorldPos - transform.position.x;
        MainMenuWorldItem world = MainMenuManager.instance.currentWorld;

        if (inWorldPos > 0 && world.next)
        {
            _needFade = PlayerProfile.IsWorldFull(world.number) != PlayerProfile.IsWorldFull(world.next.number);

            if (_needFade)
            {
                float val = inWorldPos/GetWorldDistance(world.number, world.next.number);

                SetSkyFade(Mathf.Lerp(SKY_LIGHT_VALUE, SKY_DARK_VALUE, val));
                SetStuffFade(Mathf.Lerp(STUFF_LIGHT_VALUE, STUFF_DARK_VALUE, val));
            }
        }
        else if (inWorldPos < 0 && world.prev)
        {
            _needFade = PlayerProfile.IsWorldFull(world.number) != PlayerProfile.IsWorldFull(world.prev.number);

            if (_needFade)
            {
                float val = -inWorldPos/GetWorldDistance(world.number, world.prev.number);

                SetSkyFade(Mathf.Lerp(SKY_DARK_VALUE, SKY_LIGHT_VALUE, val));
                SetStuffFade(Mathf.Lerp(STUFF_DARK_VALUE, STUFF_LIGHT_VALUE, val));
            }
        }
        else
        {
            _needFade = false;
        }
    }

    /// <summary>
    /// Uses the same ramps as UpdateSkyFadeTouch, but driven by the precomputed _needFade and
    /// measured against approximateWorldDistance. On a multi-world jump val reaches 1 after the
    /// first spacing and stays there. At inWorldPos exactly 0 nothing is written.
    /// </summary>
    private void UpdateSkyFadeRoutine()
    {
        float inWorldPos = _oldWorldPos - transform.position.x;

        if (_needFade)
        {
            if (inWorldPos > 0)
            {
                float val = inWorldPos/approximateWorldDistance;

                SetSkyFade(Mathf.Lerp(SKY_LIGHT_VALUE, SKY_DARK_VALUE, val));
                SetStuffFade(Mathf.Lerp(STUFF_LIGHT_VALUE, STUFF_DARK_VALUE, val));
            }
            else if (inWorldPos < 0)
            {
                float val = -inWorldPos/approximateWorldDistance;

                SetSkyFade(Mathf.Lerp(SKY_DARK_VALUE, SKY_LIGHT_VALUE, val));
                SetStuffFade(Mathf.Lerp(STUFF_DARK_VALUE, STUFF_LIGHT_VALUE, val));
            }
        }
    }

    /// <summary>
    /// Clamps x into [right, left] and y into [bottom, top] of the current world's bounds; z passes
    /// through unchanged.
    /// </summary>
    private Vector3 ClampHitPoint(Vector3 value)
    {
        CameraBounds bounds = MainMenuManager.instance.currentWorld.bounds;

        if (value.x > bounds.left)
        {
            value.x = bounds.left;
        }
        else
            if (value.x < bounds.right)
        {
            value.x = bounds.right;
        }

        if (value.y < bounds.bottom)
        {
            value.y = bounds.bottom;
        }
        else
            if (value.y > bounds.top)
        {
            value.y = bounds.top;
        }

        return value;
    }

    /// <summary>
    /// Measures how far a tentative position is past each edge and sets that axis's drag
    /// coefficient to LOCAL_TOUCH_COEF / (1 + overshoot / 2), one third at 4 units past. Inside or
    /// exactly on an edge, the coefficient is restored. Returns true if either axis is out.
    /// </summary>
    private bool ClampTouchFactor(Vector3 value)
    {
        CameraBounds bounds = MainMenuManager.instance.currentWorld.bounds;

        float x = 0f;
        float y = 0f;

        if (value.x >= bounds.left)
        {
            x = (value.x - bounds.left);
        }
        else
            if (value.x <= bounds.right)
            {
                x = (bounds.right - value.x);
            }

        if (value.y <= bounds.bottom)
        {
            y = (bounds.bottom - value.y);
        }
        else
            if (value.y >= bounds.top)
            {
                y = (value.y - bounds.top);
            }

        bool outOfBounds = false;

        if (x > 0)
        {
            _xLocalTouchCoef = LOCAL_TOUCH_COEF/(1 + x*0.5f);
            outOfBounds = true;
        }
        else
        {
            _xLocalTouchCoef = LOCAL_TOUCH_COEF;
        }

        if (y > 0)
        {
            _yLocalTouchCoef = LOCAL_TOUCH_COEF/(1 + y*0.5f);
            outOfBounds = true;
        }
        else
        {
            _yLocalTouchCoef = LOCAL_TOUCH_COEF;
        }

        return outOfBounds;
    }

    /// <summary>
    /// Same clamp as ClampHitPoint.
    /// </summary>
    private Vector3 ClampLocalPosition(Vector3 value)
    {
        CameraBounds bounds = MainMenuManager.instance.currentWorld.bounds;

        if (value.x > bounds.left)
        {
            value.x = bounds.left;
        }
        else
            if (value.x < bounds.right)
        {
            value.x = bounds.right;
        }

        if (value.y < bounds.bottom)
        {
            value.y = bounds.bottom;
        }
        else
            if (value.y > bounds.top)
        {
            value.y = bounds.top;
        }

        return value;
    }

    /// <summary>
    /// Inclusive on all four edges, with left as the larger x.
    /// </summary>
    private bool IsInBounds(Vector3 value)
    {
        CameraBounds bounds = MainMenuManager.instance.currentWorld.bounds;

        return value.x <= bounds.left && value.x >= bounds.right && value.y >= bounds.bottom && value.y <= bounds.top;
    }

    private bool IsInBoundsY(float y)
    {
        CameraBounds bounds = MainMenuManager.instance.currentWorld.bounds;

        return y >= bounds.bottom && y <= bounds.top;
    }

    private bool IsInBoundsX(float x)
    {
        CameraBounds bounds = MainMenuManager.instance.currentWorld.bounds;

        return x <= bounds.left && x >= bounds.right;
    }
    #endregion
}
