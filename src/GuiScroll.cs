/*
 * Scrolls this object along z by touch drags, release inertia, an optional auto-scroll and the
 * gamepad's right stick. The content counts as in bounds while its own z is at least 0 and the
 * endGag marker's z is at most 0. Dragging past either edge is damped, and releasing outside
 * bounds starts MoveBack, which eases the nearer edge back to 0. A new touch or stick press stops
 * any running coroutine before taking over.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class GuiScroll : CustomBehaviour
{
    public Transform endGag;
    public bool playOnAwake = true;

    private readonly float AUTO_SCROLL_SPEED = 40f;
    private readonly float INERTIA_SPEED_FACTOR = 0.4f;
    private readonly float SMOOTH_TIME_LIMIT = 0.7f;
    private readonly float BACK_SPEED_FACTOR = 5f;

    private System.Action<iPhoneTouch>[] _callbacks;
    private Vector2 _prevTouchPos;
    private Vector2 _lastDelta;

    private float _touchScrollFactor;
    private float _curScrollFactor;

    private bool isInBounds { get { return transform.position.z >= 0f && endGag.position.z <= 0f; } }

    private void Awake()
    {
        // Scales pixel drags to world units: an 800-pixel-high screen gives 0.5 units per pixel.
        _touchScrollFactor = 400f/Screen.height;

        // One callback per touch phase. Update indexes this array by (int)touch.phase, so the
        // order here must match the phase enum.
        _callbacks = new System.Action<iPhoneTouch>[Enum.GetValues(typeof(iPhoneTouchPhase)).Length];
        for (int i = 0; i < _callbacks.Length; i++)
        {
            switch (i)
            {
                case 0: _callbacks[i] = OnTouch; break;
                case 1: _callbacks[i] = OnMove; break;
                case 2: _callbacks[i] = OnStationary; break;

                //Вот два последних, если что:
                case 3: _callbacks[i] = OnUp; break;
                case 4: _callbacks[i] = OnUp; break;
                default: break;
            }
        }

        GamepadController.GamePadAxisPopup_Event += GamepadAxisHandler;
    }

    private void Start()
    {
        if (playOnAwake)
        {
            StartCoroutine(Scroll(AUTO_SCROLL_SPEED));
        }
    }

    private void Update()
    {
        // Only single-finger touches are handled. The position from the previous frame is passed
        // in and stored again after each callback.
        if (Input.touchCount == 1)
        {
            iPhoneTouch touch = Input.touches[0].ToEmulTouch(_prevTouchPos);
            _callbacks[(int)touch.phase].Invoke(touch);
            _prevTouchPos = touch.position;
        }
    }

    private void OnTouch(iPhoneTouch t)
    {
        _curScrollFactor = _touchScrollFactor;
        StopAllCoroutines();
    }

    private void OnMove(iPhoneTouch t)
    {
        float shift = (t.position - t.prevPosition).y;
        Move(shift);
    }

    private void OnStationary(iPhoneTouch t) { }

    private void OnDestroy()
    {
        GamepadController.GamePadAxisPopup_Event -= GamepadAxisHandler;
    }

    private void Move(float shift)
    {
        if (!isInBounds)
        {
            float distToCurBorder;
            if (transform.position.z < 0f)
            {
                distToCurBorder = -transform.position.z;
            }
            else
            {
                distToCurBorder = endGag.position.z;
            }
            // Past a border the drag is damped by 1 + 0.3 × distance, so 10 units beyond it moves
            // at a quarter of the normal rate.
            _curScrollFactor = _touchScrollFactor / (1 + distToCurBorder * 0.3f);
        }
        else
        {
            _curScrollFactor = _touchScrollFactor;
        }
        transform.position += new Vector3(0, 0, shift * _curScrollFactor);
    }

    private void OnUp(iPhoneTouch t)
    {
        // The delta of the releasing frame sets both the length and the speed of the glide in
        // MoveInertia.
        _lastDelta = t.deltaPosition;
        if (isInBounds)
        {
            StartCoroutine(MoveInertia());
        }
        else
        {
            StartCoroutine(MoveBack());
        }
    }


    private void GamepadAxisHandler(GamepadAxisState ctrl)
    {
        Vector2 direction = ctrl.direction;
        GamepadPressState pressState = ctrl.pressed;

        switch (ctrl.control)
        {
            
            case GamepadAxisControl.ANALOG_RIGHT:
                  
                    if (pressState == GamepadPressState.BEGIN)
                    {
                        _curScrollFactor = _touchScrollFactor;
                        StopAllCoroutines();
                    }

                    if (pressState == GamepadPressState.PRESSED)
                    {
                        // Stick deflection moves 500 shift units a second, inverted; full upward
                        // deflection at 30 frames a second gives a shift of about −16.7 per frame.
                        Move (-direction.y * Time.deltaTime * 500);
                    }

                    if (pressState == GamepadPressState.END)
                    {
                        // MoveBack's loop does nothing when already in bounds, so releasing the
                        // stick inside bounds just stops.
                        StartCoroutine(MoveBack());
                    }
                break;

            default:
                break;
        }

    }

    /// <summary>
    /// After a one-second wait, scrolls forward until endGag reaches z 0; a touch or stick press
    /// ends it through StopAllCoroutines.
    /// </summary>
    private IEnumerator Scroll(float speed)
    {
        yield return new WaitForSeconds(1);
        while (endGag.position.z < 0f)
        {
            transform.position += new Vector3(0, 0, speed * Time.deltaTime);
            yield return null;
        }
    }

    private IEnumerator MoveInertia()
    {
        // Glide length in seconds is |delta.y| capped at 0.7, so a delta of 0.3 glides 0.3 s and a
        // delta of 12 glides 0.7 s.
        float glideDuration = Mathf.Abs(_lastDelta.y);
        if (glideDuration > SMOOTH_TIME_LIMIT)
        {
            glideDuration = SMOOTH_TIME_LIMIT;
        }
        float t = 0f;
        while (t < glideDuration)
        {
            // The step falls linearly from 0.4 × delta.y per frame to 0 over the glide.
            transform.position += new Vector3(0, 0, (1 - t / glideDuration) * INERTIA_SPEED_FACTOR * _lastDelta.y);
            if (!isInBounds)
            {
                // Outside bounds, t grows 30% each frame, cutting the glide short.
                t *= 1.3f;             
            }
            yield return null;
            t += Time.deltaTime;
        }
		
        if (!isInBounds)
        {
            StartCoroutine(MoveBack());
        }
    }

    private IEnumerator MoveBack()
    {
        float speed;
        Transform border;
        if (transform.position.z < 0f)
        {
            // Speed is proportional to the distance from the border, so the return eases out as it
            // nears it; it never drops below one unit a second, so the border is reached.
            speed = -transform.position.z * BACK_SPEED_FACTOR;
            border = transform;
        }
        else
        {
            speed = -endGag.position.z * BACK_SPEED_FACTOR;
            border = endGag;
        }
        while (!isInBounds)
        {
            transform.position += new Vector3(0, 0, speed * Time.deltaTime);
            // For endGag 2 units past 0 this gives −2 × 5 − 1 = −11; for the content at z −2 it
            // gives 10 + 1 = 11.
            speed = -border.position.z * BACK_SPEED_FACTOR - Mathf.Sign(border.position.z);
            yield return null;
        }
    }
}
