/// <summary>
/// Plain data holder pairing a button control with its press phase.
/// </summary>
public class GamepadButtonState
{
    public GamepadButtonControl control;
    public GamepadPressState pressed;

    public GamepadButtonState(GamepadButtonControl ctrl, GamepadPressState state)
    {
        control = ctrl;
        pressed = state;
    }
}
