/*
 * Plain data holder pairing an axis control with its direction vector and press phase.
 */
using UnityEngine;

public class GamepadAxisState
{
    public GamepadAxisControl control;
    public Vector2 direction;
    public GamepadPressState pressed;

    public GamepadAxisState(GamepadAxisControl ctrl, Vector2 dir, GamepadPressState state)
    {
        control = ctrl;
        direction = dir;
        pressed = state;
    }
}
