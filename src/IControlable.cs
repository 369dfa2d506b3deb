/// <summary>
/// What a ControlProxy steers: a beam receiver or the player. Only type-tested, so it has no
/// members.
/// </summary>
public interface IControlable
{
}
