/// <summary>
/// Marks the popups shown in the centre of the game screen.
/// </summary>
public interface IGPCenterPopup
{
}
