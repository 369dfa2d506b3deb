/*
 * Holds only the public constant GAMEOBJ_TURN_RATE, set to 150.
 */
using UnityEngine;

public class GamepadHandler : SingleScript<GamepadHandler>
{
    public static readonly float GAMEOBJ_TURN_RATE = 150f;
}
